/*
 * Builds the mission briefing screen for the current level, or sends the player to hero creation
 * first. On arrange it compares the level number with the hero team and the unlocked slot count.
 * If a slot is due, it unlocks that slot, opens the new-team-member screen and stops. Otherwise it
 * lays out a squad frame with three hero cells on the left and a mission details frame on the
 * right, holding the rating, description, bulletin text, world icon and Begin button. Edit and
 * Swap buttons on a filled cell store the slot in pendingHeroSwapSlot before opening the team
 * screen, and Begin opens the loading screen for a normal game.
 */
using UnityEngine;

/// <summary>
/// UI_ screen mission view.
/// </summary>
public class UI_Screen_MissionView : UI_Screen_BaseOTTTDMenuScreen 
{
	/// <summary>
	/// Set to the most recently initialised instance in init; null until init has run.
	/// </summary>
	public static UI_Screen_MissionView instance { get { return _instance;}}
	private static UI_Screen_MissionView _instance;
	
	private UIO_VariableWidthObject _missionSquadFrame;
	
	/// <summary>
	/// Slot number, 1 to 3, whose Edit or Swap button was last released; -1 until one is. As a
	/// static field it keeps its value across the screen change to the team screen.
	/// </summary>
	public static int	pendingHeroSwapSlot=-1;
	public static int	pendingHero =-1;

	/// <summary>
	/// Runs the base initialisation first, then publishes this object as the shared instance.
	/// </summary>
	public override void init( MGCoreSystem inParentSystem)
	{
		base.init(inParentSystem);
		_instance = this;
	}  

	/// <summary>
	/// Each call does one of two things: it redirects to the new-team-member screen and returns, or
	/// it builds the whole briefing layout.
	/// </summary>
	protected override void createScreenArrangement()
	{		
		#region levelnum
		
		//may need to create / choose heroes before embarking on a mission
		if(GE_Main.instance.getLevelNum()>=0 && GE_GameData.getHeroTeam().Count<1)
		{	
			GE_GameData.setHeroSlotsUnlocked(1); // need at least one hero to start game
			UI_MenuSystem.instance.openUIScreen("newTeamMember");	
			GE_GameData.setHeroSlotsUnlocked(1);
			return;
		}
		
		//check if hero slots must be unlocked first!
		if(GE_Main.instance.getLevelNum()>=2 && GE_GameData.getHeroSlotsUnlocked()<2)
		{	GE_GameData.setHeroSlotsUnlocked(2); UI_MenuSystem.instance.openUIScreen("newTeamMember"); return;	}
		
		// Each check unlocks at most one slot and returns before any layout is built, so a player
		// several thresholds behind gets one unlock per visit. The new-hero screen reopens this
		// screen afterwards, which runs the checks again. Example: level 5 with 2 slots unlocked
		// skips the level-2 check, matches this one and sets 3 slots.
		if(GE_Main.instance.getLevelNum()>=4 && GE_GameData.getHeroSlotsUnlocked()<3)
		{	GE_GameData.setHeroSlotsUnlocked(3); UI_MenuSystem.instance.openUIScreen("newTeamMember"); return;	}
		
		if(GE_Main.instance.getLevelNum()>=6 && GE_GameData.getHeroSlotsUnlocked()<4)
		{	GE_GameData.setHeroSlotsUnlocked(4); UI_MenuSystem.instance.openUIScreen("newTeamMember"); return;	}
		
		if(GE_Main.instance.getLevelNum()>=8 && GE_GameData.getHeroSlotsUnlocked()<5)
		{	GE_GameData.setHeroSlotsUnlocked(5); UI_MenuSystem.instance.openUIScreen("newTeamMember"); return;	}
		
		if(GE_Main.instance.getLevelNum()>=10 && GE_GameData.getHeroSlotsUnlocked()<6)
		{	GE_GameData.setHeroSlotsUnlocked(6); UI_MenuSystem.instance.openUIScreen("newTeamMember"); return;	}

		if(GE_Main.instance.getLevelNum()>=12 && GE_GameData.getHeroSlotsUnlocked()<7)
		{	GE_GameData.setHeroSlotsUnlocked(7); UI_MenuSystem.instance.openUIScreen("newTeamMember"); return;	}
		
		#endregion
		
		// The title is the current level's display name in upper case. The level number indexes
		// the level list directly, so it must be in range once the checks above pass.
		createBaseElementsWithScreenTitle( GE_GameData.getGameLevels()[GE_Main.instance.getLevelNum()].levelDisplayName.ToUpper(), true, false);
		
		CheckHeroFreeRevive();
		
		_missionSquadFrame = createCustomObject<UIO_VariableWidthObject>("heroFrame");
		// The width is half the ratio-adjusted screen width less the side padding and 2.5, so this
		// frame and the details frame fit side by side.
		_missionSquadFrame.initObject( "gHeroViewFrameLeft", "gHeroViewFrameMid", string.Empty, "CURRENT SQUAD", MGDeviceData.ratioAdjustedHalfWidth()-_paddingSide-2.5f, OTTTDAssets.gcol_btnBlue, 0,0, string.Empty);
		// Puts the frame's left edge one side padding in from the left and its bottom one vertical
		// padding above the screen bottom.
		_missionSquadFrame.lx = -MGDeviceData.ratioAdjustedHalfWidth()+_missionSquadFrame.w/2+_paddingSide;
		_missionSquadFrame.ly = -SCREEN_HEIGHT_HALF+_missionSquadFrame.h/2+_paddingVertical;
		
		// Cells for slots 1 to 3 are stored at index slot-1; the transition setup at the end uses
		// all three.
		UIO_HeroGridCell[] heroCells = new UIO_HeroGridCell[3];
		for (int slot=1; slot<4; slot++)
		{
			heroCells[slot-1] = createHeroSquadCell( slot);
		}

		UIO_VariableWidthObject loadoutFrame = createCustomObject<UIO_VariableWidthObject>("loadoutFrame");
		loadoutFrame.initObject( "gHeroViewFrameLeft", "gHeroViewFrameMid", string.Empty, "MISSION DETAILS", MGDeviceData.ratioAdjustedHalfWidth()-_paddingSide-2.5f, OTTTDAssets.gcol_uiTeal, 0,0, string.Empty);
		// Mirrors the squad frame: its right edge sits one side padding in from the right, and it
		// is bottom-aligned the same way.
		loadoutFrame.lx = MGDeviceData.ratioAdjustedHalfWidth()-loadoutFrame.w2-_paddingSide;
		loadoutFrame.ly = -SCREEN_HEIGHT_HALF+loadoutFrame.h2+_paddingVertical;
		
		UIO_RatingFrame ratingFrame = createCustomObject<UIO_RatingFrame>("ratingFrame");
		// The rating frame is parented to the details frame and sits 195 units above its centre;
		// the description below is placed from the rating frame's bottom border.
		ratingFrame.InitRatingFrame(loadoutFrame.w-10, GE_GameData.getLevelRecord(GE_Main.instance.selectedLevel), OTTTDAssets.gcol_uiTeal, false, null);
		ratingFrame.transform.parent = loadoutFrame.transform;
		ratingFrame.lx = 0;
		ratingFrame.ly = 195;
		
		MGSpriteString levelDescription = createCustomObject<MGSpriteString>("skillDescription");
		levelDescription.transform.parent = loadoutFrame.transform;
		levelDescription.lineWidth = loadoutFrame.w-20;
		levelDescription.setString( GE_GameData.getGameLevels()[GE_Main.instance.getLevelNum()].levelDescription, "font_OTTTD_body", OTTTDAssets.gcol_uiTeal, true);
		levelDescription.lx = -loadoutFrame.w2+10;
		// Places the description one string height below the rating frame's bottom border.
		levelDescription.y = ratingFrame.borderBottom-levelDescription.stringHeight;
		
		MGBaseObject btnBegin = createFittedLabeledRectangularBtn("BEGIN", OTTTDAssets.gcol_btnOrange, OTTTDAssets.gcol_btnTextLabelDarkBlue, loadoutFrame, false, 10f, 1.5f, "font_OTTTD_heading");
		btnBegin.lx = 0;
		// Keeps the Begin button 5 units above the details frame's lower edge; releasing it runs
		// rollout.
		btnBegin.ly = -loadoutFrame.h2+btnBegin.h2+5;
		setObjectInteraction( btnBegin, MGUIInteraction.interactionPhase.all, rollout, OTTTDAssets.sfx.sfx_uiPositive, 1.1f);
		
		MGSpriteString propagandaText = createCustomObject<MGSpriteString>("numStars");
		propagandaText.transform.parent = loadoutFrame.transform;
		propagandaText.lineWidth = levelDescription.lineWidth;
		propagandaText.alignment = MGSpriteString.stringAlignment.left;
		propagandaText.vertAlignment = MGSpriteString.stringVerticalAlignment.top;
		propagandaText.setString( GE_GameData.GetRandomBulletinPropaganda(), "font_OTTTD_body", OTTTDAssets.gcol_uiTeal, true);
		propagandaText.lx = levelDescription.lx;
		// The bulletin text goes two of its own string heights below the description's bottom
		// border and shares the description's line width and left offset.
		propagandaText.y = levelDescription.borderBottom-propagandaText.stringHeight*2;
		
		MGBaseObject worldIcon = null;
		// The icon follows the ground texture of the level prefab's arrangement component; if
		// either the prefab or the component is missing, no icon is shown.
		Transform levelPrefab = OTTTDAssets.instance.getLevelByName(GE_GameData.getGameLevels()[GE_Main.instance.getLevelNum()].prefabName);
		if(levelPrefab != null)
		{
			GE_LevelArrangement levelArrangement = levelPrefab.GetComponent<GE_LevelArrangement>();
			if(levelArrangement != null)
			{
				// Only steamCrust and horror ground textures have an icon; with neither, no icon is
				// shown.
				if(levelArrangement.groundTexture == GE_GameMap.GROUND_TEXTURE.steamCrust)
				{
					worldIcon = createSpriteNamed("gWorldIconSC");
				}
				if(levelArrangement.groundTexture == GE_GameMap.GROUND_TEXTURE.horror)
				{
					worldIcon = createSpriteNamed("gWorldIconHL");
				}
				if(worldIcon != null)
				{
					worldIcon.transform.parent = loadoutFrame.transform;
					worldIcon.lx = 0;
					worldIcon.ly = 0;
					// The icon is placed at the frame centre at z -25, scaled 4.5 times and tinted
					// blue multiplied by the 25% transparency colour.
					worldIcon.z = -25;
					worldIcon.transform.localScale = Vector3.one*4.5f;
					MGMeshUtil.setMeshColorOnGameObject(worldIcon.gameObject, OTTTDAssets.gcol_btnBlue*OTTTDAssets.gcol_transparency25, false);
				}
			}
		}
		
		// Transition registrations are cleared, the group fade-move is set, the two frames, three
		// cells and Begin button are registered, and triggering is switched on last.
		UI_Transition_Item.Clear();
		UI_Transition_Item.SetGroupFadeMove(0.3f, 0.2f, new Vector2(0,32), 0.8f, 0.2f);
		UI_Transition_Item.TemplatePanel(new GameObject[]{_missionSquadFrame.gameObject, loadoutFrame.gameObject});
		UI_Transition_Item.TemplatePanel(new GameObject[]{heroCells[0].gameObject, heroCells[1].gameObject, heroCells[2].gameObject});
		UI_Transition_Item.TemplateButton(btnBegin.gameObject, true, 0.6f);
		UI_Transition_Item._triggerTransitions = true;
	}

	#region hero squad cell
	/// <summary>
	/// Builds one squad cell for slot 1, 2 or 3. The slot's active hero id is looked up in the
	/// team. An id that is not in the team, including the -1 left by any other slot number, gives
	/// an empty cell with a lock icon. A found hero is spawned from its class prefab as a display
	/// unit and gets Edit and Swap buttons where allowed.
	/// </summary>
	private UIO_HeroGridCell createHeroSquadCell( int inSlot)
	{
		GE_HeroDataFile hData=null;
		
		int activeHero = -1;
		if(inSlot ==1) activeHero = GE_GameData.getActiveHeroSlot1();
		if(inSlot ==2) activeHero = GE_GameData.getActiveHeroSlot2();
		if(inSlot ==3) activeHero = GE_GameData.getActiveHeroSlot3();
		
		if(GE_GameData.getHeroTeam().ContainsKey(activeHero))
		{	hData = GE_GameData.getHeroTeam()[activeHero];}
		
		GE_BaseHero hero=null;
		if(hData!=null)
		{
			Transform heroPrefab = OTTTDAssets.instance.getHeroTransformByName(hData.heroClass.ToString());
			hero = createTypedObjectFromPrefab<GE_BaseHero>(heroPrefab);
			hero.isInUI = true;
			hero.datafile = hData;
			hero.setUnitHealth(hData.getHeroHealth());
			hero.initEquipment();
			hero.initSkills();
			// The display unit is moved 1000 units below the origin and put on the UI layer
			// together with all its children.
			hero.transform.position = Vector3.up * -1000;
			
			MGTools.recursiveLayerChange(hero.transform, "UI");
		}
		
		UIO_HeroGridCell heroCell = createCustomObject<UIO_HeroGridCell>("heroGridCell");
		heroCell.transform.parent = _missionSquadFrame.transform;
		heroCell.initGridCell( hero, _missionSquadFrame.w-_paddingSide*0.75f, UIO_HeroGridCell.ENUM_GridCellType.grid3x3, reviveHero, false);
		
		heroCell.lx = 0;
		// Stacks cells downward from the frame's top edge. Slot 1 sits one vertical padding plus
		// 57 below the top, and each later slot is one cell height plus half a padding lower.
		heroCell.ly = _missionSquadFrame.h2 - heroCell.h2 - (heroCell.h + _paddingVertical*0.5f)*(inSlot-1) - _paddingVertical -57;
			
		heroCell.heroData = hData;
		
		if(hData!=null)
		{
			// Dead heroes get no Edit button.
			if(!hData.IsDead)
			{
				MGBaseObject btnEdit = createFittedLabeledRectangularBtn("EDIT", OTTTDAssets.gcol_btnOrange, OTTTDAssets.gcol_btnTextLabelDarkBlue, heroCell, true, 10f, 0.75f);
				btnEdit.lx = heroCell.w2-btnEdit.w2-5;
				btnEdit.ly = -heroCell.h2+btnEdit.h2+7;
				// The touch area covers the cell's right half: half the cell width wide, full
				// height, centred a quarter width right of the cell centre. The slot number is
				// passed along as the interaction's int value.
				Rect temRect=new Rect();
				temRect.width = heroCell.w2;
				temRect.height = heroCell.h;
				temRect.center = new Vector2(heroCell.x+ heroCell.w*0.25f ,heroCell.y);
				setObjectInteraction( btnEdit, MGUIInteraction.interactionPhase.all, editHero, temRect, OTTTDAssets.sfx.sfx_uiPositive, "", inSlot);
				UI_Transition_Item.TemplateButton(btnEdit.gameObject, true, 0.6f);
				btnEdit.GetComponent<UI_Transition_Item>().SetFadeMove(0.2f, new Vector2(64,0), 0.9f, 0.5f);
			}
			
			// Swap appears only when the team has more than three heroes, so there is someone
			// outside the three active slots to swap in.
			if(GE_GameData.getHeroTeam().Count>3)
			{
				MGBaseObject btnSwap = createFittedLabeledRectangularBtn("SWAP", OTTTDAssets.gcol_btnBlue, OTTTDAssets.gcol_btnTextLabelDarkBlue, heroCell, true, 10f, 0.75f);
				btnSwap.lx = -heroCell.w2+btnSwap.w2+5;
				btnSwap.ly = -heroCell.h2+btnSwap.h2+7;
				Rect temRect2=new Rect();
				temRect2.width = heroCell.w2;
				temRect2.height = heroCell.h;
				// Same size as the Edit area but centred a quarter width left, so it covers the
				// cell's left half.
				temRect2.center = new Vector2(heroCell.x- heroCell.w*0.25f ,heroCell.y);
				setObjectInteraction( btnSwap, MGUIInteraction.interactionPhase.all, openHeroSelector, temRect2, OTTTDAssets.sfx.sfx_uiPositive, "", inSlot);
				UI_Transition_Item.TemplateButton(btnSwap.gameObject, false, 0.6f);
				btnSwap.GetComponent<UI_Transition_Item>().SetFadeMove(0.2f, new Vector2(64,0), 0.9f, 0.5f);
			}
		}
		else
		{
			MGBaseObject emptySlotLockIcon = createSpriteNamed("gIconLevelLock");
			emptySlotLockIcon.transform.parent = heroCell.transform;
			emptySlotLockIcon.lx = 0;
			emptySlotLockIcon.ly = 0;
			// Tints every mesh under the empty cell, lock icon included, blue multiplied by the
			// one-third transparency colour.
			MGMeshUtil.setRecursiveMeshColorOnAllObjectsIn(heroCell.gameObject, OTTTDAssets.gcol_btnBlue*(OTTTDAssets.gcol_transparencyThird), false);
		}
		
		return heroCell;
	}	
	
	/// <summary>
	/// Acts only on release: it stores the slot from the interaction, then opens the team screen in
	/// editing mode.
	/// </summary>
	private void editHero(MGUIInteraction uiInteraction)
	{
		if(uiInteraction.currentPhase == MGUIInteraction.interactionPhase.down)
		{
		
		}
		
		if(uiInteraction.currentPhase == MGUIInteraction.interactionPhase.up)
		{
			pendingHeroSwapSlot = uiInteraction.intVal;
			UI_MenuSystem.instance.openUIScreen("manageTeam", "editingFromBriefingScreen");
		}
	}
	
	/// <summary>
	/// Same as editHero, except that the team screen opens in selecting mode.
	/// </summary>
	private void openHeroSelector(MGUIInteraction uiInteraction)
	{
		
		if(uiInteraction.currentPhase == MGUIInteraction.interactionPhase.down)
		{

		}
		
		if(uiInteraction.currentPhase == MGUIInteraction.interactionPhase.up)
		{
			pendingHeroSwapSlot = uiInteraction.intVal;
			UI_MenuSystem.instance.openUIScreen("manageTeam", "selectingFromBriefingScreen");
		}
	}
	
	#endregion
	

	/// <summary>
	/// Back returns to level select.
	/// </summary>
	public override void goBackHandler()
	{
		UI_MenuSystem.instance.openUIScreen("levelSelect");
	}
	
	public override void closeScreen()
	{
		base.closeScreen();
	}
	
	private void manageTeam( MGUIInteraction uiInteraction)
	{
		if(uiInteraction.currentPhase == MGUIInteraction.interactionPhase.down)
		{
		}
		if(uiInteraction.currentPhase == MGUIInteraction.interactionPhase.upOutside)
		{

		}
		if(uiInteraction.currentPhase == MGUIInteraction.interactionPhase.up)
		{
			UI_MenuSystem.instance.openUIScreen("manageTeam");
		}
	}
	
	/// <summary>
	/// Handler for the Begin button: on release it opens the loading screen with the normal-game
	/// argument.
	/// </summary>
	private void rollout( MGUIInteraction uiInteraction)
	{
		if(uiInteraction.currentPhase == MGUIInteraction.interactionPhase.down)
		{
		}
		
		if(uiInteraction.currentPhase == MGUIInteraction.interactionPhase.up)
		{
			UI_MenuSystem.instance.openUIScreen("loading", "game_normal");
		}
	}
	
	public override void Update()
	{
		base.Update();
	}
}
