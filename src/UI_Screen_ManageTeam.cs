/*
 * Drives the team-management menu, with four views: a 3x3 hero grid for picking or recruiting, a
 * hero detail view with model, loadout and stats, a 4x4 skill tree, and a scrolling list of
 * abilities or weapons that replaces the loadout panel. createScreenArrangement reads the stored
 * custom input string once and picks the first view, and every later view switch goes through a
 * build method that first calls clearSubSectionItems. Shared state includes the inspected hero's
 * data file, the backFunction that goBackHandler follows, and the list's drag and scroll fields.
 * Touch moves, the mouse wheel and Update share those drag and scroll fields.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A single live instance is exposed through the static instance property. Each build method
/// rebuilds its view from scratch rather than patching existing objects.
/// </summary>
public class UI_Screen_ManageTeam : UI_Screen_BaseOTTTDMenuScreen
{
	/// <summary>
	/// Chooses what goBackHandler does. Each build method overwrites it, so its value always
	/// matches the view that was built last.
	/// </summary>
	private ENUM_BackFunction backFunction;
	/// <summary>
	/// Records which view is on screen so addMoney can store enough state to reopen the same view
	/// afterwards.
	/// </summary>
	private ENUM_CurrentScreen currentScreen;
	private static UI_Screen_ManageTeam _instance;
	/// <summary>
	/// Hero whose details, skills and loadout are shown. Every build method except the grid reads
	/// it without a null check, so it must be set before buildHeroView, buildSkillTree or
	/// buildItemList run.
	/// </summary>
	private GE_HeroDataFile _inspectedHeroData;
	/// <summary>
	/// Custom input string read when the screen was built. closeScreen compares it with the current
	/// stored value, and several handlers change their behaviour when it equals
	/// "selectingFromBriefingScreen" or "editingFromBriefingScreen".
	/// </summary>
	private string _customInput = string.Empty;
	/// <summary>
	/// Name and column of the last node createSkillNode built. The next node reads them to decide
	/// whether it is unlocked, so nodes must be created top to bottom within each column.
	/// </summary>
	private string _lastSkillName = string.Empty;
	private int _lastSkillColumn = -1;
	/// <summary>
	/// Upper clamp for the top list item's anchorY, which scrolls the list. createListItem and
	/// Update raise it when the list is taller than the visible area.
	/// </summary>
	private float _itemListScrollMaxY = 10f;
	/// <summary>
	/// Lower clamp for the top list item's anchorY. It is set from the first list item's position,
	/// so the list cannot be dragged past its starting point.
	/// </summary>
	private float _itemListScrollMinY = 10f;

	/// <summary>
	/// 3D model of the inspected hero, parented into the hero frame. previewWeapon,
	/// restoreOriginalWeapon and the drag rotation act on it.
	/// </summary>
	private GE_BaseHero _inspectedHero;
	/// <summary>
	/// Voice clip last started for the inspected hero. buildHeroView stops it before starting
	/// another, so switching heroes quickly never stacks voices.
	/// </summary>
	private MGSoundObj _inspectedVoice;

	/// <summary>
	/// Weapon the hero really has equipped, kept apart from the model's current weapon so
	/// restoreOriginalWeapon can undo a preview.
	/// </summary>
	private GE_BaseWeapon _inspectedHeroCurrentWeapon;
	
	/// <summary>
	/// Cells of the current hero grid, in the order they were created: row by row, three per row.
	/// </summary>
	private List<UIO_HeroGridCell> _gridCells;
	
	/// <summary>
	/// Top-level objects of the hero or skill view that clearSubSectionItems destroys. Nodes and
	/// labels parented under them go with them.
	/// </summary>
	private List<MGBaseObject> _inspectedHeroItems;

	/// <summary>
	/// Set by handleMoved once a held list item has moved more than 10 units in total. The next
	/// release then scrolls instead of toggling the item, and listItemInteraction resets the flag
	/// after every event.
	/// </summary>
	private bool _listWasDragged = false;

	/// <summary>
	/// True between a press and a release on a list item. While it is true, handleMoved feeds
	/// movement into _dragSpeed, and Update decays the speed faster.
	/// </summary>
	private bool _dragPending = false;
	/// <summary>
	/// Total vertical movement since the press, compared against the 10-unit drag threshold.
	/// </summary>
	private float _dragBuffer = 0f;
	/// <summary>
	/// Scroll velocity added to the top list item's anchorY each frame. Touch moves and the mouse
	/// wheel set it, and Update decays it.
	/// </summary>
	private float _dragSpeed = 0f;
	
	private MGBaseObject _btnNextHero;
	private MGBaseObject _btnPrevHero;
	private MGBaseObject _listOccluder;
	
	/// <summary>
	/// First item added to the current list. Its anchorY is what scrolling moves and what the min
	/// and max bounds clamp. clearListView resets it to null so the next list picks a new anchor.
	/// </summary>
	private UIO_ListItem _topListItem;
	
	private UIO_VariableWidthObject _loadoutFrame;
	private UIO_VariableWidthObject _skillsFrame;
	private UIO_VariableWidthObject _infoFrame;
	
	/// <summary>
	/// Objects in the skill information panel. selectSkill destroys and refills them each time a
	/// node is picked.
	/// </summary>
	private List<MGBaseObject> _skillInfoFrameItems;
	
	/// <summary>
	/// Nodes that form the visible skill tree. Copies made for the info panel are not added to it.
	/// </summary>
	private List<UIO_SkillTreeNode> _skillNodes;
	
	private UIO_VerticalItemList _itemList;
	private UIO_VariableWidthObject _titleBar;
	private MGBaseObject _btnClose;
	private UIO_VariableWidthObject _inventoryTab;
	private UIO_VariableWidthObject _shopTab;
	/// <summary>
	/// Y of the bottom edge of the shop or abilities tab. createListItem places new list items from
	/// this value.
	/// </summary>
	private float _tabYStack;
	private MGBaseObject _btnShuffle;
	private UIO_VariableWidthObject _abilitiesTab;
	private MGSpriteString _shopMSG;
	/// <summary>
	/// Ability slot the open ability list edits: 0 for slot A, 1 for slot B. It is copied onto each
	/// list item.
	/// </summary>
	private int _pendingAbilitySlot;
	/// <summary>
	/// Set only when the screen was opened to recruit from the mission briefing. hireHero then
	/// returns to the mission view instead of the grid.
	/// </summary>
	private bool returnToMissionBriefingOnRecruitment;
	
	public UI_Screen_ManageTeam () {}
	
	/// <summary>
	/// Stores the static instance and creates the grid and item lists so they exist before base
	/// initialisation runs.
	/// </summary>
	public override void  init ( MGCoreSystem inParentSystem  ){
		_instance = this;
		_gridCells = new List<UIO_HeroGridCell>();
		_inspectedHeroItems = new List<MGBaseObject>();
		base.init(inParentSystem);
	}
	
	public static UI_Screen_ManageTeam instance 
	{
		get 
		{
			return _instance;
		}
	}
	
	/// <summary>
	/// If the stored custom input is the same as when the screen opened, the request was used up
	/// and it is cleared, so the next visit starts in the default grid. If addMoney or
	/// iapFromWeapon stored a new value, it is left for the next visit to act on.
	/// </summary>
	public override void  closeScreen (){
		if(_customInput == readCustomInputVal())
		{
			setCustomInputVal(string.Empty); // clear memory, because user is leaving screen without using cmd, may as well restore default state now
		}
		_gridCells.Clear();
		clearListView();
		base.closeScreen();
	}
	
	/// <summary>
	/// Builds the first view from the stored custom input. Each recognised string selects a view
	/// and a back target, and any other value, including empty, gives the team grid with back to
	/// level select. Hero-specific modes look up the hero by the static _notificationClass, which
	/// the caller must have set beforehand.
	/// </summary>
	protected override void  createScreenArrangement ()
    {
		UI_MenuSystem.instance.uiCam_maskLayers.gameObject.SetActive(true);
		createBaseElementsWithScreenTitle("MANAGE TEAM", true, true);
		CheckHeroFreeRevive();
		_itemList = createCustomObject<UIO_VerticalItemList>("itemList");
		_skillInfoFrameItems = new List<MGBaseObject>();
		returnToMissionBriefingOnRecruitment = false;
		
		// intercept params
		_customInput = readCustomInputVal();
		Debug.Log("_customInput: " + _customInput);
		// The weapon shop is an item list that replaces the loadout panel, so the hero view must
		// be built first to create _loadoutFrame. A made-up release interaction then opens the
		// shop as if the swap button had been pressed.
		if(_customInput == "weaponNotification" || _customInput == "iapFromWeapon")
		{
			_inspectedHeroData = GE_GameData.getHerobyClass(_notificationClass);
			buildHeroView();
			MGUIInteraction tempInt = new MGUIInteraction();
			tempInt.currentPhase = MGUIInteraction.interactionPhase.up;
			openWeaponShop(tempInt);

			if(_customInput == "iapFromWeapon")
			{
				backFunction = ENUM_BackFunction.backToHeroSelector;
			}
			else
			{
				backFunction = ENUM_BackFunction.toLevelSelect;
			}
		}
		else if(_customInput == "skillNotification")
		{
			_inspectedHeroData = GE_GameData.getHerobyClass(_notificationClass);
			// buildSkillTree sets backFunction to backToHeroView, and the next line replaces it so
			// back goes straight to level select.
			buildSkillTree();

			backFunction = ENUM_BackFunction.toLevelSelect;
		}
		else if(_customInput == "editingFromBriefingScreen")
		{
			// Resolves which team member occupies the briefing slot being edited. If the slot
			// number is not 1 to 3, or the slot's hero is not in the team, no view is built at
			// all.
			int targetHero = -1;
			if(UI_Screen_MissionView.pendingHeroSwapSlot == 1)
			{
				targetHero = GE_GameData.getActiveHeroSlot1();
			}
			if(UI_Screen_MissionView.pendingHeroSwapSlot == 2)
			{
				targetHero = GE_GameData.getActiveHeroSlot2();
			}
			if(UI_Screen_MissionView.pendingHeroSwapSlot == 3)
			{
				targetHero = GE_GameData.getActiveHeroSlot3();
			}
			if(GE_GameData.getHeroTeam().ContainsKey(targetHero) == true)
			{
				backFunction = ENUM_BackFunction.toMissionView;
				_inspectedHeroData = GE_GameData.getHeroTeam()[targetHero];
				buildHeroView();
			}
		}
		else if(_customInput == "selectingFromBriefingScreen")
		{
			backFunction = ENUM_BackFunction.toMissionView;
			buildHeroSelectorGrid(ENUM_GridType.teamSelect);
		}
		else if(_customInput == "skills")
		{
			_inspectedHeroData = GE_GameData.getHerobyClass(_notificationClass);
			// Keeps the backToHeroView set by buildSkillTree, so back leads to this hero's detail
			// view.
			buildSkillTree();
		}
		else if(_customInput == "heroView")
		{
			_inspectedHeroData = GE_GameData.getHerobyClass(_notificationClass);
			buildHeroView();
		}
		else if(_customInput == "recruitingFromBriefingScreen")
		{
			backFunction = ENUM_BackFunction.toMissionView;
			// buildHeroSelectorGrid in recruit mode then sets backFunction to backToHeroSelector,
			// replacing the value set just before it.
			returnToMissionBriefingOnRecruitment = true;
			buildHeroSelectorGrid(ENUM_GridType.heroRecruit);
		}
		else 
		{
			// Set before building the grid so the grid's check for a zero backFunction does not
			// apply.
			backFunction = ENUM_BackFunction.toLevelSelect;
			buildHeroSelectorGrid(ENUM_GridType.teamSelect);
		}
		
		// Turns transitions back on, because trainSkill switches them off to rebuild the tree
		// without animation.
		UI_Transition_Item._triggerTransitions = true;
	}
	
	/// <summary>
	/// Tears down whatever view is showing (the grid, the hero or skill frames, the hero arrows and
	/// any open item list) so the next build starts from an empty screen. Every view builder calls
	/// it first.
	/// </summary>
	private void clearSubSectionItems()
	{
		clearHeroGrid();
		for (int i=0; i<_inspectedHeroItems.Count; ++i)
		{
			_inspectedHeroItems[i].destruct();
		}
		// Skill nodes are only removed from the list here. They are parented to _skillsFrame,
		// which is in _inspectedHeroItems and was destroyed above.
		if (_skillNodes!=null)
		{
			_skillNodes.Clear();
		}
		if (_btnNextHero!=null)
		{
			_btnNextHero.destruct();
			_btnNextHero = null;
		}
		if (_btnPrevHero!=null)
		{
			_btnPrevHero.destruct();
			_btnPrevHero = null;
		}
		
		clearListView();
		_inspectedHeroItems.Clear();
	}
	
	/// <summary>
	/// Lays out nine cells in three rows of three. In team mode, cell n shows the team member
	/// stored under key n (0 to 8), and an empty key gives a lock-marked cell. In recruit mode,
	/// every cell gets a newly generated random hero, so rebuilding (for example with shuffle)
	/// gives a fresh set.
	/// </summary>
	private void buildHeroSelectorGrid(ENUM_GridType gridType)
	{
		currentScreen = ENUM_CurrentScreen.heroSelect;
		// Zero is backToHeroSelector, which is also the value of a never-set field. Either way it
		// becomes toLevelSelect here, because a grid cannot go back to itself.
		if(backFunction == 0)
		{
			backFunction = ENUM_BackFunction.toLevelSelect;
		}
		ResetZStack();
		_zStack-=10f;
		clearSubSectionItems();
		
		// clearSubSectionItems has just destroyed and nulled _titleBar through clearHeroGrid, so a
		// new title bar is always made here.
		if(_titleBar == null)
		{
			_titleBar = createCustomObject<UIO_VariableWidthObject>("titleBar");
		}
		if(gridType == ENUM_GridType.teamSelect)
		{
			_titleBar.initObject("gTitleBannerBGLeft", "gTitleBannerBGMidSection", string.Empty, "CHOOSE FROM YOUR HEROES BELOW", MGDeviceData.ratioAdjustedBaseWidth() - _paddingSide*2, OTTTDAssets.gcol_btnBlue);	
		}
		else
		{
			backFunction = ENUM_BackFunction.backToHeroSelector;
			
			// The shuffle button is added only in recruit mode and sits on the title bar's right
			// edge. Pressing it calls shuffleRecruits, which rebuilds this grid with new random
			// heroes.
			_btnShuffle = createSpriteNamed("gBtnShuffle");
			_btnShuffle.transform.parent = _titleBar.transform;
			_btnShuffle.lx = _titleBar.w / 2 - _btnShuffle.w / 2;
			_btnShuffle.ly = 0;
			setObjectInteraction(_btnShuffle, MGUIInteraction.interactionPhase.all, shuffleRecruits, OTTTDAssets.sfx.sfx_uiShuffle);
			
			_titleBar.initObject("gTitleBannerBGLeft", "gTitleBannerBGMidSection", string.Empty, "Select a hero to join your team", MGDeviceData.ratioAdjustedBaseWidth() - _paddingSide*2, OTTTDAssets.gcol_btnBlue);	
		}
		// Places the title bar just below the back button, one vertical padding apart.
		_titleBar.y = _btnBack.y - _btnBack.h/2 - _titleBar.h/2 - _paddingVertical;
		
		createBaseElementsWithScreenTitle("MANAGE TEAM", true, false);
		
		int n = 0;
		for (int row=0; row<3; ++row)
		{
			for (int col=0; col<3; ++col)
			{
				// load hero datafile
				GE_HeroDataFile h = null;

				if(gridType == ENUM_GridType.teamSelect)
				{
					if(GE_GameData.getHeroTeam().ContainsKey(n))
					{
						h = GE_GameData.getHeroTeam()[n];
					}
				}
				else
				{
					h = GE_GameData.createRandomHero();
				}
				
				// load 3d char
				GE_BaseHero iHero = null;
				if(h != null)
				{
					// Each hero model is placed far below the scene and given its health,
					// equipment and skills. The grid cell uses it, and the achievement checks read
					// its health and weapon damage per second.
					Transform heroTransform = OTTTDAssets.instance.getHeroTransformByName(h.heroClass.ToString());
					iHero = createTypedObjectFromPrefab<GE_BaseHero>(heroTransform);	
					iHero.isInUI = true;
					iHero.datafile = h;
					iHero.transform.position = Vector3.up*-1000;
					MGTools.recursiveLayerChange(iHero.transform, string.Empty);
					iHero.setUnitHealth(h.getHeroHealth());
					iHero.initEquipment();
					iHero.initSkills();
					AchievementManager.AchievementHighHP(iHero.getHealth());
					AchievementManager.AchievementHighDPS(iHero.getWPN().dps);
				}
				// A slot whose model could not be made is treated as empty, so it gets the lock
				// icon instead of a hero.
				if(iHero == null)
				{
					h = null;	
				}
				
				// generate frame
				UIO_HeroGridCell iFrame = createCustomObject<UIO_HeroGridCell>("heroGridCell");			
				// Cell width is about two thirds of the half screen width minus padding. For a
				// half width of 512, side padding of 20 and vertical padding of 20, that is (512 −
				// 20 − 5) × 0.665 ≈ 323.9.
				iFrame.initGridCell(	iHero,
									(MGDeviceData.ratioAdjustedHalfWidth() - _paddingSide - _paddingVertical/4f)*0.665f,
									UIO_HeroGridCell.ENUM_GridCellType.grid3x3,
									reviveHero,
									true
									);
				
				// Column 1 is centred, column 0 is pushed against the left margin and column 2
				// against the right, so the gaps between cells grow with screen width.
				if(col == 1)
				{
					iFrame.x = 0;
				}
				else if(col == 0)
				{
					iFrame.x = -MGDeviceData.ratioAdjustedHalfWidth() + iFrame.w/2 + _paddingSide;
				}
				else
				{
					iFrame.x = MGDeviceData.ratioAdjustedHalfWidth() - iFrame.w/2 - _paddingSide;
				}
				
				// Row 0 starts one padding below the title bar, and each later row steps down by
				// one cell height plus 0.6 padding. For a cell height of 150 and padding of 20,
				// each step is 162.
				iFrame.y = (_titleBar.y - _titleBar.h/2 - iFrame.h/2) - ((iFrame.h+(_paddingVertical*0.6f))*row) - _paddingVertical;		
				if(gridType == ENUM_GridType.teamSelect)
				{
					if(h != null)
					{
						// Only living heroes get a tap handler. Dead heroes stay visible but
						// cannot be opened from here.
						if(h.IsDead == false)
						{
							setObjectInteraction(
								iFrame,
								MGUIInteraction.interactionPhase.all,
								openHeroView
								, OTTTDAssets.sfx.sfx_uiPositive,
								1f,
								string.Empty,
								iFrame.heroIndex
									);
						}
						
						if(_customInput == "selectingFromBriefingScreen")
						{
							// When picking for a briefing slot, heroes already assigned to a slot
							// are shown at half opacity, and dead ones also get a red portrait.
							// openHeroView refuses to assign them.
							if(GE_GameData.getTeamIndexAlreadyInUse(iFrame.heroData.teamIndex) == true)
							{
								MGMeshUtil.setRecursiveMeshColorOnAllObjectsIn(iFrame._contentContainer.gameObject, OTTTDAssets.gcol_transparency50, false);
								if(h.IsDead == true)
								{
									MGMeshUtil.setMeshColorOnGameObject(iFrame._portrait.gameObject, OTTTDAssets.gcol_healthRed*OTTTDAssets.gcol_transparency75);	
								}
							}
						}
					}
					else
					{
						MGBaseObject iCross = createSpriteNamed("gIconLevelLock");
						iCross.transform.parent = iFrame.transform;
						iCross.lx = 0;
						iCross.ly = 0;
						MGMeshUtil.setRecursiveMeshColorOnAllObjectsIn(iCross.gameObject, OTTTDAssets.gcol_transparency50, false);
					}
				}
				_gridCells.Add(iFrame);
				n++;
			}
		}
		// animate
		UI_Transition_Item.TemplatePanel(_titleBar.gameObject);
		UI_Transition_Item.TemplatePanelContent(UI_Transition_Item.eDir.lt, _titleBar.objTitle.transform.gameObject);
		
		// Cells animate in groups of three, each group starting 0.2 s after the previous one. Nine
		// cells therefore start at 0, 0.2 and 0.4 s.
		List<GameObject> animStack = new List<GameObject>();
		int animGroup = 0;
		for (int i=0; i<_gridCells.Count; ++i)
		{
			animStack.Add(_gridCells[i].gameObject);
			if (animStack.Count>=3 || i==_gridCells.Count-1)
			{
				UI_Transition_Item.TemplatePanel(animGroup*.2f, animStack.ToArray());
				animStack = new List<GameObject>();
				animGroup++;				
			}
			if (_gridCells[i].heroName!=null && _gridCells[i].heroName.transform==null)
			{
				return;
			}
		}
	}
	
	/// <summary>
	/// Destroys every grid cell and the grid's title bar and shuffle button, and nulls the
	/// references so later builders know to recreate them.
	/// </summary>
	private void clearHeroGrid()
	{
		for (int i=0; i<_gridCells.Count; ++i)
		{
			_gridCells[i].destruct();
		}
		_gridCells.Clear();
		if (_btnShuffle!=null)
		{
			_btnShuffle.destruct();
			_btnShuffle = null;
		}
		if (_titleBar!=null)
		{
			_titleBar.destruct();
			_titleBar = null;
		}
	}
	
	protected override void  destructObjects (){
		base.destructObjects();
	}
	
	/// <summary>
	/// Follows the back target set by the last build. Back from the grid rebuilds the team grid
	/// with the intro animation replayed. Back from the skill tree rebuilds the hero view. The two
	/// other targets open other menu screens.
	/// </summary>
	public override void  goBackHandler (){
		
		Debug.Log(backFunction);
		switch (backFunction)
		{
			case ENUM_BackFunction.backToHeroSelector:
				buildHeroSelectorGrid(ENUM_GridType.teamSelect);
				TriggerUiAnimations();
				break;
			case ENUM_BackFunction.backToHeroView:
				buildHeroView();
				break;
			case ENUM_BackFunction.toMissionView:
				UI_MenuSystem.instance.openUIScreen("missionView", string.Empty);
				break;
			case ENUM_BackFunction.toLevelSelect:
				UI_MenuSystem.instance.openUIScreen("levelSelect", string.Empty);
				break;
		}
	}
	
	private void TriggerUiAnimations()
	{
		UI_Transition_Item.Trigger(base.gameObject, UI_Transition_Item.eTriggerType.intro);
	}
	
	/// <summary>
	/// On release, generates a new set of nine random recruits.
	/// </summary>
	private void shuffleRecruits(MGUIInteraction uiInteraction)
	{
		if(uiInteraction.currentPhase == MGUIInteraction.interactionPhase.down)
		{

		}
		
		if(uiInteraction.currentPhase == MGUIInteraction.interactionPhase.up)
		{	
			buildHeroSelectorGrid(ENUM_GridType.heroRecruit);
		}
	}
	
	private void getClassInfo(MGUIInteraction uiInteraction)
	{
		if(uiInteraction.currentPhase == MGUIInteraction.interactionPhase.down)
		{

		}
		
		if(uiInteraction.currentPhase == MGUIInteraction.interactionPhase.up)
		{	
			
		}
	}
	
	/// <summary>
	/// Triggered by a recruit button on release. It puts the recruit into the pending briefing slot
	/// (if that slot is 1 to 3), gives it a default weapon, adds it to the team and saves. It then
	/// returns to the mission view or rebuilds the team grid.
	/// </summary>
	private void hireHero(MGUIInteraction uiInteraction)
	{
		if(uiInteraction.currentPhase == MGUIInteraction.interactionPhase.down)
		{
	
		}
		
		if(uiInteraction.currentPhase == MGUIInteraction.interactionPhase.up)
		{	
			UIO_HeroRecruitBtn iOrigin = uiInteraction.parentObj as UIO_HeroRecruitBtn;
			if(iOrigin != null)
			{
				// add the guy to data file
				if(UI_Screen_MissionView.pendingHeroSwapSlot == 1)
				{
					GE_GameData.setActiveHeroSlot1(iOrigin.heroData.teamIndex);
				}
				if(UI_Screen_MissionView.pendingHeroSwapSlot == 2)
				{
					GE_GameData.setActiveHeroSlot2(iOrigin.heroData.teamIndex);
				}
				if(UI_Screen_MissionView.pendingHeroSwapSlot == 3)
				{
					GE_GameData.setActiveHeroSlot3(iOrigin.heroData.teamIndex);
				}

				GE_GameData.createDefaultWeaponForHero(iOrigin.heroData);
				GE_GameData.addHeroToTeam(iOrigin.heroData);
				GE_GameData.dataSave_heroTeam();
				
				// return to viewing the grid
				if(returnToMissionBriefingOnRecruitment == true || _customInput == "selectingFromBriefingScreen")
				{
					UI_MenuSystem.instance.openUIScreen("missionView", string.Empty);
				}
				else
				{
					buildHeroSelectorGrid(ENUM_GridType.teamSelect);
				}
			}
		}
	}	
	
	void openWeaponInventory(MGUIInteraction uiInteraction)
	{
		if(uiInteraction.currentPhase == MGUIInteraction.interactionPhase.down)
		{
			
		}
		
		if(uiInteraction.currentPhase == MGUIInteraction.interactionPhase.up)
		{	
			buildItemList(ENUM_ItemListType.weaponInventory);
		}
	}
	
	/// <summary>
	/// Both the loadout weapon button and the weapon-notification start path call this. Only the
	/// release phase opens the shop list.
	/// </summary>
	void openWeaponShop(MGUIInteraction uiInteraction)
	{
		if(uiInteraction.currentPhase == MGUIInteraction.interactionPhase.down)
		{
			
		}
		
		if(uiInteraction.currentPhase == MGUIInteraction.interactionPhase.up)
		{	
			CALVAVEX_Tracking.Event("UI", "Expand", "Ability B");
			
			buildItemList(ENUM_ItemListType.weaponShop);
		}
	}
	
	void openArmourInventory(MGUIInteraction uiInteraction)
	{
		if(uiInteraction.currentPhase == MGUIInteraction.interactionPhase.down)
		{
			
		}
		
		if(uiInteraction.currentPhase == MGUIInteraction.interactionPhase.up)
		{	
			buildItemList(ENUM_ItemListType.armourInventory);
		}
	}
	
	void openArmourShop(MGUIInteraction uiInteraction)
	{
		if(uiInteraction.currentPhase == MGUIInteraction.interactionPhase.down)
		{
			
		}
		
		if(uiInteraction.currentPhase == MGUIInteraction.interactionPhase.up)
		{	
			buildItemList(ENUM_ItemListType.armourShop);
		}
	}
	
	/// <summary>
	/// Slot 0 is stored before the list is built, because buildItemList copies _pendingAbilitySlot
	/// onto every ability list item.
	/// </summary>
	void swapAbilityA(MGUIInteraction uiInteraction)
	{
		if(uiInteraction.currentPhase == MGUIInteraction.interactionPhase.down)
		{
			
		}
		
		if(uiInteraction.currentPhase == MGUIInteraction.interactionPhase.up)
		{	
			CALVAVEX_Tracking.Event("UI", "Expand", "Ability A");
			
			_pendingAbilitySlot = 0;
			buildItemList(ENUM_ItemListType.ability);
		}
	}
	
	/// <summary>
	/// Same as swapAbilityA but targets slot 1 (ability B).
	/// </summary>
	void swapAbilityB(MGUIInteraction uiInteraction)
	{
		if(uiInteraction.currentPhase == MGUIInteraction.interactionPhase.down)
		{
			
		}
		
		if(uiInteraction.currentPhase == MGUIInteraction.interactionPhase.up)
		{	
			CALVAVEX_Tracking.Event("UI", "Expand", "Ability B");
			
			_pendingAbilitySlot = 1;
			buildItemList(ENUM_ItemListType.ability);
		}
	}
	
	void openHeroSkillTree(MGUIInteraction uiInteraction)
	{
		if(uiInteraction.currentPhase == MGUIInteraction.interactionPhase.down)
		{
			
		}
		
		if(uiInteraction.currentPhase == MGUIInteraction.interactionPhase.up)
		{	
			buildSkillTree();
		}
	}
	
	void openClassInfo(MGUIInteraction uiInteraction)
	{
		if(uiInteraction.currentPhase == MGUIInteraction.interactionPhase.down)
		{
			
		}
		
		if(uiInteraction.currentPhase == MGUIInteraction.interactionPhase.up)
		{	
			// Only reacts when the interaction comes from a grid cell.
			UIO_HeroGridCell iOrigin = uiInteraction.parentObj as UIO_HeroGridCell;
			if(iOrigin != null)
			{
				buildClassInfoView();
			}
		}
	}
	
	private void buildClassInfoView()
	{
		
	}
	
	/// <summary>
	/// Delegates the reset to the inspected hero's data without saving or rebuilding the view.
	/// </summary>
	public void resetHero()
	{
		if(_inspectedHeroData != null)
		{
			_inspectedHeroData.resetHero();
		}
	}
	
	/// <summary>
	/// Adds XP, saves the team and rebuilds the hero view so the level and stats show the new
	/// values. It does nothing if no hero is being inspected.
	/// </summary>
	public void giveXP(int inNum)
	{
		if(_inspectedHeroData != null)
		{
			_inspectedHeroData.giveXP(inNum);
			GE_GameData.dataSave_heroTeam();
			buildHeroView();
		}
	}
	
	/// <summary>
	/// On release from a grid cell, either assigns the hero to the pending briefing slot and
	/// returns to the mission view (in briefing-selection mode), or opens the hero detail view. In
	/// selection mode, a hero already in use is ignored, so tapping it does nothing.
	/// </summary>
	private void openHeroView(MGUIInteraction uiInteraction)
	{
		if(uiInteraction.currentPhase == MGUIInteraction.interactionPhase.down)
		{

		}
		
		if(uiInteraction.currentPhase == MGUIInteraction.interactionPhase.up)
		{	
			UIO_HeroGridCell iOrigin = uiInteraction.parentObj as UIO_HeroGridCell;
			if(iOrigin != null)
			{
				_inspectedHeroData = iOrigin.heroData;
				
				if(_customInput == "selectingFromBriefingScreen")
				{
					if(GE_GameData.getTeamIndexAlreadyInUse(_inspectedHeroData.teamIndex) == false)
					{
						if(UI_Screen_MissionView.pendingHeroSwapSlot == 1)
						{
							GE_GameData.setActiveHeroSlot1(_inspectedHeroData.teamIndex);
						}
						if(UI_Screen_MissionView.pendingHeroSwapSlot == 2)
						{
							GE_GameData.setActiveHeroSlot2(_inspectedHeroData.teamIndex);
						}
						if(UI_Screen_MissionView.pendingHeroSwapSlot == 3)
						{
							GE_GameData.setActiveHeroSlot3(_inspectedHeroData.teamIndex);
						}
						GE_GameData.dataSave_heroTeam();
							
						UI_MenuSystem.instance.openUIScreen("missionView", string.Empty);
					}
				}
				else
				{
					buildHeroView();	
				}
			}
		}
	}
	
	/// <summary>
	/// Builds the detail view for _inspectedHeroData. The left frame holds a rotatable 3D model,
	/// health, a skills button, the stats and the damage and resistance panel. The right frame
	/// holds the four loadout rows. Other code reads _loadoutFrame and _inspectedHero afterwards:
	/// buildItemList needs the frame, and weapon preview needs the model.
	/// </summary>
	private void buildHeroView()
	{
		currentScreen = ENUM_CurrentScreen.inspectHero;
		UI_Transition_Item._triggerTransitions = true;

		CALVAVEX_Tracking.Page("UI - Hero Edit - " + _inspectedHeroData.heroClass.ToString() + "");
		
		ResetZStack();
		clearSubSectionItems();
		
		createBaseElementsWithScreenTitle(_inspectedHeroData.heroName.ToUpper(), true, false);
		
		int intLevel = _inspectedHeroData.getHeroLevel();
		
		// From a briefing edit, back returns to the mission view. Otherwise it returns to the
		// grid.
		if(_customInput == "editingFromBriefingScreen")
		{
			backFunction = ENUM_BackFunction.toMissionView;
		}
		else
		{
			backFunction = ENUM_BackFunction.backToHeroSelector;
		}
		
		// Starts objects far in front, at depth −500, so the hero frames draw above whatever
		// earlier depth setting was left.
		_zStack = -500;
		UIO_VariableWidthObject iHeroFrame = createCustomObject<UIO_VariableWidthObject>("heroFrame");			
		iHeroFrame.initObject("gHeroViewFrameLeft", "gHeroViewFrameMid", string.Empty, "[LVL " + _inspectedHeroData.HeroLevel + " " + _inspectedHeroData.heroClass.ToString().ToUpper() + "]", MGDeviceData.ratioAdjustedHalfWidth() - _paddingSide - 2.5f, OTTTDAssets.gcol_btnBlue);

		iHeroFrame.lx = -MGDeviceData.ratioAdjustedHalfWidth() + iHeroFrame.w/2 + _paddingSide;		
		iHeroFrame.ly = (_btnBack.borderBottom - iHeroFrame.h2) - 15f;
		
		_inspectedHeroItems.Add(iHeroFrame);
		
		_loadoutFrame = createCustomObject<UIO_VariableWidthObject>("loadoutFrame");			
		_loadoutFrame.initObject("gHeroViewFrameLeft", "gHeroViewFrameMid", string.Empty, "CURRENT LOADOUT", MGDeviceData.ratioAdjustedHalfWidth() - _paddingSide - 2.5f, OTTTDAssets.gcol_uiTeal);

		_loadoutFrame.lx = MGDeviceData.ratioAdjustedHalfWidth() - _loadoutFrame.w/2 - _paddingSide;		
		_loadoutFrame.ly = (_btnBack.borderBottom - _loadoutFrame.h2) - 15f;
		
		_inspectedHeroItems.Add(_loadoutFrame);
		
		// Creates a new model for the view. The old one was parented to a frame that
		// clearSubSectionItems destroyed.
		Transform heroTransform = OTTTDAssets.instance.getHeroTransformByName(_inspectedHeroData.heroClass.ToString());
		_inspectedHero = createTypedObjectFromPrefab<GE_BaseHero>(heroTransform);
		_inspectedHero.isInUI = true;
		_inspectedHero.datafile = _inspectedHeroData;
		_inspectedHero.setUnitHealth(_inspectedHeroData.getHeroHealth());
		_inspectedHero.initEquipment();
		_inspectedHero.initSkills();
		_inspectedHeroCurrentWeapon = _inspectedHero.getWPN();
		
		if(_inspectedVoice != null)
		{
			MGSoundManager.instance.stopSound(_inspectedVoice);
		}

		// Random.Range with integers excludes the upper bound, so it picks 0 to 5. Awaiting-order
		// and taunt lines each cover two cases, giving them 2 in 6 odds against 1 in 6 for
		// greeting and victory.
		switch(Random.Range(0, 6))
		{
			case 0:
				_inspectedVoice = _inspectedHero.triggerGreetingSound();
				break;
			case 1:
				_inspectedVoice = _inspectedHero.triggerAwaitingOrderSound();
				break;
			case 2:
				_inspectedVoice = _inspectedHero.triggerVictorySound();
				break;
			case 3:
				_inspectedVoice = _inspectedHero.triggerTauntSound();
				break;
			case 4:
				_inspectedVoice = _inspectedHero.triggerAwaitingOrderSound();
				break;
			case 5:
				_inspectedVoice = _inspectedHero.triggerTauntSound();
				break;
		}
		
		// The hit box is turned off and the model moved to the UI layer, so it draws in the menu
		// camera at 4.8× scale inside the hero frame. It is turned to face partly toward the
		// viewer.
		_inspectedHero.hitBox.enabled = false;
		MGTools.recursiveLayerChange(_inspectedHero.transform, "UI");
		_inspectedHero.transform.localScale = Vector3.one*4.8f;
		_inspectedHero.transform.parent = iHeroFrame.transform;
		_inspectedHero.transform.localPosition = new Vector3(0f, -27f, 200);
		
		_inspectedHero.setCurrentTurnRotation(Quaternion.Euler(new Vector3(0f, -150f,0f)));
		_inspectedHero.setCurrentWeaponRotation(Quaternion.Euler(new Vector3(5f, -150f,0f)));

		_inspectedHero.Update();
		
		// An invisible quad near the top of the hero frame, wired to heroDrag. Its input area is
		// the frame's full width and half its height, centred on the quad. Horizontal drags there
		// turn the model in handleMoved.
		MGBaseObject iHeroRotater = createCustomObject<MGBaseObject>("HeroRotater");
		iHeroRotater.transform.parent = iHeroFrame.transform;
		iHeroRotater.LPZ();
		iHeroRotater.lz = 10;
		iHeroRotater.transform.localScale = new Vector3((iHeroFrame.w - (_btnBack.w*3.3f))/10f*2, 78, 0f);
		iHeroRotater.ly = 110;
		
		Rect rotateInputArea = new Rect();
		rotateInputArea.width = iHeroFrame.w;
		rotateInputArea.height = iHeroFrame.h*.5f;
		rotateInputArea.center = (iHeroRotater.transform.position);
		
		MGMeshUtil.setMeshColorOnGameObject(iHeroRotater.gameObject, Color.clear);
		setObjectInteraction( iHeroRotater,
					MGUIInteraction.interactionPhase.all,
					heroDrag,
					rotateInputArea
					);
		
		
		// health
		MGBaseObject iHeroHealthIcon = createSpriteNamed("gHealthIcon");
		iHeroHealthIcon.transform.parent = iHeroFrame.transform;
		iHeroHealthIcon.lx = -iHeroFrame.w2 + iHeroHealthIcon.w2 + 10f;
		iHeroHealthIcon.ly = iHeroFrame.h2 - 82f;
		
		MGSpriteString iHeroHealthVal = createCustomObject<MGSpriteString>("healthVal");
		iHeroHealthVal.transform.parent = iHeroFrame.transform;
		iHeroHealthVal.lx = iHeroHealthIcon.lx + iHeroHealthIcon.w2 + 5f;
		iHeroHealthVal.ly = iHeroHealthIcon.ly + 4f;
		iHeroHealthVal.setString(_inspectedHero.healthBase.ToString(), "font_OTTTD_subHeading", OTTTDAssets.gcol_healthGreen);

		MGBaseObject iButton = createLabeledRectangularBtn("SKILLS",
	   													OTTTDAssets.gcol_btnOrange,
	   													OTTTDAssets.gcol_btnTextLabelDarkBlue
	   													);
		iButton.transform.parent = iHeroFrame.transform;
		iButton.lx = iHeroFrame.w2 - iButton.w2;
		iButton.ly = iHeroFrame.h2 - iButton.h2;
		iButton.lz = -5f;

		// The skills button's touch area is enlarged to 1.1× its width and 2× its height around
		// its centre.
		Rect skillsInputArea = new Rect();
		skillsInputArea.width = iButton.w*1.1f;
		skillsInputArea.height = iButton.h*2.0f;
		skillsInputArea.center = (iButton.transform.position);
		
		setObjectInteraction( iButton,
					MGUIInteraction.interactionPhase.all,
					openHeroSkillTree,
					skillsInputArea,
					OTTTDAssets.sfx.sfx_uiPositive
					);
		
		// Shows the number of unspent skill points as a badge on the skills button.
		setNotificationOnObject(iButton, _inspectedHeroData.getNumUnspentSkillPoints(), false, false);
		
		// Builds four loadout rows: 0 is ability A, 1 is ability B, 2 is the weapon and 3 is the
		// armour. Each row sits 7.5 below the one above it, tracked through yStack.
		GameObject[] iLoadoutItemArr = new GameObject[4];
		float yStack = 0f;
		for(int i=0; i<4; ++i)
		{
			Color itemColor = Color.white;
			
			// determine sprite
			string itemIcon = "gIconNotFound";
			
			string itemName = "[NONE SELECTED]";
			
			// An empty ability slot is drawn at half opacity with no icon. An equipped ability
			// whose icon sprite is missing keeps the not-found icon and the "[NONE SELECTED]"
			// label.
			if(i==0)
			{
				GE_BaseActiveAbility  tempSkill = _inspectedHeroData.getEquippedAbilityA();
				if(tempSkill != null)
				{
					if(MGAtlasLoader.checkSpriteExists(tempSkill.getSkillIcon()))
					{
                        itemIcon = tempSkill.getSkillIcon();
						itemName = MGTools.ToUpperFromCamelCase(tempSkill.skillName);	
					}
				}
				else
				{
					itemColor = OTTTDAssets.gcol_transparency50;
					itemIcon = string.Empty;	
				}
			}
			if(i==1)
			{
				GE_BaseActiveAbility  tempSkill = _inspectedHeroData.getEquippedAbilityB();
				if(tempSkill != null)
				{
					if(MGAtlasLoader.checkSpriteExists(tempSkill.getSkillIcon()))
					{
                        itemIcon = tempSkill.getSkillIcon();
						itemName = MGTools.ToUpperFromCamelCase(tempSkill.skillName);	
					}
				}
				else
				{
					itemColor = OTTTDAssets.gcol_transparency50;
					itemIcon = string.Empty;	
				}
			}
			if(i==2)
			{
				itemName = _inspectedHero.getWPN().weaponName.ToUpper();
				if(MGAtlasLoader.checkSpriteExists(_inspectedHero.getWPN().getWeaponIcon()))
				{
					itemIcon = _inspectedHero.getWPN().getWeaponIcon();	
				}
			}
			// The armour row is always dimmed. With no armour ID (−1), the label names the class
			// default. An ID that no longer resolves is logged, and the row keeps the
			// prefab-derived name.
			if(i==3)
			{
				itemIcon = "armourIcon";
				itemColor = OTTTDAssets.gcol_transparency50;
				itemName = MGTools.ToUpperFromCamelCase(_inspectedHeroData.getArmourPrefabName());
				if(_inspectedHeroData.equippedArmourID > -1)
				{
					if(GE_GameData.getArmourByID(_inspectedHeroData.equippedArmourID) != null)
					{
						if(MGAtlasLoader.checkSpriteExists(GE_GameData.getArmourByID(_inspectedHeroData.equippedArmourID).armourIcon))
						{
							itemIcon = "armourIcon";	
						}
					}
					else
					{
						Debug.Log("### ERROR: unable to get equipped armour on hero");
					}
				}
				else
				{
					itemName = "[DEFAULT " + _inspectedHeroData.heroClass.ToString().ToUpper() + "]";	
				}
			}
			
			string slotTitle = "ABILITY A";
			if(i==1)
			{
				slotTitle = "ABILITY B";	
			}
			if(i==2)
			{
				slotTitle = "EQUIPPED WEAPON";
			}
			if(i==3)
			{
				slotTitle = "EQUIPPED ARMOUR";
			}
			
			UIO_VariableWidthObject iLoadoutItemFrame = createCustomObject<UIO_VariableWidthObject>("loadoutItemFrame");	
			iLoadoutItemFrame.transform.parent = _loadoutFrame.transform;
			
			iLoadoutItemFrame.initObject("gEquippedItemLeft", 
										"gEquippedItemMid", 
										"gEquippedItemRight", 
										slotTitle,
										_loadoutFrame.w - _innerPaddingSide * 2, 
										OTTTDAssets.gcol_uiTeal*itemColor,
										18,
										13f
										);
			
			iLoadoutItemFrame.lx = 0f;
			iLoadoutItemFrame.ly = iHeroFrame.objTitle.ly - iLoadoutItemFrame.h/2 - 40f - yStack;
			iLoadoutItemArr[i] = iLoadoutItemFrame.gameObject;
			
			// The icon is placed over the row's left cap. Ability icons are drawn at 1.5× scale.
			float iconOffset = 0f;
			if(itemIcon != string.Empty)
			{
				MGBaseObject iIcon = createSpriteNamed(itemIcon);		
				iIcon.transform.parent = iLoadoutItemFrame.transform;
				if(i == 0 || i == 1)
				{
					iIcon.transform.localScale = Vector3.one*1.5f;
				}
				iIcon.x = iLoadoutItemFrame.objLeft.x;
				iIcon.y = iLoadoutItemFrame.objLeft.y;
				iconOffset += iIcon.w;
			}
			
			MGSpriteString iLoadoutItemName = createCustomObject<MGSpriteString>("loadoutItemName");
			iLoadoutItemName.transform.parent = iLoadoutItemFrame.transform;
			iLoadoutItemName.setString(itemName, "font_OTTTD_body", OTTTDAssets.gcol_uiTeal*itemColor);
			iLoadoutItemName.x = iLoadoutItemFrame.objTitle.x;
			iLoadoutItemName.ly = iLoadoutItemFrame.h2 - 47f;
					
			if(i==3)
			{
				// The armour row gets a non-interactive "COMING SOON" button, while the other
				// three rows get a working SWAP button.
				MGBaseObject iBtnChange = createLabeledRectangularBtn("COMING SOON",
		   													OTTTDAssets.gcol_btnTextLabelDarkBlue,
		   													OTTTDAssets.gcol_btnBlue,
															false,
															1f,
															1f,
															string.Empty,
															"gRectangularBtnB"
		   													);
				iBtnChange.transform.parent = iLoadoutItemFrame.transform;
				iBtnChange.lx = iLoadoutItemFrame.w/2 - iBtnChange.w/2 - 10;
				iBtnChange.ly = -iLoadoutItemFrame.h2 + iBtnChange.h2 + 10;

				UI_Transition_Item.TemplateButton(iBtnChange.gameObject, false, 0.6f);
				iBtnChange.GetComponent<UI_Transition_Item>().SetFadeMove(0.2f, new Vector2(64f, 0f), 0.9f, 0.5f);	
			}
			else
			{
				MGBaseObject iBtnChange = createLabeledRectangularBtn("SWAP",
		   													OTTTDAssets.gcol_btnBlue,
		   													OTTTDAssets.gcol_btnTextLabelDarkBlue
		   													);
				iBtnChange.transform.parent = iLoadoutItemFrame.transform;
				iBtnChange.lx = iLoadoutItemFrame.w/2 - iBtnChange.w/2 - 10;
				iBtnChange.ly = -iLoadoutItemFrame.h2 + iBtnChange.h2 + 10;

				{
					// The swap handler reacts to a touch anywhere on its whole row, not just on
					// the small button.
					Rect inputArea = new Rect();
					inputArea.width = iLoadoutItemFrame.w;
					inputArea.height = iLoadoutItemFrame.h;
					inputArea.center = (iLoadoutItemFrame.transform.position);
					
					if(i==0)
					{
						setObjectInteraction(iBtnChange, MGUIInteraction.interactionPhase.all, swapAbilityA, inputArea, OTTTDAssets.sfx.sfx_uiSubtleClick);
					}
					if(i==1)
					{
						setObjectInteraction(iBtnChange, MGUIInteraction.interactionPhase.all, swapAbilityB, inputArea, OTTTDAssets.sfx.sfx_uiSubtleClick);
					}
					if(i==2)
					{
						setObjectInteraction(iBtnChange, MGUIInteraction.interactionPhase.all, openWeaponShop, inputArea, OTTTDAssets.sfx.sfx_uiSubtleClick);
					}
					if(i==3)
					{
						setObjectInteraction(iBtnChange, MGUIInteraction.interactionPhase.all, openArmourShop, inputArea, OTTTDAssets.sfx.sfx_uiSubtleClick);
					}
				}
				
				UI_Transition_Item.TemplateButton(iBtnChange.gameObject, false, 0.6f);
				iBtnChange.GetComponent<UI_Transition_Item>().SetFadeMove(0.2f, new Vector2(64f, 0f), 0.9f, 0.5f);
			}
			
			yStack += (iLoadoutItemFrame.h + 7.5f);
		}
		
		UIO_VariableWidthObject iStatsTitle = createCustomObject<UIO_VariableWidthObject>("attackTitle");
		iStatsTitle.transform.parent = iHeroFrame.transform;
		iStatsTitle.initObject("gThinTitleBarLeft", "gThinTitleBarMid", string.Empty, "STATS", iHeroFrame.borderRight-iHeroFrame.borderLeft-20f, OTTTDAssets.gcol_btnBlue, -4, 12.5f);
		
		iStatsTitle.lx = 0f;
		iStatsTitle.ly = -165f;
		
		// Each stat row is placed just under the previous one by passing the previous row's bottom
		// edge. Displayed values are scaled for reading: crit chance plus bonus ×100 (0.05 + 0.10
		// shows 15%), move speed ×10 and repair rate ×10000 (0.0025 shows 25).
		UIO_VariableWidthObject iStatsRangeRow = createStatItemRow(iStatsTitle, -5f, -iStatsTitle.h2, string.Empty, "Attack Range", Mathf.Round(_inspectedHero.getWPN().range).ToString());

		float iConvDisplayCrit = Mathf.Round((_inspectedHero.getWPN().criticlChance + _inspectedHero.getWPN().criticlChanceBonus)*100f);
		UIO_VariableWidthObject iStatsCritRow = createStatItemRow(iStatsTitle, -5f, iStatsRangeRow.ly-iStatsRangeRow.h2, string.Empty, "Critical Hit Chance", iConvDisplayCrit.ToString() + "%");
		
		UIO_VariableWidthObject iStatsAOERow = createStatItemRow(iStatsTitle, -5f, iStatsCritRow.ly-iStatsCritRow.h2, string.Empty, "Splash DMG Radius", Mathf.Round(_inspectedHero.getWPN().AOERadius).ToString());
		
		UIO_VariableWidthObject iStatsSpeedRow = createStatItemRow(iStatsTitle, -5f, iStatsAOERow.ly-iStatsAOERow.h2, string.Empty, "Movement Speed", Mathf.Round(_inspectedHero.moveSpeedBase*10f).ToString());
		
		UIO_VariableWidthObject iStatsRepairRow = createStatItemRow(iStatsTitle, -5f, iStatsSpeedRow.ly-iStatsSpeedRow.h2, string.Empty, "Repair Rate", Mathf.Round(_inspectedHero.repairSpeed*10000f).ToString());
		
		// damage
		UIO_VariableWidthObject iPrimaryStats = createCustomObject<UIO_VariableWidthObject>("primaryStats");
		iPrimaryStats.transform.parent = iHeroFrame.transform;
		iPrimaryStats.initObject("gPrimaryStatFrameLeft", "gPrimaryStatFrameMid", "gPrimaryStatFrameRight", string.Empty, iHeroFrame.borderRight - iHeroFrame.borderLeft - 20f, Color.white);

		iPrimaryStats.lx = 0f;
		// The damage and resistance panel sits directly above the stats title, one vertical
		// padding apart.
		iPrimaryStats.ly = iStatsTitle.ly + iStatsTitle.h2 + iPrimaryStats.h2 + _paddingVertical;
		
		string dmgIcon = string.Empty;
		Color dmgColor = OTTTDAssets.gcol_dmgImpact;
		// The checks run from physical to energy to fire, and each later match replaces the
		// earlier one. A weapon with physical 5 and fire 3 therefore shows the fire icon and
		// colour. If no damage type is positive, the icon name stays empty and the colour stays
		// impact.
		if(_inspectedHero.getWPN().physicalDamage > 0)
		{
			dmgIcon = "gIconImpact";
		}
		if(_inspectedHero.getWPN().energyDamage > 0)
		{
			dmgIcon = "gIconEnergy";
			dmgColor = OTTTDAssets.gcol_dmgEnergy;
		}
		if(_inspectedHero.getWPN().fireDamage > 0)
		{
			dmgIcon = "gIconFire";
			dmgColor = OTTTDAssets.gcol_dmgFire;
		}
		
		MGSpriteString iDamageLabel = createCustomObject<MGSpriteString>("dmgLabel");
		iDamageLabel.transform.parent = iPrimaryStats.transform;
		iDamageLabel.lx = iPrimaryStats.objLeft.lx;
		iDamageLabel.ly = iPrimaryStats.h2 - 22;
		iDamageLabel.alignment = MGSpriteString.stringAlignment.center;
		iDamageLabel.setString("DAMAGE", "font_OTTTD_subHeading", dmgColor);
		
		MGBaseObject iDamageIcon = createSpriteNamed(dmgIcon);
		iDamageIcon.transform.parent = iPrimaryStats.transform;
		iDamageIcon.transform.localScale = Vector3.one*1.33f;
		iDamageIcon.lx = iPrimaryStats.objLeft.lBorderLeft + iDamageIcon.w2 + 5;
		iDamageIcon.ly = -14;
		
		MGSpriteString iDamageVal = createCustomObject<MGSpriteString>("dmgVal");
		iDamageVal.transform.parent = iPrimaryStats.transform;
		iDamageVal.alignment = MGSpriteString.stringAlignment.left;
		iDamageVal.setString(_inspectedHero.getWPN().dps.ToString(), "font_OTTTD_heading", dmgColor);
		iDamageVal.lx = iPrimaryStats.objLeft.lx - 20;
		iDamageVal.ly = iDamageIcon.ly - 3;
		
		
		// Resistance is shown as the share of damage removed, capped at 99. A multiplier of 0.25
		// shows 75%, a multiplier of 0 would be 100 and shows 99, and a multiplier above 1 gives a
		// negative value.
		float iConvImpactResist = Mathf.Round((1f-_inspectedHero.phys_dmg_multiplyer)*100f);
		if(iConvImpactResist > 99)
		{
			iConvImpactResist = 99;
		}
		float iConvEngResist = Mathf.Round((1f-_inspectedHero.energy_dmg_multiplyer)*100f);
		if(iConvEngResist > 99)
		{
			iConvEngResist = 99;
		}
		float iConvFireResist = Mathf.Round((1f-_inspectedHero.fire_dmg_multiplyer)*100f);
		if(iConvFireResist > 99)
		{
			iConvFireResist = 99;
		}
		
		MGBaseObject iResistImpactIcon = createSpriteNamed("gIconImpactResist");
		iResistImpactIcon.transform.parent = iPrimaryStats.transform;
		iResistImpactIcon.lx = iPrimaryStats.objLeft.lx + iPrimaryStats.objLeft.w2 + 17f;
		iResistImpactIcon.ly = 30f;
		
		MGSpriteString iResistImpactLabel = createCustomObject<MGSpriteString>("resistImpactLabel");
		iResistImpactLabel.transform.parent = iPrimaryStats.transform;
		iResistImpactLabel.setString("RESIST IMPACT", "font_OTTTD_body", OTTTDAssets.gcol_dmgImpact);
		iResistImpactLabel.lx = iResistImpactIcon.lx + iResistImpactIcon.w/2 + 10;
		iResistImpactLabel.ly = iResistImpactIcon.ly - 2;
		
		MGSpriteString iResistImpactVal = createCustomObject<MGSpriteString>("resistImpactVal");
		iResistImpactVal.transform.parent = iPrimaryStats.transform;
		iResistImpactVal.alignment = MGSpriteString.stringAlignment.right;
		iResistImpactVal.setString(iConvImpactResist.ToString() + "%", "font_OTTTD_body", OTTTDAssets.gcol_dmgImpact);
		iResistImpactVal.lx = iPrimaryStats.w2 - 5f;
		iResistImpactVal.ly = iResistImpactIcon.ly - 2;
		
		MGBaseObject iResistEnergyIcon = createSpriteNamed("gIconEnergyResist");
		iResistEnergyIcon.transform.parent = iPrimaryStats.transform;
		iResistEnergyIcon.lx = iResistImpactIcon.lx;
		iResistEnergyIcon.ly = 0f;
		
		MGSpriteString iResistEnergyLabel = createCustomObject<MGSpriteString>("resistEnergyLabel");
		iResistEnergyLabel.transform.parent = iPrimaryStats.transform;
		iResistEnergyLabel.setString("RESIST ENERGY", "font_OTTTD_body", OTTTDAssets.gcol_dmgEnergy);
		iResistEnergyLabel.lx = iResistEnergyIcon.lx + iResistEnergyIcon.w/2 + 10;
		iResistEnergyLabel.ly = iResistEnergyIcon.ly - 2;
		
		MGSpriteString iResistEnergyVal = createCustomObject<MGSpriteString>("resistEnergyVal");
		iResistEnergyVal.transform.parent = iPrimaryStats.transform;
		iResistEnergyVal.alignment = MGSpriteString.stringAlignment.right;
		iResistEnergyVal.setString(iConvEngResist.ToString() + "%", "font_OTTTD_body", OTTTDAssets.gcol_dmgEnergy);
		iResistEnergyVal.lx = iResistImpactVal.lx;
		iResistEnergyVal.ly = iResistEnergyIcon.ly - 2;
		
		MGBaseObject iResistFireIcon = createSpriteNamed("gIconFireResist");
		iResistFireIcon.transform.parent = iPrimaryStats.transform;
		iResistFireIcon.lx = iResistImpactIcon.lx;
		iResistFireIcon.ly = -30f;
		
		MGSpriteString iResistFireLabel = createCustomObject<MGSpriteString>("resistFireLabel");
		iResistFireLabel.transform.parent = iPrimaryStats.transform;
		iResistFireLabel.setString("RESIST FIRE", "font_OTTTD_body", OTTTDAssets.gcol_dmgFire);
		iResistFireLabel.lx = iResistFireIcon.lx + iResistFireIcon.w/2 + 10;
		iResistFireLabel.ly = iResistFireIcon.ly - 2;
		
		MGSpriteString iResistFireVal = createCustomObject<MGSpriteString>("resistFireVal");
		iResistFireVal.transform.parent = iPrimaryStats.transform;
		iResistFireVal.alignment = MGSpriteString.stringAlignment.right;
		iResistFireVal.setString(iConvFireResist.ToString() + "%", "font_OTTTD_body", OTTTDAssets.gcol_dmgFire);
		iResistFireVal.lx = iResistEnergyVal.lx;
		iResistFireVal.ly = iResistFireIcon.ly - 2;
		
		// Previous and next arrows appear only when the team has more than one hero. Both use the
		// back sprite, and the next arrow is mirrored by a negative x scale.
		if(GE_GameData.getHeroTeam().Count > 1)
		{
			_btnPrevHero = createSpriteNamed("gBtnBack");
			_btnPrevHero.transform.parent = iHeroFrame.transform;
			_btnPrevHero.x = iHeroFrame.borderLeft + _btnPrevHero.w2 + 10;
			_btnPrevHero.y = iPrimaryStats.borderTop + _btnPrevHero.h2 + 5;
			
			setObjectInteraction( 
							_btnPrevHero,
							MGUIInteraction.interactionPhase.all,
							prevHero,
							OTTTDAssets.sfx.sfx_uiSubtleClick,
							1.5f
							);
			
			_btnNextHero = createSpriteNamed("gBtnBack");
			_btnNextHero.transform.parent = iHeroFrame.transform;
			_btnNextHero.x = iHeroFrame.borderRight + -_btnNextHero.w2 - 10;
			_btnNextHero.ly = _btnPrevHero.ly;
			
			setObjectInteraction( 
							_btnNextHero,
							MGUIInteraction.interactionPhase.all,
							nextHero,
							OTTTDAssets.sfx.sfx_uiSubtleClick,
							1.5f
							);
			
			_btnNextHero.transform.localScale = new Vector3(-1f, 1f, 1f);
			
			UI_Transition_Item.TemplateButton(_btnPrevHero.gameObject, false, 0.6f);
			UI_Transition_Item.TemplateButton(_btnNextHero.gameObject, false, 0.6f);
		}
		
		UI_Transition_Item.TemplatePanel(_loadoutFrame.gameObject);
		UI_Transition_Item.TemplateButton(iButton.gameObject, true, 0.6f);
		UI_Transition_Item.TemplatePanel(iLoadoutItemArr);
		UI_Transition_Item.TemplatePanel(iStatsRangeRow.gameObject, iStatsCritRow.gameObject, iStatsAOERow.gameObject, 
			iStatsSpeedRow.gameObject, iStatsRepairRow.gameObject
			);
		
		TriggerUiAnimations();
	}

	/// <summary>
	/// Builds the skill tree for the inspected hero's class. Sixteen nodes are created in column
	/// order, each with its column and then its row, and the first node of each column is always
	/// unlocked. A non-empty selectedSkill means the tree is being rebuilt after training: the
	/// page-view event is skipped, and the matching node is selected again so the info panel stays
	/// on it.
	/// </summary>
	private void buildSkillTree(string selectedSkill = "")
	{
		_zStack = -50;
		currentScreen = ENUM_CurrentScreen.skills;
		if(selectedSkill == string.Empty)
		{
			CALVAVEX_Tracking.Page("Skill Tree - " + _inspectedHeroData.heroClass.ToString());
		}
		clearSubSectionItems();
		
		// Shows unspent points in the header and sets back to the hero view. The skill tree takes
		// four thirds of the half screen width and the info panel two thirds, side by side.
		createBaseElementsWithScreenTitle(_inspectedHeroData.heroName.ToUpper(), false, true);

		setSkillPoints(_inspectedHeroData.getNumUnspentSkillPoints());
		
		backFunction = ENUM_BackFunction.backToHeroView;
		
		_skillsFrame = createCustomObject<UIO_VariableWidthObject>("skillsFrame");			
		_skillsFrame.initObject("gHeroViewFrameLeft", "gHeroViewFrameMid", string.Empty, "SKILL TREE", MGDeviceData.ratioAdjustedHalfWidth() * 1.33333f - _paddingSide - 2.5f, OTTTDAssets.gcol_btnBlue);

		_skillsFrame.lx = -MGDeviceData.ratioAdjustedHalfWidth() + _skillsFrame.w/2 + _paddingSide;		
		_skillsFrame.ly = -SCREEN_HEIGHT_HALF + _skillsFrame.h/2 + _paddingVertical;
		
		_inspectedHeroItems.Add(_skillsFrame);
		
		_infoFrame = createCustomObject<UIO_VariableWidthObject>("infoFrame");			
		_infoFrame.initObject("gHeroViewFrameLeft", "gHeroViewFrameMid", string.Empty, "INFORMATION", MGDeviceData.ratioAdjustedHalfWidth() * 0.66666f - _paddingSide - 2.5f, OTTTDAssets.gcol_btnBlue);

		_infoFrame.lx = MGDeviceData.ratioAdjustedHalfWidth() - _infoFrame.w/2 - _paddingSide;		
		_infoFrame.ly = -SCREEN_HEIGHT_HALF + _infoFrame.h/2 + _paddingVertical;
		
		_inspectedHeroItems.Add(_infoFrame);
		
		// Placeholder text that selectSkill destroys on the first selection, since it is stored in
		// _skillInfoFrameItems.
		MGSpriteString iNothingSelected = createCustomObject<MGSpriteString>("nothingSelected");
		iNothingSelected.transform.parent = _infoFrame.transform;
		iNothingSelected.LPZ();
		iNothingSelected.alignment = MGSpriteString.stringAlignment.center;
		iNothingSelected.setString("[SELECT A SKILL]", "font_OTTTD_body", OTTTDAssets.gcol_btnBlue);
		_skillInfoFrameItems.Add(iNothingSelected);
		
		// Each class lists its four columns of four skills in row order. Later nodes in a column
		// unlock only once the node above has an entry in the hero's skill ranks. A lookup that
		// returns null adds no node and does not change which node counts as the previous one.
		switch(_inspectedHeroData.heroClass)
		{
			case GE_HeroDataFile.ENUM_HeroClass.assault:
				createSkillNode(GE_GameData.getPassiveSkillByName("endurance"), 1, 1, true, true);		
				createSkillNode(GE_GameData.getPassiveSkillByName("thickSkin"), 1, 2, true);		
				createSkillNode(GE_GameData.getPassiveSkillByName("rapidHealing"), 1, 3, true);		
				createSkillNode(GE_GameData.getActiveAbilityByName("rebounder"), 1, 4, true);		
				createSkillNode(GE_GameData.getActiveAbilityByName("healWave"), 2, 1, true, true);		
				createSkillNode(GE_GameData.getPassiveSkillByName("reloadAdept"), 2, 2, true);		
				createSkillNode(GE_GameData.getPassiveSkillByName("quickFoot"), 2, 3, true);		
				createSkillNode(GE_GameData.getPassiveSkillByName("fieldMedic"), 2, 4, true);		
				createSkillNode(GE_GameData.getActiveAbilityByName("berserk"), 3, 1, true, true);		
				createSkillNode(GE_GameData.getPassiveSkillByName("energyAdept"), 3, 2, true);		
				createSkillNode(GE_GameData.getPassiveSkillByName("pointBlank"), 3, 3, true);	
				createSkillNode(GE_GameData.getActiveAbilityByName("berserkWave"), 3, 4, true);		
				createSkillNode(GE_GameData.getActiveAbilityByName("shockWave"), 4, 1, true, true);		
				createSkillNode(GE_GameData.getPassiveSkillByName("frontLine"), 4, 2, true);		
				createSkillNode(GE_GameData.getPassiveSkillByName("farSight"), 4, 3, true);		
				createSkillNode(GE_GameData.getPassiveSkillByName("vengeance"), 4, 4, true);			
				break;
			case GE_HeroDataFile.ENUM_HeroClass.bombardier:
				createSkillNode(GE_GameData.getPassiveSkillByName("endurance"), 1, 1, true, true);		
				createSkillNode(GE_GameData.getPassiveSkillByName("rapidHealing"), 1, 2, true);		
				createSkillNode(GE_GameData.getPassiveSkillByName("fireproof"), 1, 3, true);		
				createSkillNode(GE_GameData.getPassiveSkillByName("hqDefender"), 1, 4, true);		
				createSkillNode(GE_GameData.getActiveAbilityByName("firebomb"), 2, 1, true, true);		
				createSkillNode(GE_GameData.getActiveAbilityByName("electrobomb"), 2, 2, true);		
				createSkillNode(GE_GameData.getActiveAbilityByName("fragbomb"), 2, 3, true);		
				createSkillNode(GE_GameData.getActiveAbilityByName("deathpocalypse"), 2, 4, true);		
				createSkillNode(GE_GameData.getPassiveSkillByName("fireAdept"), 3, 1, true, true);		
				createSkillNode(GE_GameData.getPassiveSkillByName("impactAdept"), 3, 2, true);		
				createSkillNode(GE_GameData.getPassiveSkillByName("energyAdept"), 3, 3, true);	
				createSkillNode(GE_GameData.getPassiveSkillByName("bombWhisperer"), 3, 4, true);		
				createSkillNode(GE_GameData.getPassiveSkillByName("reloadAdept"), 4, 1, true, true);		
				createSkillNode(GE_GameData.getPassiveSkillByName("farSight"), 4, 2, true);		
				createSkillNode(GE_GameData.getPassiveSkillByName("unstable"), 4, 3, true);		
				createSkillNode(GE_GameData.getPassiveSkillByName("nowhereToRun"), 4, 4, true);		
				break;
			case GE_HeroDataFile.ENUM_HeroClass.engineer:
				createSkillNode(GE_GameData.getPassiveSkillByName("endurance"), 1, 1, true, true);		
				createSkillNode(GE_GameData.getActiveAbilityByName("shieldDeploy"), 1, 2, true);		
				createSkillNode(GE_GameData.getPassiveSkillByName("autoShield"), 1, 3, true);		
				createSkillNode(GE_GameData.getActiveAbilityByName("shieldWave"), 1, 4, true);		
				createSkillNode(GE_GameData.getActiveAbilityByName("remoteRepair"), 2, 1, true, true);		
				createSkillNode(GE_GameData.getPassiveSkillByName("mechanic"), 2, 2, true);		
				createSkillNode(GE_GameData.getPassiveSkillByName("repairRange"), 2, 3, true);		
				createSkillNode(GE_GameData.getActiveAbilityByName("repairWave"), 2, 4, true);		
				createSkillNode(GE_GameData.getActiveAbilityByName("ultratower"), 3, 1, true, true);		
				createSkillNode(GE_GameData.getPassiveSkillByName("impactAdept"), 3, 2, true);		
				createSkillNode(GE_GameData.getPassiveSkillByName("farSight"), 3, 3, true);		
				createSkillNode(GE_GameData.getPassiveSkillByName("mgAdept"), 3, 4, true);		
				createSkillNode(GE_GameData.getPassiveSkillByName("surgeArrest"), 4, 1, true, true);		
				createSkillNode(GE_GameData.getPassiveSkillByName("hqDefender"), 4, 2, true);		
				createSkillNode(GE_GameData.getPassiveSkillByName("quickFoot"), 4, 3, true);		
				createSkillNode(GE_GameData.getPassiveSkillByName("ultramechanic"), 4, 4, true);		
				break;
			case GE_HeroDataFile.ENUM_HeroClass.recon:
				createSkillNode(GE_GameData.getActiveAbilityByName("cloak"), 1, 1, true, true);		
				createSkillNode(GE_GameData.getPassiveSkillByName("sneak"), 1, 2, true);		
				createSkillNode(GE_GameData.getPassiveSkillByName("endurance"), 1, 3, true);		
				createSkillNode(GE_GameData.getActiveAbilityByName("cloakingField"), 1, 4, true);		
				createSkillNode(GE_GameData.getActiveAbilityByName("markEnemy"), 2, 1, true, true);		
				createSkillNode(GE_GameData.getPassiveSkillByName("advancedRunner"), 2, 2, true);		
				createSkillNode(GE_GameData.getActiveAbilityByName("airSupport"), 2, 3, true);		
				createSkillNode(GE_GameData.getActiveAbilityByName("automark"), 2, 4, true);		
				createSkillNode(GE_GameData.getPassiveSkillByName("impactAdept"), 3, 1, true, true);		
				createSkillNode(GE_GameData.getPassiveSkillByName("energyAdept"), 3, 2, true);		
				createSkillNode(GE_GameData.getPassiveSkillByName("deadshot"), 3, 3, true);		
				createSkillNode(GE_GameData.getActiveAbilityByName("satCannon"), 3, 4, true);		
				createSkillNode(GE_GameData.getPassiveSkillByName("farSight"), 4, 1, true, true);		
				createSkillNode(GE_GameData.getPassiveSkillByName("quickFoot"), 4, 2, true);		
				createSkillNode(GE_GameData.getPassiveSkillByName("rapidHealing"), 4, 3, true);		
				createSkillNode(GE_GameData.getPassiveSkillByName("reloadAdept"), 4, 4, true);		
				break;
			case GE_HeroDataFile.ENUM_HeroClass.rocketeer:
				createSkillNode(GE_GameData.getPassiveSkillByName("endurance"), 1, 1, true, true);		
				createSkillNode(GE_GameData.getPassiveSkillByName("quickFoot"), 1, 2, true);		
				createSkillNode(GE_GameData.getPassiveSkillByName("rapidHealing"), 1, 3, true);		
				createSkillNode(GE_GameData.getActiveAbilityByName("defenderDrone"), 1, 4, true);		
				createSkillNode(GE_GameData.getActiveAbilityByName("jetpack"), 2, 1, true, true);		
				createSkillNode(GE_GameData.getPassiveSkillByName("antiAir"), 2, 2, true);		
				createSkillNode(GE_GameData.getPassiveSkillByName("gotBack"), 2, 3, true);		
				createSkillNode(GE_GameData.getPassiveSkillByName("hqGuideAssist"), 2, 4, true);		
				createSkillNode(GE_GameData.getActiveAbilityByName("superStrike"), 3, 1, true, true);		
				createSkillNode(GE_GameData.getPassiveSkillByName("advRocketry1"), 3, 2, true);		
				createSkillNode(GE_GameData.getPassiveSkillByName("advRocketry2"), 3, 3, true);		
				createSkillNode(GE_GameData.getPassiveSkillByName("incendiaryGibs"), 3, 4, true);		
				createSkillNode(GE_GameData.getPassiveSkillByName("fireAdept"), 4, 1, true, true);		
				createSkillNode(GE_GameData.getPassiveSkillByName("reloadAdept"), 4, 2, true);		
				createSkillNode(GE_GameData.getPassiveSkillByName("hqDefender"), 4, 3, true);		
				createSkillNode(GE_GameData.getActiveAbilityByName("rocketHell"), 4, 4, true);		
				break;
			case GE_HeroDataFile.ENUM_HeroClass.saboteur:
				createSkillNode(GE_GameData.getPassiveSkillByName("hqDefender"), 1, 1, true, true);		
				createSkillNode(GE_GameData.getPassiveSkillByName("quickFoot"), 1, 2, true);		
				createSkillNode(GE_GameData.getPassiveSkillByName("rapidHealing"), 1, 3, true);		
				createSkillNode(GE_GameData.getPassiveSkillByName("endurance"), 1, 4, true);		
				createSkillNode(GE_GameData.getActiveAbilityByName("landmine"), 2, 1, true, true);		
				createSkillNode(GE_GameData.getActiveAbilityByName("firemine"), 2, 2, true);		
				createSkillNode(GE_GameData.getActiveAbilityByName("disruptionField"), 2, 3, true);		
				createSkillNode(GE_GameData.getPassiveSkillByName("blackhat"), 2, 4, true);		
				createSkillNode(GE_GameData.getPassiveSkillByName("pistolGenius"), 3, 1, true, true);		
				createSkillNode(GE_GameData.getPassiveSkillByName("impactAdept"), 3, 2, true);		
				createSkillNode(GE_GameData.getPassiveSkillByName("sharpShooter"), 3, 3, true);		
				createSkillNode(GE_GameData.getPassiveSkillByName("ouroboros"), 3, 4, true);		
				createSkillNode(GE_GameData.getActiveAbilityByName("cripplingBlast"), 4, 1, true, true);		
				createSkillNode(GE_GameData.getPassiveSkillByName("sabotage"), 4, 2, true);		
				createSkillNode(GE_GameData.getPassiveSkillByName("backstab"), 4, 3, true);		
				createSkillNode(GE_GameData.getActiveAbilityByName("ruin"), 4, 4, true);		
				break;
			case GE_HeroDataFile.ENUM_HeroClass.scientist:
				createSkillNode(GE_GameData.getPassiveSkillByName("flameVest"), 1, 1, true, true);		
				createSkillNode(GE_GameData.getPassiveSkillByName("shockVest"), 1, 2, true);		
				createSkillNode(GE_GameData.getPassiveSkillByName("bulletVest"), 1, 3, true);		
				createSkillNode(GE_GameData.getPassiveSkillByName("endurance"), 1, 4, true);		
				createSkillNode(GE_GameData.getActiveAbilityByName("clone"), 2, 1, true, true);		
				createSkillNode(GE_GameData.getPassiveSkillByName("reloadAdept"), 2, 2, true);		
				createSkillNode(GE_GameData.getPassiveSkillByName("sharpShooter"), 2, 3, true);		
				createSkillNode(GE_GameData.getPassiveSkillByName("autoClone"), 2, 4, true);		
				createSkillNode(GE_GameData.getPassiveSkillByName("energyAdept"), 3, 1, true, true);		
				createSkillNode(GE_GameData.getPassiveSkillByName("farSight"), 3, 2, true);		
				createSkillNode(GE_GameData.getPassiveSkillByName("currentMaster"), 3, 3, true);		
				createSkillNode(GE_GameData.getActiveAbilityByName("quantumField"), 3, 4, true);		
				createSkillNode(GE_GameData.getPassiveSkillByName("quickFoot"), 4, 1, true, true);		
				createSkillNode(GE_GameData.getPassiveSkillByName("fieldProfessor"), 4, 2, true);		
				createSkillNode(GE_GameData.getActiveAbilityByName("antirealityBlast"), 4, 3, true);		
				createSkillNode(GE_GameData.getActiveAbilityByName("badPotion"), 4, 4, true);			
				break;
		}
		
		// Adds maximum rank × per-rank cost over all nodes, only for logging. Four skills of max
		// rank 3 at cost 2 would contribute 24.
		int totalCostToUnlockAllSkills = 0;
		foreach(UIO_SkillTreeNode node in _skillNodes)
		{
			totalCostToUnlockAllSkills += node.skill.getMaxRank() * node.skill.getSkillCost(_inspectedHeroData.heroClass);
		}
		Debug.Log("total skill cost for class: " + totalCostToUnlockAllSkills);
		
		// The default "" is not null, so this loop always runs. It only selects a node when a
		// skill name matches.
		if(selectedSkill != null)
		{
			foreach(UIO_SkillTreeNode node in _skillNodes)
			{
				if(node.skill.skillName == selectedSkill)
				{
					selectSkill(node);
				}
			}
		}
		
		// Both frames and their titles animate in together when the tree is built.
		UI_Transition_Item.TemplatePanel(_infoFrame.gameObject, _skillsFrame.gameObject);
		UI_Transition_Item.TemplatePanelContent(UI_Transition_Item.eDir.lt, _skillsFrame.objTitle.transform.gameObject);
		UI_Transition_Item.TemplatePanelContent(UI_Transition_Item.eDir.lt, _infoFrame.objTitle.transform.gameObject);
		TriggerUiAnimations();
	}

	/// <summary>
	/// Stores the chosen ability name in slot 0 (A) or 1 (B), saves the team and returns to the
	/// hero view. Any other slot number only saves and rebuilds.
	/// </summary>
	public void swapSkill(string skillName, int inSlot)
	{
		if(inSlot == 0)
		{
			_inspectedHeroData.equippedAbilityID_A = skillName;	
		}
		if(inSlot == 1)
		{
			_inspectedHeroData.equippedAbilityID_B = skillName;	
		}
		
		GE_GameData.dataSave_heroTeam();
		buildHeroView();
	}

	/// <summary>
	/// The depth counter is reset before the phase check, so every phase of the interaction resets
	/// it.
	/// </summary>
	public void selectSkillHandler(MGUIInteraction uiInteraction)
	{
		ResetZStack();
		_zStack -= 50f;
		
		if(uiInteraction.currentPhase == MGUIInteraction.interactionPhase.down)
		{

		}
		
		if(uiInteraction.currentPhase == MGUIInteraction.interactionPhase.up)
		{	
			UIO_SkillTreeNode iOrigin = uiInteraction.parentObj as UIO_SkillTreeNode;
			if(iOrigin != null)
			{
				selectSkill(iOrigin);
			}
		}
	}
	
	/// <summary>
	/// Fills the info panel for one node. It destroys the previous panel contents, highlights only
	/// this node, shows its type and description, and for unlocked skills adds cost and current and
	/// next rank stats. It ends with a TRAIN button or a disabled caption. Lines are stacked
	/// downward through stackY, each one starting at the previous line's bottom.
	/// </summary>
	public void selectSkill(UIO_SkillTreeNode inNode)
	{
		ResetZStack();
		_zStack -= 50f;
		
		// Without an info frame (when no skill tree is built) the call does nothing.
		if(_infoFrame != null)
		{
			foreach(MGBaseObject obj in _skillInfoFrameItems)
			{
				obj.destruct();	
			}
			_skillInfoFrameItems.Clear();
			
			if(inNode != null)
			{
				if(_skillNodes != null)
				{
					foreach(UIO_SkillTreeNode node in _skillNodes)
					{
						node.nodeFrameSelected.visible = false;
					}
				}
				
				Color borderColor = OTTTDAssets.gcol_ref_passiveSkillColor;
				if(inNode.skill.getIsActive())
				{
					borderColor = OTTTDAssets.gcol_ref_activeSkillColor;
				}
				
				_infoFrame.setColor(borderColor);
				inNode.nodeFrameSelected.visible = true;
				
				string skillName = MGTools.ToUpperFromCamelCase(inNode.skill.skillName);
				if(inNode.skill.getDisplayName() != string.Empty)
				{
					skillName = inNode.skill.getDisplayName();
				}
				
				_infoFrame.objTitle.alignment = MGSpriteString.stringAlignment.center;
				_infoFrame.objTitle.lx = 0f;
				_infoFrame.objTitle.setString(skillName, "font_OTTTD_subHeading", borderColor);
				
				// Makes a large copy of the node for the panel. It passes column 0 and no name, so
				// it is not added to _skillNodes, and forces the unlocked state to match the
				// original. Like any createSkillNode call, it also becomes the last node for the
				// unlock test.
				UIO_SkillTreeNode outNode =	createSkillNode(inNode.skill, 0, 0, false, !inNode.isLocked, true);
				outNode.transform.parent = _infoFrame.transform;
				outNode.LPZ();
				outNode.ly = _infoFrame.h/2 - outNode.h/2  - 80;
				_skillInfoFrameItems.Add(outNode);
				
				float textLineSpacing = 20;
				float stackY = 0;
				
				MGSpriteString.stringAlignment alignment = MGSpriteString.stringAlignment.left;
				
				MGSpriteString iType = createCustomObject<MGSpriteString>("skillDescription");
				iType.transform.parent = _infoFrame.transform;
				iType.x = alignment == MGSpriteString.stringAlignment.left ? _infoFrame.borderLeft + 10f : _infoFrame.x;
				iType.ly = outNode.ly - outNode.h2 - 30f;
				iType.alignment = alignment;
				iType.lineWidth = _infoFrame.w - textLineSpacing*2;
				iType.setString(inNode.skill.getIsActive() ? "ACTIVE ABILITY" : "PASSIVE SKLL", "font_OTTTD_subHeading", borderColor);
				_skillInfoFrameItems.Add(iType);
				
				MGSpriteString iDescription = createCustomObject<MGSpriteString>("skillDescription");
				iDescription.transform.parent = _infoFrame.transform;
				iDescription.LPZ();
				iDescription.x = alignment == MGSpriteString.stringAlignment.left ? _infoFrame.borderLeft + 10f : _infoFrame.x;
				iDescription.ly = iType.lBorderBottom - textLineSpacing;
				iDescription.alignment = alignment;
				iDescription.lineWidth = _infoFrame.w - textLineSpacing*2;
				if(inNode.isLocked)
				{
					iDescription.setString("[LOCKED]", "font_OTTTD_subHeading", borderColor);	
				}
				else
				{
					iDescription.setString(MGTools.ToSentenceCase(inNode.skill.getSkillDescription()), "font_OTTTD_subHeading", borderColor);	
				}
				_skillInfoFrameItems.Add(iDescription);
				
				stackY = iDescription.borderBottom - iDescription.stringHeight;
				
				if(inNode.isLocked == false)
				{
					if(inNode.skill.skillRank < inNode.skill.getMaxRank())
					{
						MGSpriteString iDescriptionCost = createCustomObject<MGSpriteString>("skillCost");
						iDescriptionCost.transform.parent = _infoFrame.transform;
						iDescriptionCost.LPZ();
						iDescriptionCost.alignment = alignment;
						iDescriptionCost.lx = iDescription.lx;
						iDescriptionCost.y = stackY;
						iDescriptionCost.setString("COST: " + inNode.skill.getSkillCost(_inspectedHeroData.heroClass), "font_OTTTD_subHeading", Color.white);
						_skillInfoFrameItems.Add(iDescriptionCost);
						
						stackY = iDescriptionCost.y - iDescriptionCost.stringHeight;
					}
					
					if(inNode.skill.getStatsListCurrent() != null)
					{
						MGSpriteString iCurrentHeader = createCustomObject<MGSpriteString>("currentLevelStats");
						iCurrentHeader.transform.parent = _infoFrame.transform;
						iCurrentHeader.LPZ();
						iCurrentHeader.alignment = alignment;
						iCurrentHeader.lx = iDescription.lx;
						iCurrentHeader.y = stackY;
						iCurrentHeader.setString("CURRENT LEVEL:", "font_OTTTD_subHeading", borderColor);
						_skillInfoFrameItems.Add(iCurrentHeader);
						
						stackY = iCurrentHeader.y - iCurrentHeader.stringHeight;
						
						for(int i=0; i<inNode.skill.getStatsListCurrent().Count; ++i)
						{
							MGSpriteString iCurrent = createCustomObject<MGSpriteString>("statCurrent");
							iCurrent.transform.parent = _infoFrame.transform;
							iCurrent.LPZ();
							iCurrent.alignment = alignment;
							iCurrent.lx = iDescription.lx;
							iCurrent.y = stackY;
							_skillInfoFrameItems.Add(iCurrent);
							
							// An untrained skill shows a single "[UNTRAINED]" line in place of its
							// current stat list, and the loop stops there.
							if(inNode.skill.skillRank == 0)
							{
								iCurrent.setString("[UNTRAINED]", "font_OTTTD_body", borderColor);
								stackY = iCurrent.y - iCurrent.stringHeight;
								break;
							}
							
							{
								iCurrent.setString(MGTools.ToCapitalCase(inNode.skill.getStatsListCurrent()[i]), "font_OTTTD_body", borderColor);
							}
							
							stackY = iCurrent.y - iCurrent.stringHeight;
						}
						
						stackY -= textLineSpacing/2;
						// The next rank's stats appear only while rank is below the maximum and
						// only when a current stat list exists.
						if(inNode.skill.getStatsListNext() != null)
						{
							if(inNode.skill.skillRank < inNode.skill.getMaxRank())
							{
								MGSpriteString iNextHeader = createCustomObject<MGSpriteString>("nextLevelStats");
								iNextHeader.transform.parent = _infoFrame.transform;
								iNextHeader.LPZ();
								iNextHeader.alignment = alignment;
								iNextHeader.lx = iDescription.lx;
								iNextHeader.y = stackY;
								iNextHeader.setString("NEXT LEVEL:", "font_OTTTD_subHeading", borderColor);
								_skillInfoFrameItems.Add(iNextHeader);
								
								stackY = iNextHeader.y - iNextHeader.stringHeight;
								
								for(int i=0; i<inNode.skill.getStatsListNext().Count; ++i)
								{
									MGSpriteString iNext = createCustomObject<MGSpriteString>("statNext");
									iNext.transform.parent = _infoFrame.transform;
									iNext.LPZ();
									iNext.alignment = alignment;
									iNext.lx = iDescription.lx;
									iNext.y = stackY;
									_skillInfoFrameItems.Add(iNext);
									
									{
										iNext.setString(MGTools.ToCapitalCase(inNode.skill.getStatsListNext()[i]), "font_OTTTD_body", borderColor);
									}
									
									stackY = iNext.y - iNext.stringHeight;
								}
							}
						}
					}
					
					stackY -= textLineSpacing/2;
				}
				
				bool meetsCriteria = true;
				string overrideCaption = string.Empty;
				
				// The checks run in rising priority, and each later failure replaces the caption.
				// A locked skill that is also unaffordable shows "SKILL LOCKED", and a maxed skill
				// shows "MAX RANK" even when points are short.
				if(_inspectedHeroData.getNumUnspentSkillPoints() < inNode.skill.getSkillCost(_inspectedHeroData.heroClass))
				{
					meetsCriteria = false;
					overrideCaption = "NOT ENOUGH POINTS";
				}
				if(inNode.skill.skillRank >= inNode.skill.getMaxRank())
				{
					meetsCriteria = false;
					overrideCaption = "MAX RANK";
				}
				if(inNode.isLocked)
				{
					meetsCriteria = false;
					overrideCaption = "SKILL LOCKED";
				}
				
				// A failing skill gets the alternate button sprite with no handler, so only the
				// TRAIN button trains anything.
				MGBaseObject btnSkillUp;
				if(meetsCriteria == true)
				{
					btnSkillUp = createFittedLabeledRectangularBtn("TRAIN",
			   								Color.white,
			   								OTTTDAssets.gcol_btnTextLabelDarkBlue,
											_infoFrame,
											false,
											20,
											1.4f
			   								);
				}
				else
				{
					btnSkillUp = createFittedLabeledRectangularBtn(overrideCaption,
			   								OTTTDAssets.gcol_btnTextLabelDarkBlue,
			   								OTTTDAssets.gcol_btnBlue,
											_infoFrame,
											false,
											20,
											1.4f,
											string.Empty,
											"gRectangularBtnB"
			   								);
				}
				btnSkillUp.LPZ();
				btnSkillUp.y = _infoFrame.objMiddle.borderBottom + btnSkillUp.h2 + 10;
				_skillInfoFrameItems.Add(btnSkillUp);
					
				if(meetsCriteria == true)
				{
					// Passes the skill name as the interaction's string value. trainSkill reads it
					// back to know which skill to raise.
					setObjectInteraction( btnSkillUp,
							MGUIInteraction.interactionPhase.all,
							trainSkill,
							OTTTDAssets.sfx.sfx_uiSkillUp,
							1.1f,
							inNode.skill.skillName
							);
				}
				
				CALVAVEX_Tracking.Event("UI", "View", inNode.skill.skillName, inNode.skill.skillRank);
			}
		}
	}
	
	/// <summary>
	/// Calls addSkillBySkillName once for each node in the tree and then rebuilds the tree. It does
	/// nothing to the data if no tree or no hero is loaded.
	/// </summary>
	public void trainAllSkills()
	{
		if(_skillNodes != null && _inspectedHeroData != null)
		{
			for(int i=0; i<_skillNodes.Count; ++i)
			{
				_inspectedHeroData.addSkillBySkillName(_skillNodes[i].skill.skillName);	
			}
		}
		
		buildSkillTree();
	}
	
	/// <summary>
	/// Replaces the node with the given name by a new one at the same column and row, which
	/// reflects a changed rank, and optionally selects it. The new node goes to the end of
	/// _skillNodes and the old one is removed. The loop stops right after, so the changed list is
	/// not iterated further.
	/// </summary>
	private void rebuildSkillNodeByName(string inName, bool alsoSelect = false)
	{
		for(int i=0; i<_skillNodes.Count; ++i)
		{
			if(_skillNodes[i].skill.skillName == inName)
			{
				Debug.Log("rebuilding node");
				UIO_SkillTreeNode newNode = createSkillNode(_skillNodes[i].skill, 
			  					_skillNodes[i].column, 
				  				_skillNodes[i].row,
								true);
				
				_skillNodes[i].destruct();
				_skillNodes.Remove(_skillNodes[i]);
				
				if(alsoSelect == true)
				{
					selectSkill(newNode);	
				}
				break;
			}
		}
	}

	/// <summary>
	/// Creates one tree node, or null for a null skill. The hero's own skill record replaces the
	/// generic one when present, so rank values come from the hero. A node is unlocked when forced,
	/// when the hero has this skill, or when the previously built node has an entry in the hero's
	/// skill ranks and is in the same column. It always overwrites _lastSkillName and
	/// _lastSkillColumn.
	/// </summary>
	private UIO_SkillTreeNode createSkillNode(GE_HeroSkill inSkill, int column, int row, bool showName = true, bool forceUnlock = false, bool forceActive = false)
	{
		if(inSkill == null)
		{
			return null;
		}
		
		if(_inspectedHeroData.skillRanks.ContainsKey(inSkill.skillName) == true)
		{
			inSkill = _inspectedHeroData.skillRanks[inSkill.skillName];
		}
		
		if(_skillNodes == null)
		{
			_skillNodes = new List<UIO_SkillTreeNode>();
		}
		
		Color borderColor = OTTTDAssets.gcol_ref_passiveSkillColor;
		if(inSkill.getIsActive())
		{
			borderColor = OTTTDAssets.gcol_ref_activeSkillColor;
		}
		
		bool iLocked = true;
		if(forceUnlock)
		{
			iLocked = false;
		}
		else if((_lastSkillName != string.Empty && _inspectedHeroData.skillRanks.ContainsKey(_lastSkillName) && _lastSkillColumn == column) || _inspectedHeroData.skillRanks.ContainsKey(inSkill.skillName))
		{
			iLocked = false;
		}
		
		Color colGrayed;
		if(iLocked)
		{
			colGrayed = OTTTDAssets.gcol_transparency75;
		}
		else
		{
			colGrayed = Color.white;	
		}
		
		UIO_SkillTreeNode outNode = createCustomObject<UIO_SkillTreeNode>("skillNode_" + inSkill.skillName);
		outNode.skill = inSkill;
		outNode.isLocked = iLocked;
		outNode.column = column;
		outNode.row = row;
		
		outNode.transform.parent = _skillsFrame.transform;
		outNode.LPZ();
		
		// Columns and rows are 1-based cell indices in the area under a 90-unit header. With width
		// 800, colSize is 200, so column 1 sits at −300 and column 4 at 300. With height 490,
		// rowSize is 100, so row 1 sits at −172.5 and row 4 at 127.5, which places row 1 lowest.
		float arrayTopOffset = 90f;
		float colSize = _skillsFrame.w/4;
		float rowSize = (_skillsFrame.h - arrayTopOffset) / 4;
		outNode.lx = (-(_skillsFrame.w/2f) + colSize*column) - colSize/2;
		outNode.ly = (-((_skillsFrame.h - arrayTopOffset)/2f) + rowSize*row) - rowSize/2 - arrayTopOffset/4;
		
		// The frame sprite shows the state: no-line for locked, the AA variant once at least one
		// rank is trained, and the plain frame otherwise.
		if(iLocked)
		{
			outNode.nodeFrame = createSpriteNamed("gSkillTreeItemNoLine");
		}
		else
		{
			if(inSkill.skillRank > 0)
			{
				outNode.nodeFrame = createSpriteNamed("gSkillTreeItemAA");
			}
			else
			{
				outNode.nodeFrame = createSpriteNamed("gSkillTreeItem");
			}
		}
		
		outNode.nodeFrame.transform.parent = outNode.transform;
		outNode.nodeFrame.LPZ();
		
		// A slightly larger copy of the frame acts as the selection highlight. It starts visible
		// only for the info panel copy, and selectSkill toggles it.
		outNode.nodeFrameSelected = createSpriteNamed(iLocked ? "gSkillTreeItemNoLine" : "gSkillTreeItem");
		outNode.nodeFrameSelected.transform.parent = outNode.transform;
		outNode.nodeFrameSelected.transform.localScale = Vector3.one*1.075f;
		outNode.nodeFrameSelected.LPZ();
		outNode.nodeFrameSelected.visible = forceActive;
		
		// Locked nodes show only a lock icon but can still be selected, so their info panel
		// explains the lock.
		if(iLocked)
		{
			MGBaseObject iLock = createSpriteNamed("gIconLevelLock");
			iLock.transform.parent = outNode.transform;
			iLock.LPZ();
			setObjectInteraction( outNode, MGUIInteraction.interactionPhase.all, selectSkillHandler, OTTTDAssets.sfx.sfx_uiSubtleClick, 1.5f);
		}
		else
		{
			if(showName)
			{
				MGSpriteString iName = createCustomObject<MGSpriteString>("skillName");
				iName.transform.parent = outNode.transform;
				iName.LPZ();
				string iNameString = inSkill.getDisplayName();
				iName.alignment = MGSpriteString.stringAlignment.center;
				iName.setString(iNameString, "font_OTTTD_subHeading", borderColor);
				iName.transform.localScale = Vector3.one*0.75f;
				iName.lx = 0;
				iName.ly = -(outNode.nodeFrame.h/2f) - iName.stringHeight/2 - 5;
				iName.lz = -1;
			}
			
			MGSpriteString iRankVal = createCustomObject<MGSpriteString>("rankDisplay");
			iRankVal.transform.parent = outNode.transform;
			iRankVal.LPZ();
			iRankVal.setString(inSkill.skillRank + "/" + inSkill.getMaxRank().ToString(), "font_OTTTD_subHeading", borderColor);
			iRankVal.lx = -(outNode.nodeFrame.w / 2) + 10;
			iRankVal.ly = -(outNode.nodeFrame.h/2) + iRankVal.stringHeight / 2 + 7;
			
			// Falls back to the not-found icon when the named sprite is missing. It logs only when
			// the skill asked for a different icon, and draws the fallback at two thirds scale.
			string skillIcon = "gSkillIconNotFound";
			if(MGAtlasLoader.checkSpriteExists(inSkill.getSkillIcon()))
			{
				skillIcon = inSkill.getSkillIcon();
			}
			else if(inSkill.getSkillIcon() != "gSkillIconNotFound")
			{
				Debug.Log("### NB: skillData is specifying a custom icon sprite, but it doesn't exist: " + inSkill.getSkillIcon());
			}
			
			MGBaseObject iIcon = createSpriteNamed(skillIcon);
			if(iIcon.spriteData.spriteName == "gSkillIconNotFound")
			{
				iIcon.transform.localScale = Vector3.one*0.66f;
			}
			iIcon.transform.parent = outNode.transform;
			iIcon.LPZ();
			iIcon.ly = 18;
			
			setObjectInteraction( outNode, MGUIInteraction.interactionPhase.all, selectSkillHandler, OTTTDAssets.sfx.sfx_uiSubtleClick, 1.25f);
			
			UI_Transition_Item.TemplatePanelContent(UI_Transition_Item.eDir.lt, iRankVal.gameObject);
			iIcon.gameObject.AddComponent<UI_Transition_Item>().SetFadeMove(0.2f, new Vector2(0f, 24f), 0.9f, 0.2f);
			UI_Transition_Item.TemplateButton(iIcon.gameObject, true, 0.6f);
		}
		
		// The animation delay grows by 0.02 s per cell, reading across rows. Row 1 column 1 starts
		// at 0, and row 4 column 4 (index 15) at 0.3 s.
		int animIndex = (row-1) * 4 + (column-1);
		outNode.gameObject.AddComponent<UI_Transition_Item>()
			.SetFadeMove(animIndex * 0.02f, new Vector2(0f, 16f), 0.8f, 0.1f);
		
		if(showName == true)
		{
			_skillNodes.Add(outNode);
		}
		
		// The whole node is tinted with the skill-type colour, and locked nodes are also
		// multiplied by 75% transparency.
		MGMeshUtil.setRecursiveMeshColorOnAllObjectsIn(outNode.gameObject, borderColor*colGrayed, false);
		
		// The cost circle appears only while the skill can still be raised: unlocked and below its
		// maximum rank.
		if(!outNode.isLocked && outNode.skill.skillRank < outNode.skill.getMaxRank())
		{
			MGBaseObject iSkillCircle = createSkillCircle(inSkill.getSkillCost(_inspectedHeroData.heroClass), 0.5f);
			iSkillCircle.transform.parent = outNode.transform;
			iSkillCircle.lx = outNode.nodeFrame.lBorderRight - iSkillCircle.w2 - 5;
			iSkillCircle.ly = outNode.nodeFrame.lBorderBottom + iSkillCircle.h2 + 5;
		}
		
		_lastSkillName = inSkill.skillName;
		_lastSkillColumn = column;
		
		return outNode;
	}
	
	/// <summary>
	/// Adds a labelled stat row under parentObj with the parent's width. Its top edge is at baseLY,
	/// and the label is shifted by baseLX. The value is right-aligned 7 units inside the right
	/// edge. A non-empty icon name adds that sprite just left of the value.
	/// </summary>
	public UIO_VariableWidthObject createStatItemRow(MGBaseObject parentObj, float baseLX, float baseLY, string icon, string itemName, string itemVal)
	{
		float iWidth = parentObj.w;
		
		// variable width
		UIO_VariableWidthObject iItemRow = createCustomObject<UIO_VariableWidthObject>("statItemRow");
		iItemRow.transform.parent = parentObj.transform;
		iItemRow.initObject("gItemRowLeft", "gItemRowMid", "gItemRowRight", itemName, iWidth, OTTTDAssets.gcol_btnBlue, -4, 15.5f);
		
		iItemRow.lx = 0f;
		
		iItemRow.objTitle.lx += baseLX;
		// The row's centre is half its height below baseLY, so passing the previous row's bottom
		// edge makes the rows touch.
		iItemRow.ly = baseLY - iItemRow.h/2;

		MGSpriteString iVal = createCustomObject<MGSpriteString>("objTitle");
		iVal.transform.parent = iItemRow.transform;
		iVal.alignment = MGSpriteString.stringAlignment.right;
		iVal.setString(itemVal, "font_OTTTD_body", OTTTDAssets.gcol_btnBlue);
		iVal.lx = iItemRow.w2 - 7;
		iVal.ly = iItemRow.objTitle.ly;
		
		if(icon != string.Empty)
		{
			MGBaseObject iImpactIcon = createSpriteNamed(icon);
			iImpactIcon.transform.parent = iItemRow.transform;
			iImpactIcon.lx = iVal.lx - iImpactIcon.w/2 - 6;
			iImpactIcon.ly = iItemRow.objTitle.ly - 5;
		}
		
		return iItemRow;
	}
	
	/// <summary>
	/// Equips the given weapon on the model and in the hero data. The coin and gem costs are
	/// charged, and the weapon added to inventory, only if the inventory does not already hold this
	/// weapon record. Both inventory and team are saved before the view is rebuilt.
	/// </summary>
	public void purchaseWeapon(GE_HeroWeapon inWeaponData, GE_BaseWeapon inWeapon)
	{
		CALVAVEX_Tracking.Page("Purchase Weapon - " + inWeapon.weaponName);
		
		_inspectedHero.setWeapon(inWeapon, _inspectedHero.handR);
		_inspectedHeroCurrentWeapon = inWeapon;
		
		// update player data
		if(GE_GameData.getWeaponInventory().ContainsValue(inWeaponData) == false)
		{
			GE_GameData.spendHeroCoins(inWeapon.calculateCoinCost());
			GE_GameData.spendGems(inWeapon.calculateGemCost());
		
			GE_GameData.addWeaponToInventory(inWeaponData);
			UpdateCurrency(GE_GameData.getNumHeroCoins(), GE_GameData.getNumGems());
		}
		
		_inspectedHeroData.equippedWpnID = inWeaponData.uniqueID;
		inWeapon.showDamage();
		GE_GameData.dataSave_wpnInventory();
		GE_GameData.dataSave_heroTeam();
		
		AchievementManager.AchievementPurchaseWeapon(inWeapon);
		
		buildHeroView();
	}
	
	/// <summary>
	/// Equips an already owned weapon without charging, saves the team and rebuilds the view.
	/// </summary>
	public void selectWeapon(GE_HeroWeapon inWeaponData, GE_BaseWeapon inWeapon)
	{	
		_inspectedHero.setWeapon(inWeapon, _inspectedHero.handR);
		_inspectedHeroCurrentWeapon = inWeapon;
		
		_inspectedHeroData.equippedWpnID = inWeaponData.uniqueID;
		inWeapon.showDamage();
		GE_GameData.dataSave_heroTeam();
		
		buildHeroView();
	}

	/// <summary>
	/// List item that started the current weapon preview. restoreOriginalWeapon ignores calls from
	/// any other item unless forced.
	/// </summary>
	private UIO_ListItem _weaponPreviewListItemSource;

	/// <summary>
	/// Hides the model's current weapon object and shows the candidate with the rim highlight
	/// material in the right hand. The equipped weapon is kept in _inspectedHeroCurrentWeapon for
	/// restoring.
	/// </summary>
	public void previewWeapon(GE_BaseWeapon inWeapon, UIO_ListItem listItem)
	{
		_weaponPreviewListItemSource = listItem;
		if(_inspectedHero.getWPN() != null)
		{
			_inspectedHero.getWPN().gameObject.SetActive(false);
		}
		inWeapon.gameObject.SetActive(true);
		if(inWeapon.renderer != null)
		{
			inWeapon.renderer.material = OTTTDAssets.instance.mat_fx_rim;
		}
		_inspectedHero.setWeapon(inWeapon, _inspectedHero.handR);
	}

	/// <summary>
	/// Puts the equipped weapon back in the model's hand and hides the previewed one. This only
	/// happens for the item that began the preview, or when forced, and only if a different weapon
	/// is in hand.
	/// </summary>
	public void restoreOriginalWeapon(UIO_ListItem listItem, bool inForce = false)
	{
		if(_weaponPreviewListItemSource == listItem || inForce == true)
		{
			if(_inspectedHero != null && _inspectedHero.getWPN() != _inspectedHeroCurrentWeapon && _inspectedHero.getWPN() != null)
			{
				_inspectedHero.getWPN().gameObject.SetActive(false);

				if(_inspectedHeroCurrentWeapon != null)
				{
					_inspectedHeroCurrentWeapon.gameObject.SetActive(true);	
				}
				_inspectedHero.setWeapon(_inspectedHeroCurrentWeapon, _inspectedHero.handR);	
			}
		}
	}
	
	/// <summary>
	/// Replaces the loadout panel with a scrollable list of the given kind. A close button and tab
	/// sit at the top, and a mask occluder clips items to the panel area. It needs the hero view:
	/// without _loadoutFrame it only clears the old list.
	/// </summary>
	private void buildItemList(ENUM_ItemListType inType)
	{
		clearListView();
		ResetZStack();
		// Close button and tabs sit at depth −101, just in front of the occluder at −100, so the
		// list chrome is drawn over the clipped items.
		float iMaskDepth = -100f-1f;
		
		if(_loadoutFrame != null)
		{
			_loadoutFrame.gameObject.SetActive(false);
			
			_btnClose = createSpriteNamed("gBtnListClose");
			_btnClose.lx = _loadoutFrame.lBorderLeft + _btnClose.w2;
			_btnClose.y = _btnBack.borderBottom - _btnClose.h2 - 15f;
			_btnClose.z = iMaskDepth;
			
			setObjectInteraction( 
							_btnClose,
							MGUIInteraction.interactionPhase.all,
							closeListview,
							OTTTDAssets.sfx.sfx_uiSubtleClick,
							1.5f
							);
			
			// build tab
			if(inType != ENUM_ItemListType.ability)
			{
				_shopTab = createCustomObject<UIO_VariableWidthObject>("shopTab");
				_shopTab.initObject("gShopTabActiveLeft", "gShopTabActiveMid", string.Empty, "SHOP", _loadoutFrame.w - _btnClose.w, OTTTDAssets.gcol_uiTeal);
				_shopTab.lx = _btnClose.lBorderRight + _shopTab.w2;
				_shopTab.ly = _btnClose.ly;
				_shopTab.z = iMaskDepth;
				
				_tabYStack = _shopTab.ly - _shopTab.h/2;
			}
			else
			{
				_abilitiesTab = createCustomObject<UIO_VariableWidthObject>("abilities tab");
				_abilitiesTab.initObject("gShopTabActiveLeft", "gShopTabActiveMid", string.Empty, "ACTIVE ABILITIES", _loadoutFrame.w - _btnClose.w, OTTTDAssets.gcol_uiTeal);
				_abilitiesTab.lx = _btnClose.lBorderRight + _abilitiesTab.w2;
				_abilitiesTab.ly = _btnClose.ly;
				_abilitiesTab.z = iMaskDepth;
				
				_tabYStack = _abilitiesTab.ly - _abilitiesTab.h/2;
			}
			
			// build clipping area
			MGBaseObject iOccluder = createSpriteNamed("gWhiteSquare");
			iOccluder.transform.parent = this.transform;
			iOccluder.transform.parent = this.transform;
			iOccluder.z = -100f;
			iOccluder.transform.localScale = new Vector3(_loadoutFrame.w/5f, 50, 1f);
			iOccluder.x = _loadoutFrame.x;
			iOccluder.y = _btnClose.y - _btnClose.h/2 + iOccluder.h2 - _paddingVertical + 4;
			_listOccluder = iOccluder;
			MeshRenderer rend = iOccluder.GetComponent<MeshRenderer>();
			if(rend != null)
			{
				rend.material = OTTTDAssets.instance.mat_maskOccluder;
			}
			iOccluder.gameObject.layer = LayerMask.NameToLayer("UIMask");
			
			// prep list binding
			_itemList.centroidX = _loadoutFrame.lx;
			_itemList.itemWidth = _loadoutFrame.w;
			
			// add items to list
			switch(inType)
			{
				case ENUM_ItemListType.ability:
					// Lists every ability the class can use and marks it as already equipped if
					// either slot holds it. Each item carries the slot being edited.
					Dictionary<string, System.Type> availableAbilities = GE_GameData.getAbilitiesListByClass(_inspectedHeroData.heroClass);
					
					List<string> abilityList = new List<string>();
					abilityList.AddRange(availableAbilities.Keys);
					for(int i=0; i<abilityList.Count; ++i)
					{
						ResetZStack();
						GE_BaseActiveAbility iAAItemData = GE_GameData.getActiveAbilityByName(abilityList[i]);
						if(iAAItemData != null)
						{
							UIO_ListItem iListItem = createListItem(inType, iAAItemData.getDisplayName());
							iListItem.abilityData = iAAItemData;
							iListItem.abilitySlot = _pendingAbilitySlot;
							iListItem.heroData = _inspectedHeroData;
							iListItem.equippedAlready = (_inspectedHeroData.equippedAbilityID_A == iAAItemData.skillName || _inspectedHeroData.equippedAbilityID_B == iAAItemData.skillName);
							iListItem.setItemType(UIO_ListItem.ITEM_TYPE.ability);
							iListItem.initItem();
							MGTools.recursiveLayerChange(iListItem.transform, "UIMask");
						}
					}
					break;
				case ENUM_ItemListType.armourInventory:
					_shopMSG = createCustomObject<MGSpriteString>("shopMSG");
					_shopMSG.transform.parent = _loadoutFrame.transform;
					_shopMSG.lx = -_loadoutFrame.w/2 + 20;
					_shopMSG.ly = _loadoutFrame.h/2 - 82;
					_shopMSG.transform.parent = this.transform;
					_shopMSG.alignment = MGSpriteString.stringAlignment.left;
					_shopMSG.setString("NO ARMOUR AVAILABLE", "font_OTTTD_body", OTTTDAssets.gcol_uiTeal);
					break;
				case ENUM_ItemListType.armourShop:
					_shopMSG = createCustomObject<MGSpriteString>("shopMSG");
					_shopMSG.transform.parent = _loadoutFrame.transform;
					_shopMSG.lx = -_loadoutFrame.w/2 + 20;
					_shopMSG.ly = _loadoutFrame.h/2 - 82;
					_shopMSG.transform.parent = this.transform;
					_shopMSG.alignment = MGSpriteString.stringAlignment.left;
					_shopMSG.setString("NO ARMOUR AVAILABLE", "font_OTTTD_body", OTTTDAssets.gcol_uiTeal);
					break;
				case ENUM_ItemListType.weaponInventory:
					
					List<int> inventoryKeys = new List<int>();
					inventoryKeys.AddRange(GE_GameData.getWeaponInventory().Keys);
					for(int i=0; i<inventoryKeys.Count; ++i)
					{
						ResetZStack();
						GE_HeroWeapon iInventoryWPN = GE_GameData.getWeaponInventory()[inventoryKeys[i]];
						
						// Shows only weapons of a compatible class, owned by nobody or by this
						// hero. A hero name with a space is compared by its first word only.
						if(_inspectedHeroData.checkWeaponClassCompatible(iInventoryWPN.weaponClass))
						{
							string heroName = _inspectedHeroData.heroName;
							string[] nameSplit = _inspectedHeroData.heroName.Split(new char[] { ' ' });
							if(nameSplit.Length > 1)
							{
								heroName = nameSplit[0];
							}
							if(iInventoryWPN.owner == string.Empty || iInventoryWPN.owner == heroName)
							{
								GE_BaseWeapon bWpn = createTypedObjectFromPrefab<GE_BaseWeapon>(OTTTDAssets.instance.getHeroWeaponByName(iInventoryWPN.prefabName));
								bWpn.gameObject.SetActive(false);
								
								UIO_ListItem iListItem = createListItem(inType, iInventoryWPN.weaponClass.ToString().ToUpper());
								bWpn.transform.parent = iListItem.transform;

								iListItem.equippedAlready = (iInventoryWPN == GE_GameData.getWeaponByID(_inspectedHeroData.equippedWpnID));
								
								iListItem.setWeaponData(_inspectedHeroData, bWpn, iInventoryWPN);
								iListItem.setItemType(UIO_ListItem.ITEM_TYPE.weaponInventory);
								iListItem.initItem();
								MGTools.recursiveLayerChange(iListItem.transform, "UIMask");
							}
						}
					}
					
					// The empty-inventory message depends on the total inventory count, not on how
					// many weapons passed the filters.
					if(inventoryKeys.Count < 1)
					{
						_shopMSG = createCustomObject<MGSpriteString>("shopMSG");
						_shopMSG.transform.parent = _loadoutFrame.transform;
						_shopMSG.lx = -_loadoutFrame.w/2 + 20;
						_shopMSG.ly = _loadoutFrame.h/2 - 82;
						_shopMSG.transform.parent = this.transform;
						_shopMSG.alignment = MGSpriteString.stringAlignment.left;
						_shopMSG.setString("You don't own weapons! get some!", "font_OTTTD_body", OTTTDAssets.gcol_uiTeal);
					}
					
					// The inventory view dims the SHOP tab to half opacity, and the weapon shop
					// shows it at full colour.
					MGMeshUtil.setRecursiveMeshColorOnAllObjectsIn(_shopTab.gameObject, OTTTDAssets.gcol_uiTeal*OTTTDAssets.gcol_transparency50, false);
					break;
				case ENUM_ItemListType.weaponShop:
					// Each class offers its weapon type in quality tiers 1 to N, with N taken from
					// the game data. Saboteur and scientist share the pistol range.
					switch(_inspectedHeroData.heroClass)
					{
						case GE_HeroDataFile.ENUM_HeroClass.assault:
							for(int i=0; i<GE_GameData.num_heavy; ++i)
							{
								ResetZStack();
								createShopWeaponItem(i+1, GE_GameData.createHeroWeapon(i+1, ENUM_weaponClass.heavy));
							}
							break;
						case GE_HeroDataFile.ENUM_HeroClass.bombardier:
							for(int i=0; i<GE_GameData.num_mortarCannons; ++i)
							{
								ResetZStack();
								createShopWeaponItem(i+1, GE_GameData.createHeroWeapon(i+1, ENUM_weaponClass.mortar));
							}
							break;
						case GE_HeroDataFile.ENUM_HeroClass.engineer:
							for(int i=0; i<GE_GameData.num_machineGuns; ++i)
							{
								ResetZStack();
								createShopWeaponItem(i+1, GE_GameData.createHeroWeapon(i+1, ENUM_weaponClass.machineGun));
							}
							break;
						case GE_HeroDataFile.ENUM_HeroClass.recon:
							for(int i=0; i<GE_GameData.num_sniperRifles; ++i)
							{
								ResetZStack();
								createShopWeaponItem(i+1, GE_GameData.createHeroWeapon(i+1, ENUM_weaponClass.sniper));
							}
							break;
						case GE_HeroDataFile.ENUM_HeroClass.rocketeer:
							for(int i=0; i<GE_GameData.num_rocketLaunchers; ++i)
							{
								ResetZStack();
								createShopWeaponItem(i+1, GE_GameData.createHeroWeapon(i+1, ENUM_weaponClass.rocketLauncher));
							}
							break;
						case GE_HeroDataFile.ENUM_HeroClass.saboteur:
							for(int i=0; i<GE_GameData.num_pistols; ++i)
							{
								ResetZStack();
								createShopWeaponItem(i+1, GE_GameData.createHeroWeapon(i+1, ENUM_weaponClass.pistol));
							}
							break;
						case GE_HeroDataFile.ENUM_HeroClass.scientist:
							for(int i=0; i<GE_GameData.num_pistols; ++i)
							{
								ResetZStack();
								createShopWeaponItem(i+1, GE_GameData.createHeroWeapon(i+1, ENUM_weaponClass.pistol));
							}
							break;				
					}
					
					MGMeshUtil.setRecursiveMeshColorOnAllObjectsIn(_shopTab.gameObject, OTTTDAssets.gcol_uiTeal, false);
					break;
			}
		}
	}
	
	private UIO_ListItem createLockedItem()
	{
		UIO_ListItem iItem = createListItem(ENUM_ItemListType.locked, string.Empty);
		iItem.setItemType(UIO_ListItem.ITEM_TYPE.locked);
		iItem.initItem();
		MGTools.recursiveLayerChange(iItem.transform, "UIMask");
		return iItem;
	}
	
	/// <summary>
	/// Builds one shop entry for a weapon tier. An existing game-data record with the same prefab
	/// name is preferred to the new one. The entry is highlighted when the weapon name matches
	/// _notificationWeapon. Its hidden weapon model is attached, and it is marked equipped when its
	/// prefab matches the hero's.
	/// </summary>
	private UIO_ListItem createShopWeaponItem(int qualityTier, GE_HeroWeapon inWeapon)
	{
		GE_HeroWeapon realObj = GE_GameData.getWeaponByPrefabName(inWeapon.prefabName);
		if(realObj != null)
		{
			inWeapon = realObj;
		}
		
		GE_BaseWeapon bWpn = createTypedObjectFromPrefab<GE_BaseWeapon>(OTTTDAssets.instance.getHeroWeaponByName(inWeapon.prefabName));
		bWpn.gameObject.SetActive(false);
		bWpn.qualityTier = qualityTier;
		
		UIO_ListItem iListItem = createListItem(ENUM_ItemListType.weaponShop, inWeapon.weaponClass.ToString().ToUpper(), _notificationWeapon == bWpn.weaponName);
		
		iListItem.setWeaponData(_inspectedHeroData, bWpn, inWeapon);
		iListItem.equippedAlready = (inWeapon.prefabName == _inspectedHeroData.getWeaponPrefabName());
		iListItem.setItemType(UIO_ListItem.ITEM_TYPE.weaponShop);
		iListItem.initItem();
		MGTools.recursiveLayerChange(iListItem.transform, "UIMask");
		
		// artifically hid the gameObject now that it has been 'initItem'ized
		iListItem.gameObject.SetActive(false);
		
		return iListItem;
	}
	
	/// <summary>
	/// Builds a list item's header, sides and bottom, colours it orange if selected or teal
	/// otherwise, and adds it to the vertical list. The saved _zStack is restored afterwards, so
	/// creating items does not use up depth for the objects built next.
	/// </summary>
	private UIO_ListItem createListItem(ENUM_ItemListType inType, string inName, bool selected = false)
	{
		float myZStack = _zStack;
		float myListTabYStack = _tabYStack;
		
		UIO_ListItem iListItem = createCustomObject<UIO_ListItem>("listItem_" + inType.ToString());
		
		iListItem.lx = _loadoutFrame.lx;
		iListItem.z -= 10f;
		iListItem.requireBGItemArrange = true;
		
		UIO_VariableWidthObject iItemHeader = createCustomObject<UIO_VariableWidthObject>("listItemHeader");
		iItemHeader.transform.parent = iListItem.transform;
		iItemHeader.initObject("gItemListHeaderLeft", "gItemListHeaderMid", string.Empty, inName, _loadoutFrame.w, Color.white, 0, 14);
		iItemHeader.lx = 0;
		iItemHeader.ly = 0;
		iListItem.headerObj = iItemHeader;
		
		MGBaseObject ItemSideL = createSpriteNamed("gShopItemSide");
		ItemSideL.transform.parent = iListItem.transform;
		ItemSideL.lx = -iItemHeader.w2 + ItemSideL.w2;
		ItemSideL.ly = iItemHeader.lBorderBottom - ItemSideL.h2;
		
		MGBaseObject ItemSideR = createSpriteNamed("gShopItemSide");
		ItemSideR.transform.parent = iListItem.transform;
		ItemSideR.lx = iItemHeader.w2 - ItemSideR.w2;
		ItemSideR.ly = ItemSideL.ly;
		
		iListItem.sideAObj = ItemSideL;
		iListItem.sideBObj = ItemSideR;
		
		MGBaseObject ItemBottom = createSpriteNamed("gShopItemBottom");
		ItemBottom.transform.parent = iListItem.transform;
		ItemBottom.lx = iItemHeader.lx;
		ItemBottom.ly = ItemSideL.ly - ItemSideL.h2 - ItemBottom.h2;
		ItemBottom.transform.localScale = new Vector3(iItemHeader.w/ItemBottom.baseW, 1, 1);
		iListItem.BottomObj = ItemBottom;
		
		if(selected)
		{
			iListItem.setColor(OTTTDAssets.gcol_btnOrange);
		}
		else
		{
			iListItem.setColor(OTTTDAssets.gcol_uiTeal);
		}
		
		// The two offsets cancel, so every item starts with ly equal to _tabYStack. The first item
		// created becomes the scroll anchor, with both bounds set 10 below it.
		myListTabYStack += iListItem.h/2;
		iListItem.ly = myListTabYStack - iListItem.h/2;
		
		if(_topListItem == null)
		{
			_topListItem = iListItem;
			
			_itemListScrollMinY = _topListItem.ly-10;
			_itemListScrollMaxY = _topListItem.ly-10;
			
			iListItem.anchorY = _itemListScrollMinY;
		}
		
		_itemList.addItem(iListItem);
		
		setObjectInteraction(iListItem, MGUIInteraction.interactionPhase.all, listItemInteraction);
		
		// When the items' total height would overflow the panel, the upper scroll bound is raised.
		// With an item height of 100, 6 items and a minimum of −50, the maximum becomes −50 + 600
		// − 384 = 166.
		float iPredictedHeight = iListItem.listItemH * _itemList.numItems;
		if(iPredictedHeight > _loadoutFrame.h - 20)
		{
			_itemListScrollMaxY = _itemListScrollMinY+iListItem.listItemH*_itemList.numItems - 384f;
		}
		
		_zStack = myZStack;
		iListItem.arrangeBGItems();
		
		iListItem.gameObject.SetActive(false);
	return iListItem;
	}
	
	/// <summary>
	/// A press starts drag tracking, and a release without a drag toggles the touched item.
	/// Expanding an item collapses all others first, so at most one stays open. Releasing outside
	/// only ends tracking.
	/// </summary>
	private void listItemInteraction(MGUIInteraction uiInteraction)
	{
		if(uiInteraction.currentPhase == MGUIInteraction.interactionPhase.down)
		{
			_dragPending = true;
			_dragBuffer = 0;
			_dragSpeed = 0;
		}
		
		if(uiInteraction.currentPhase == MGUIInteraction.interactionPhase.up)
		{		
			_dragPending = false;
			if(_listWasDragged == false)
			{
				UIO_ListItem iOrigin = uiInteraction.parentObj as UIO_ListItem;
				if(iOrigin != null)
				{
					if(iOrigin.isExpanded == false)
					{
						_itemList.collapseList();
						iOrigin.isExpanded = true;
					}
					else
					{
						iOrigin.isExpanded = false;
					}
				}
			}
		}
		
		if(uiInteraction.currentPhase == MGUIInteraction.interactionPhase.upOutside)
		{		
			_dragPending = false;
		}
		_listWasDragged = false;
	}
	
	/// <summary>
	/// Puts the hero's equipped weapon back, forcing past any preview owner, and then removes the
	/// list and its chrome.
	/// </summary>
	private void closeListview(MGUIInteraction uiInteraction)
	{
		if(uiInteraction.currentPhase == MGUIInteraction.interactionPhase.down)
		{

		}
		
		if(uiInteraction.currentPhase == MGUIInteraction.interactionPhase.up)
		{	
			if(_inspectedHero != null)
			{
				restoreOriginalWeapon(null, true);	
			}
			clearListView();
		}
	}
	
	private bool _heroDrag = false;
	
	/// <summary>
	/// The press and release phases start and stop the model rotation, which handleMoved applies.
	/// </summary>
	private void heroDrag(MGUIInteraction uiInteraction)
	{
		if(uiInteraction.currentPhase == MGUIInteraction.interactionPhase.down)
		{
			_heroDrag = true;
		}
		
		if(uiInteraction.currentPhase == MGUIInteraction.interactionPhase.up)
		{		
			_heroDrag = false;
		}
	}
	
	/// <summary>
	/// Removes the item list and everything buildItemList added around it, and shows the loadout
	/// panel again. Safe to call with no list open, since every part is checked for null.
	/// </summary>
	private void clearListView()
	{
		_topListItem = null;
		
		if(_itemList != null)
		{
			_itemList.clearItems();
		}
		
		if(_listOccluder != null)
		{
			_listOccluder.destruct();
			_listOccluder = null;
		}
		if(_btnClose != null)
		{
			_btnClose.destruct();
			_btnClose = null;
		}
		if(_abilitiesTab != null)
		{
			_abilitiesTab.destruct();
			_abilitiesTab = null;
		}
		if(_shopTab != null)
		{
			_shopTab.destruct();
			_shopTab = null;
		}
		if(_shopMSG != null)
		{
			_shopMSG.destruct();
			_shopMSG = null;
		}
		
		if(_loadoutFrame != null)
		{
			_loadoutFrame.gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// On release, adds a rank to the named skill, rebuilds the tree with that skill still selected
	/// and saves the team. Transitions are switched off first so the rebuilt tree does not animate
	/// again. The tracking event reports the returned value minus one.
	/// </summary>
	public void trainSkill(MGUIInteraction uiInteraction)
	{
		if(uiInteraction.currentPhase == MGUIInteraction.interactionPhase.down)
		{

		}
		
		if(uiInteraction.currentPhase == MGUIInteraction.interactionPhase.up)
		{	
			UI_Transition_Item._triggerTransitions = false;
			int iResult = _inspectedHeroData.addSkillBySkillName(uiInteraction.stringVal);
			buildSkillTree(uiInteraction.stringVal);
			GE_GameData.dataSave_heroTeam();
			
			CALVAVEX_Tracking.Event("UI", "Upgrade", uiInteraction.stringVal, iResult - 1);
			
			AchievementManager.AchievementOneOnEachSkill(_inspectedHeroData);
		}
	}

	/// <summary>
	/// Moves to the next team member and rebuilds the detail view for it.
	/// </summary>
	public void nextHero(MGUIInteraction uiInteraction)
	{
		if(uiInteraction.currentPhase == MGUIInteraction.interactionPhase.down)
		{

		}
		
		if(uiInteraction.currentPhase == MGUIInteraction.interactionPhase.up)
		{	
			_inspectedHeroData = GE_GameData.getNextTeamMember(_inspectedHeroData);
			
			buildHeroView();
		}
	}
	
	/// <summary>
	/// Moves to the previous team member and rebuilds the detail view for it.
	/// </summary>
	public void prevHero(MGUIInteraction uiInteraction)
	{
		if(uiInteraction.currentPhase == MGUIInteraction.interactionPhase.down)
		{

		}
		
		if(uiInteraction.currentPhase == MGUIInteraction.interactionPhase.up)
		{	
			_inspectedHeroData = GE_GameData.getPrevTeamMember(_inspectedHeroData);
			
			buildHeroView();
		}
	}
	
	public void viewHeroRecruits(MGUIInteraction uiInteraction)
	{
		Debug.Log("viewHeroRecruits()");
		if(uiInteraction.currentPhase == MGUIInteraction.interactionPhase.down)
		{

		}
		
		if(uiInteraction.currentPhase == MGUIInteraction.interactionPhase.up)
		{	
			buildHeroSelectorGrid(ENUM_GridType.heroRecruit);	
		}
	}
	
	
	/// <summary>
	/// Before the base handler runs, stores the view to come back to: the hero view or skill tree
	/// with the hero's class in _notificationClass. createScreenArrangement then reopens that view.
	/// Other views store an empty value, which leads to the default grid.
	/// </summary>
	public override void addMoney(MGUIInteraction uiInteraction)
	{
		switch(currentScreen)
		{
			case ENUM_CurrentScreen.inspectHero:
				setCustomInputVal("heroView");
				_notificationClass = _inspectedHeroData.heroClass;
				break;
			case ENUM_CurrentScreen.skills:
				setCustomInputVal("skills");
				_notificationClass = _inspectedHeroData.heroClass;
				break;
			default:
				setCustomInputVal(string.Empty);
				break;
		}
		base.addMoney(uiInteraction);
	}
	
	/// <summary>
	/// Static, so the hero class and highlighted weapon persist for the next instance of this
	/// screen.
	/// </summary>
	public static GE_HeroDataFile.ENUM_HeroClass _notificationClass;
	public static string _notificationWeapon;
	/// <summary>
	/// Runs addMoney first and then replaces the custom input it stored with "iapFromWeapon". The
	/// next build therefore opens the weapon shop for inClass with inWeaponName highlighted, and
	/// back leads to the hero grid.
	/// </summary>
	public void iapFromWeapon(MGUIInteraction uiInteraction, string inWeaponName, GE_HeroDataFile.ENUM_HeroClass inClass)
	{
		addMoney(uiInteraction);
		setCustomInputVal("iapFromWeapon");
		_notificationWeapon = inWeaponName;
		_notificationClass = inClass;
	}

	/// <summary>
	/// Scrolls the list only when it has items and the pointer is on the right half of the screen,
	/// where the list replaces the loadout panel. A wheel delta of 1 sets a speed of −16. It always
	/// returns false.
	/// </summary>
	public override bool handleMouseWheel(float wDelta, Vector3 mousePosition)
	{
		if(_itemList.numItems > 0)
		{
			if(mousePosition.x > Screen.width/2)
			{
				_dragSpeed = -wDelta*16;	
			}
		}
		return false;
	}
	
	/// <summary>
	/// While a list item is held, vertical movement is added to the drag buffer and becomes the
	/// scroll speed. While the hero is held, horizontal movement turns both body and weapon around
	/// the vertical axis, so a move of 10 reduces the yaw by 10 degrees.
	/// </summary>
	public override bool handleMoved( Vector3 tVec, Vector3 tPosition  ){
		
		if(_dragPending)
		{
			_dragBuffer += Mathf.Abs(tVec.y);
			if(_dragBuffer > 10)
			{
				_listWasDragged = true;
			}
			
			_dragSpeed = tVec.y;
		}
		
		if(_heroDrag == true && _inspectedHero != null)
		{
			_inspectedHero.setCurrentTurnRotation(Quaternion.Euler(new Vector3(_inspectedHero.getCurrentTurnRotation().eulerAngles.x, _inspectedHero.getCurrentTurnRotation().eulerAngles.y - tVec.x, _inspectedHero.getCurrentTurnRotation().eulerAngles.z)));
			_inspectedHero.setCurrentWeaponRotation(_inspectedHero.getCurrentTurnRotation());
		}
		return base.handleMoved( tVec, tPosition  );	
	}

	public override void Update()
	{
		base.Update();
		
		if(_itemList.numItems > 0)
		{
			// Recomputed every frame from the real combined height, because expanding an item
			// changes it. Example: min -50, height 900 gives -50 + 920 - 525 = 345, which is not
			// above 384 - (-50) = 434, so max stays as it was.
			float iPredictedHeight = _itemListScrollMinY + (_itemList.getCombinedHeight()+20f) - 525;
			
			if(iPredictedHeight > 384 - _itemListScrollMinY)
			{
				_itemListScrollMaxY = iPredictedHeight;
			}
		}
		
		// Moves the list by the current speed and clamps it to the scroll bounds, so a fast flick
		// stops at the ends.
		if(_topListItem != null)
		{
			_topListItem.anchorY += _dragSpeed;
			
			if(_topListItem.anchorY < _itemListScrollMinY)
			{
				_topListItem.anchorY = _itemListScrollMinY;
			}
			if(_topListItem.anchorY > _itemListScrollMaxY)
			{
				_topListItem.anchorY = _itemListScrollMaxY;
			}
		}	
		
		// Speed decays each frame: ×0.75 while held and ×0.9 after release, so a release at speed
		// 20 coasts at 18, 16.2 and so on.
		if(_dragPending)
		{
			_dragSpeed*=.75f;
		}
		else
		{
			_dragSpeed*=.9f;	
		}
	}

	/// <summary>
	/// Kind of list buildItemList shows. Both armour kinds only show a no-armour message.
	/// </summary>
	public enum ENUM_ItemListType
	{
		armourInventory = 0,
		armourShop = 1,
		weaponInventory = 2,
		weaponShop = 3,
		ability = 4,
		locked = 5
	}
	
	/// <summary>
	/// Value 0 (backToHeroSelector) is also the default of an unset field, and
	/// buildHeroSelectorGrid replaces it with toLevelSelect.
	/// </summary>
	public enum ENUM_BackFunction
	{
		backToHeroSelector = 0,
		backToHeroView = 1,
		toMissionView = 2,
		toLevelSelect = 3
	}
	
	/// <summary>
	/// Only inspectHero and skills change what addMoney stores. Any other value stores an empty
	/// input.
	/// </summary>
	public enum ENUM_CurrentScreen
	{
		heroSelect = 0,
		inspectHero = 1,
		skills = 2
	}
	
	/// <summary>
	/// teamSelect shows the team, and heroRecruit shows nine random candidates.
	/// </summary>
	public enum ENUM_GridType
	{
		teamSelect = 0,
		heroRecruit = 1
	}
}
