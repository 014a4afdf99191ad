/*
 * Builds and runs the mission selection menu: a scrolling column with one row per game level, a
 * campaign star tally, a bulletin board, team and intro buttons, and a queue of unlock popups.
 * createScreenArrangement lays all of this out once and builds each row through
 * createLevelSelectButton, which takes the row's lock state from the record of the row before it.
 * Touch, drag and wheel handlers only set _dragSpeed and _dragBuffer. Update turns that speed into
 * a clamped anchorY on the top row and restacks every other row under it each frame. The weapon
 * and skill checks fill two queues, which Update and the popup close handlers drain one popup at a
 * time, weapons first.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UI_Screen_LevelSelect :  UI_Screen_BaseOTTTDMenuScreen 
{
	/// <summary>
	/// Vertical gap between rows. It is used in the row placement, in both scroll bounds, in the
	/// starting scroll position and in the per-frame restacking, so all of these must change
	/// together.
	/// </summary>
	float _itemVSpacing = 7f;
    /// <summary>
    /// Set by init, so the static instance accessor returns null until the screen has been
    /// initialised and afterwards returns the most recently initialised screen.
    /// </summary>
    private static UI_Screen_LevelSelect _instance = null;
	
    private UIO_VariableWidthObject _lsFrame;
    private UIO_VariableWidthObject _campaignProgressFrame;
	private UIO_VariableWidthObject _bulletinFrame;

	/// <summary>
	/// Drag state shared by the input handlers and Update. _dragPending is true while a press on a
	/// row is held. _dragBuffer sums the absolute vertical movement of that press. _dragSpeed is
	/// added to the top row's anchorY every frame and decays there.
	/// </summary>
	private bool _listWasDragged;
	private bool _dragPending;
	private float _dragBuffer;
	private float _dragSpeed;
	
	/// <summary>
	/// The first row. Its anchorY is the only scroll value that is stored; every other row's ly is
	/// derived from it in Update.
	/// </summary>
	UIO_ListItem _topListItem;
	List<UIO_ListItem>  _itemList;
	int _starsCount;
	public bool useLevelLocks = true; // a switch to turn off locks for all but the first mission purely for dev reasons :|
	
	/// <summary>
	/// Bounds that Update clamps the top row's anchorY to, each frame. When the rows fit inside the
	/// frame, createScreenArrangement makes the maximum equal to the minimum, so the list cannot
	/// scroll.
	/// </summary>
	float _itemListScrollMaxY;
	float _itemListScrollMinY;
	
	MGSpriteString _bulletinBody;
	MGSpriteString _bulletinPropaganda;
	MGBaseObject _bulletinDivider;
	
	int bulletinIncrement = 0;

	/// <summary>
	/// The unlock popup currently shown. Update opens the next queued popup only while this is
	/// null.
	/// </summary>
	MGBaseObject _unlockpopup;

	/// <summary>
	/// Names of weapons still waiting for a popup, shown front first.
	/// </summary>
	List<string> _weaponUnlockRegister;
	/// <summary>
	/// Hero of the last weapon or skill popup. A weapon popup reuses it when the weapon maps to the
	/// same hero class.
	/// </summary>
	GE_HeroDataFile _heroData;
	/// <summary>
	/// A weapon instance built from its prefab so that its name, class and costs can be read. It is
	/// destructed after each check, and after the popup built from it is acted on.
	/// </summary>
	GE_BaseWeapon _weapon;
	
	/// <summary>
	/// Hero class values, cast to int, still waiting for a skill popup.
	/// </summary>
	List<int> _skillUnlockRegister;
	
	/// <summary>
	/// Prefab name of the previously created row. createLevelSelectButton unlocks a row when this
	/// level has a record above zero. An empty value means there is no previous row.
	/// </summary>
	string prevLevelAsUnlockRequirement = string.Empty;
	
	// ######################################### MGBASE FUNCTIONS #####################################################
	
    // Use this for initialization
    public override void init(MGCoreSystem inParentSystem) 
	{ 
		// Registers this object as the shared instance only after the base initialisation has run.
		base.init(inParentSystem);
        _instance = this;
	}
	
	
    public static UI_Screen_LevelSelect instance
    {
        get
        {
            return _instance;
        }
    }
	
	/// <summary>
	/// Dropping the rows and the top row stops Update from scrolling or restacking objects that
	/// belong to the closed screen.
	/// </summary>
	public override void closeScreen()
	{
		_itemList.Clear();
		_topListItem = null;
		base.closeScreen();
	}
	
	// ######################################### OTTTD MENU SCREEN FUNCTIONS #####################################################
	
	
	protected override void createScreenArrangement()
	{
		// hack to ensure mask layers are active when you replay intro.
		UI_MenuSystem.instance.uiCam_maskLayers.gameObject.SetActive(true);
		
		// Reset so that the first row built on this pass has no previous level, even when the
		// screen is opened again.
		prevLevelAsUnlockRequirement = string.Empty;
		
		// create back + title
		createBaseElementsWithScreenTitle("SELECT MISSION");
		
		
		// team management button
		MGBaseObject tBtn = createSpriteNamed("gBtnCornerTeamSelect");
		// Pins the team button to the left edge of the ratio-adjusted width and to
		// -SCREEN_HEIGHT_HALF, inset by the side and vertical padding.
		tBtn.x = -MGDeviceData.ratioAdjustedHalfWidth() + tBtn.w2 + _paddingSide;
		tBtn.y = -SCREEN_HEIGHT_HALF + tBtn.h2 + _paddingVertical;
		
		MGSpriteString tButtonLabel= this.createCustomObject<MGSpriteString>("teamLabel");
		tButtonLabel.x = tBtn.x + tBtn.w2 + 10f;
		tButtonLabel.y = tBtn.y;
		tButtonLabel.setString("TEAM", "font_OTTTD_subHeading", Color.white, true);
		
		// One touch area covers both the button and its label, so a tap on either one opens team
		// management. Rect is a struct, so the first setObjectInteraction call gets a copy, and
		// the same variable can then be rewritten for the replay button.
		Rect tButtonInterRect = new Rect();
		tButtonInterRect.width = this.leftBorder - (tButtonLabel.borderRight * 2f); // I don't know why this needs to be doubled, it just does
		tButtonInterRect.height = tBtn.h + 20f;
		tButtonInterRect.center = new Vector2(this.leftBorder + (tButtonInterRect.width * 0.5f),tBtn.y);
		
		setObjectInteraction(tBtn, MGUIInteraction.interactionPhase.all, goTeamManagement, tButtonInterRect, OTTTDAssets.sfx.sfx_uiPositive);
		
		// level select frame
		_lsFrame = this.createCustomObject<UIO_VariableWidthObject>("lsFrame");
        _lsFrame.initObject("gLevelSelectorFrameLeft", "gLevelSelectorFrameMid", string.Empty, string.Empty, 
            MGDeviceData.ratioAdjustedHalfWidth() - _paddingSide - 2.5f, Color.white);
		
		// Right-aligns the mission list frame and sets it at the same lower padding as the corner
		// buttons.
		_lsFrame.lx = MGDeviceData.ratioAdjustedHalfWidth() - _lsFrame.w2 - _paddingSide;
		_lsFrame.ly = -SCREEN_HEIGHT_HALF + (_lsFrame.h / 2f) + _paddingVertical;
		
		// campaign progress
		
		int tLevelCount = GE_GameData.getGameLevels().Count * 3;
		int tLevelCollected = 0;
		foreach(GE_LevelInfo info in GE_GameData.getGameLevels())
		{
			// Each record is clamped to 0–3 before it is added, so odd stored values cannot push
			// the tally past the maximum. For example, records 3, -1 and 5 add up to 3 + 0 + 3 =
			// 6.
			int val = GE_GameData.getLevelRecord(info.prefabName);
			if (val < 0)
				val = 0;
			if (val > 3)
				val = 3;
			tLevelCollected += val;
		}
		
		// campaign progress
		_campaignProgressFrame = this.createCustomObject<UIO_VariableWidthObject>("lsFrame");
        _campaignProgressFrame.initObject("gCampaignProgressFrameLeft", "gCampaignProgressFrameMid", string.Empty, "CAMPAIGN PROGRESS", MGDeviceData.ratioAdjustedHalfWidth() - _paddingSide - 2.5f, OTTTDAssets.gcol_btnBlue);
        
		_campaignProgressFrame.lx = -MGDeviceData.ratioAdjustedHalfWidth() + _campaignProgressFrame.w2 + _paddingSide;
		// Lines the top edge of the campaign frame up with the top edge of the mission list frame.
		_campaignProgressFrame.ly = _lsFrame.ly + _lsFrame.h2 - _campaignProgressFrame.h2;
		
		// icon
		MGBaseObject tStarIcon = this.createSpriteNamed("gRatingStar");
		tStarIcon.transform.parent = _campaignProgressFrame.transform;
		tStarIcon.lx = -_campaignProgressFrame.w2 + tStarIcon.w2 + _paddingSide + 3f;
		tStarIcon.y = _campaignProgressFrame.y - 25f;
		
		tStarIcon.setCurrentFrame(1);
		
		// stars completed
		MGSpriteString tStarsCompleted = this.createCustomObject<MGSpriteString>("numStars");
		tStarsCompleted.transform.parent = _campaignProgressFrame.transform;
		tStarsCompleted.lx = tStarIcon.lx + tStarIcon.w2 + _paddingSide + 12f;
		tStarsCompleted.ly = tStarIcon.ly;
		
		tStarsCompleted.setString(tLevelCollected.ToString() + " / " + tLevelCount.ToString(), "font_OTTTD_heading", OTTTDAssets.gcol_btnBlue);
		
		// Registers the star icon and count for the panel-content transition coming from the lt
		// direction.
		UI_Transition_Item.TemplatePanelContent(UI_Transition_Item.eDir.lt, new GameObject[] { tStarIcon.gameObject, tStarsCompleted.gameObject });
		
		// bulletin board
		_bulletinFrame = this.createCustomObject<UIO_VariableWidthObject>("lsFrame");
        _bulletinFrame.initObject("gBulletinFrameLeft", "gBulletinFrameMid", string.Empty, "HEROCORP" + GE_GameData.TM + " BULLETIN", MGDeviceData.ratioAdjustedHalfWidth() - _paddingSide - 2.5f, OTTTDAssets.gcol_btnBlue);
        
		_bulletinFrame.lx = -MGDeviceData.ratioAdjustedHalfWidth() + _bulletinFrame.w2 + _paddingSide;
		// Places the bulletin frame directly under the campaign frame, separated by the vertical
		// padding.
		_bulletinFrame.ly = _campaignProgressFrame.ly - _campaignProgressFrame.h2 - _bulletinFrame.h2 - _paddingVertical;
		
		// add bulletin board body text
		_bulletinBody = this.createCustomObject<MGSpriteString>("bulletinBody");
		_bulletinBody.transform.parent = _bulletinFrame.transform;
		_bulletinBody.lx = -_bulletinFrame.w2 + _paddingSide;
		// Body text starts 80 units below the frame's top edge and wraps to the frame width minus
		// the side padding on both sides.
		_bulletinBody.ly = _bulletinFrame.h2 - 80f;
		_bulletinBody.lineWidth = _bulletinFrame.w - (_paddingSide * 2f);
		_bulletinBody.setString(GE_GameData.getBulletinCopy(), "font_OTTTD_body", OTTTDAssets.gcol_btnBlue); 
		
		// add bulletin board propaganda text
		_bulletinPropaganda = this.createCustomObject<MGSpriteString>("bulletinPropaganda");
		_bulletinPropaganda.transform.parent = _bulletinFrame.transform;
		// lineWidth and the bottom alignment are set before setString, so the text is laid out
		// with them. The y value is set afterwards, so the text's bottom sits 20 units above the
		// frame's lower border.
		_bulletinPropaganda.lineWidth = _bulletinFrame.w - (_paddingSide * 2f);
		_bulletinPropaganda.vertAlignment = MGSpriteString.stringVerticalAlignment.bottom;
		_bulletinPropaganda.setString(GE_GameData.GetRandomBulletinExtra(), "font_OTTTD_body", OTTTDAssets.gcol_btnBlue);
		_bulletinPropaganda.lx = -_bulletinFrame.w2 + _paddingSide;
		float tBulBot = _bulletinFrame.borderBottom + 20f;
		_bulletinPropaganda.y = tBulBot;
		
		// add bulletin divider
		_bulletinDivider = createSpriteNamed("gDividerCrossLineThick");
		_bulletinDivider.transform.parent = _bulletinFrame.transform;
		_bulletinDivider.lx = 0;
		// Stretches the divider horizontally so its width matches the bulletin frame.
		_bulletinDivider.transform.localScale= new Vector3(_bulletinFrame.w / _bulletinDivider.w, 1f, 1f);
		// Placed 10 units above the top of the laid-out propaganda text, so this has to follow
		// setString. The RandomBulletin methods repeat it after they change the text.
		_bulletinDivider.y = _bulletinPropaganda.borderTop + 10f;
		
		MGMeshUtil.setMeshColorOnGameObject(_bulletinDivider.gameObject, OTTTDAssets.gcol_btnBlue, false);
		
		// replay button
		
		MGBaseObject tBtn2 = createSpriteNamed("gBtnReplay");
		// The replay button lines up with the right border of the campaign frame and sits at the
		// same y as the team button. Its label is right-aligned just to its left.
		tBtn2.x = _campaignProgressFrame.borderRight - tBtn2.w2;
		tBtn2.y = tBtn.y;
		
		MGSpriteString tButtonLabel2= this.createCustomObject<MGSpriteString>("introLabel");
		tButtonLabel2.x = tBtn2.x - tBtn2.w2 - 10f;
		tButtonLabel2.y = tBtn2.y;
		tButtonLabel2.alignment = MGSpriteString.stringAlignment.right;
		tButtonLabel2.setString("INTRO", "font_OTTTD_subHeading", Color.white, true);
		
		
		// The touch area runs from the label's left side to the button's right border, mirroring
		// the team button's area.
		tButtonInterRect.width = tBtn2.borderRight - (tButtonLabel2.borderLeft * 2f); // I don't know why this needs to be doubled, it just does
		tButtonInterRect.height = tBtn2.h + 20f;
		tButtonInterRect.center = new Vector2(tBtn2.borderRight - (tButtonInterRect.width * 0.5f), tBtn2.y);
		
		setObjectInteraction(tBtn2, MGUIInteraction.interactionPhase.all, replayIntro, tButtonInterRect, OTTTDAssets.sfx.sfx_uiPositive);
		
		UI_Transition_Item.TemplatePanelContent(UI_Transition_Item.eDir.lt, new GameObject[] { _bulletinBody.gameObject });
		UI_Transition_Item.TemplatePanelContent(UI_Transition_Item.eDir.lt, new GameObject[] { _bulletinPropaganda.gameObject });
		
		// _starsCount is reset before the rows are built, because each createLevelSelectButton
		// call adds that level's raw record to it.
		_itemList = new List<UIO_ListItem>();
		_starsCount = 0;
		for (int i = 0; i < GE_GameData.getGameLevels().Count; i++)
		{
			// The first level is always unlocked. Later rows depend on the record of the row
			// before them.
			createLevelSelectButton(i, GE_GameData.getGameLevels()[i], i == 0);
		}
		
		// Needs at least one level; with an empty level list, indexing here throws.
		_topListItem = _itemList[0];
		_topListItem.anchorY = _topListItem.ly;
		
		// The lowest anchorY puts the top row's centre half a row below the frame's top edge.
		_itemListScrollMinY = (_lsFrame.h2 - (_topListItem.listItemH * 0.5f));
		// Worked example with row height 60, 10 rows, spacing 7 and frame height 400: 60 × 10.5 +
		// 7 × 7.5 − 400 = 282.5, while the minimum is 200 − 30 = 170. With few rows the result
		// drops below the minimum and is raised to it.
		_itemListScrollMaxY = ((_topListItem.listItemH * (_itemList.Count + 0.5f)) + ((_itemVSpacing) * (_itemList.Count - 2.5f))) - _lsFrame.h;
		if (_itemListScrollMaxY < _itemListScrollMinY)
			_itemListScrollMaxY = _itemListScrollMinY;
		
		// A negative value means no level is completed. Any value ≥ 0 is treated as the index of
		// the last completed level.
		int tLastLevel = GE_GameData.GetLastLevelCompleted();
		if (tLastLevel < 0)
		{
			// user hasn't completed level so show start of level list.
			_topListItem.anchorY = _itemListScrollMinY;
		}
		else
		{
			// get a reference to the last level played and select the following level, then force us towards that item (since it will start halfway off screen)
			_topListItem.anchorY = _topListItem.listItemH * (tLastLevel + 5) + (_itemVSpacing * (tLastLevel + 5)) - _lsFrame.h; // find the last level player, need make 5 level buttons above that...
			if (_topListItem.anchorY > _itemListScrollMaxY)
				_topListItem.anchorY = _itemListScrollMaxY - 100;
			
			// An initial drift. Update adds the speed first and then multiplies it by 0.9, so 10 +
			// 9 + 8.1 + … moves the list about 100 units in all, clamped at the maximum.
			_dragSpeed = 10;
		}
		
		// Passes the unclamped star sum collected while the rows were built.
		AchievementManager.AchievementCheckStarRatings(_starsCount);
		
		// create scroll area mask
		MGBaseObject _scrollMaskTop = createSpriteNamed("gWhiteSquare");
		_scrollMaskTop.transform.parent = _lsFrame.transform;
		_scrollMaskTop.transform.localPosition = new Vector3(0f,0f,0f);
		_scrollMaskTop.z = -100f;
		_scrollMaskTop.transform.localScale = new Vector3(_lsFrame.w / 5f, 20f, 1f);
		_scrollMaskTop.ly = _lsFrame.h2 + _scrollMaskTop.h2 - 5;
		MeshRenderer renderer = _scrollMaskTop.GetComponent<MeshRenderer>();
		if (renderer != null)
		{
			renderer.material = OTTTDAssets.instance.mat_maskOccluder;
		}
		_scrollMaskTop.gameObject.layer = LayerMask.NameToLayer("UIMask");
		
		
		MGBaseObject _scrollMaskBottom = createSpriteNamed("gWhiteSquare");
		_scrollMaskBottom.transform.parent = _lsFrame.transform;
		_scrollMaskBottom.transform.localPosition = new Vector3(0f,0f,0f);
		_scrollMaskBottom.z = -100f;
		_scrollMaskBottom.transform.localScale = new Vector3(_lsFrame.w / 5f, 20f, 1f);
		_scrollMaskBottom.ly = -_lsFrame.h2 - _scrollMaskBottom.h2 + 5;
		renderer = _scrollMaskBottom.GetComponent<MeshRenderer>();
		if (renderer != null)
		{
			renderer.material = OTTTDAssets.instance.mat_maskOccluder;
		}
		_scrollMaskBottom.gameObject.layer = LayerMask.NameToLayer("UIMask");
		
		UI_Transition_Item.TemplatePanel(new GameObject[] { _campaignProgressFrame.gameObject, _bulletinFrame.gameObject});
		
		// An interstitial ad is requested only when the stored premiumUnlock float is 0, which is
		// also its default when nothing is stored.
		if (MGLocalStorage.getGlobalFloat("premiumUnlock", 0f) == 0f)
		{
			// show ad
			CALVAVEX_Ads.ShowInterstitial("main_menu", GE_Main.adsShowInterstitialEverySec);
		}
		
		// Order matters. The weapon check may open a popup, and the skill check opens one only
		// when no popup is showing. Otherwise its queue waits for Update.
		CheckWeaponUnlocks();
		CheckSkillUnlocks();
	}
	
	/// <summary>
	/// Reactivates the first UIO_LevelSelectBtn and the first MGSpriteString found under each row,
	/// including inactive ones. Rows built as locked get no UIO_LevelSelectBtn, so the first loop
	/// only touches rows that were built unlocked.
	/// </summary>
	public void unlockLevels()
	{
		if (_itemList != null)
		{
			foreach (MGBaseObject aButton in _itemList)
			{
				UIO_LevelSelectBtn[] aLevelBtns = aButton.GetComponentsInChildren<UIO_LevelSelectBtn>(true);
				if (aLevelBtns.Length > 0)
				{
					aLevelBtns[0].gameObject.SetActive(true);
				}
			}
			
			foreach (MGBaseObject aButton in _itemList)
			{
				MGSpriteString[] aLabels = aButton.GetComponentsInChildren<MGSpriteString>(true);
				if (aLabels.Length > 0)
				{
					aLabels[0].gameObject.SetActive(true);
				}
			}
		}
	}
	
	/// <summary>
	/// Builds one row, decides its lock, colour and action text, and appends it to _itemList. It
	/// reads and then overwrites prevLevelAsUnlockRequirement, so calls must come in level order.
	/// </summary>
	UIO_ListItem createLevelSelectButton(int levelNum, GE_LevelInfo levelInfo, bool alwaysUnlock = false)
	{
		// make sure items are put into the right layer.
		float tStack = _zStack;
		
		// unlock override
		if (MGLocalStorage.getInt("unlockOverride", 0) > 0)
			alwaysUnlock = true;
		
		UIO_ListItem _item = this.createCustomObject<UIO_ListItem>("listItem_" + levelInfo.prefabName);
		_item.transform.parent = _lsFrame.transform;
		_item.lx = 0;
		// Starting y for the row, which Update replaces once the screen is open. For example, with
		// frame half-height 200, row height 60, spacing 7 and levelNum 2: 200 − 30 − 7 − 67 × 2 =
		// 29.
		_item.ly = _lsFrame.h2 - _item.h2 - _itemVSpacing - ((_item.h + _itemVSpacing) * levelNum);
		_item.lz = -10f;
		
		
		// what color?  bluish for not unlocked, orangeish for not completed, gold for complete but with no 3 star, gold hilight for 3 star reated?
		Color tBtnColor = OTTTDAssets.gcol_btnOrange;
		
		int tLevelComplete = GE_GameData.getLevelRecord(levelInfo.prefabName);
		// The raw record is added here without clamping, unlike the campaign tally.
		_starsCount += tLevelComplete;

		if (tLevelComplete >= 3)
		{
			// achivement check for first 3 star level :)
			AchievementManager.AchievementFirst3StarRating();
		}

		// A row is locked unless one of these holds: it is forced open, level locks are off, the
		// previous level has a record above zero, or this level already has a record above zero.
		bool tLevelLocked = true;
		if (alwaysUnlock || !useLevelLocks)
			tLevelLocked = false;
        if(prevLevelAsUnlockRequirement!=string.Empty)
        {
			if (GE_GameData.getLevelRecord(prevLevelAsUnlockRequirement) > 0)
				tLevelLocked = false;
			if (tLevelComplete > 0)
				tLevelLocked = false;
				
        }
			
		string tActionText = "PLAY";
		
        MGBaseObject lockIcon = null;
		// Locked rows are blue, have no action text and show a lock icon. Completed rows are blue
		// and say REPLAY. All other rows stay orange and say PLAY.
		if (tLevelLocked)
		{
			tBtnColor = OTTTDAssets.gcol_btnBlue;
			tActionText = string.Empty;
			
			lockIcon = createSpriteNamed("gIconLevelLock");
			lockIcon.transform.parent = _item.transform;
			lockIcon.lx = 0;
			lockIcon.ly = -10f;
			lockIcon.lz = -1;
		}
		else if (tLevelComplete != 0)
		{
			tBtnColor = OTTTDAssets.gcol_btnBlue;
			tActionText = "REPLAY";
		}
		
		
		// add frame with title
		UIO_VariableWidthObject tFrame = this.createCustomObject<UIO_VariableWidthObject>("levelSelectFrame");
		tFrame.transform.parent = _item.transform;
		
		// For example, levelNum 4 gives "5 - LOCKED" when locked, or "5 -" followed by the
		// upper-cased display name when open.
		string _title = (levelNum + 1) + " -" + ((tLevelLocked) ? (" LOCKED") : (levelInfo.levelDisplayName.ToUpper()));
		
        tFrame.initObject("gLevelSelectRowLeft", "gLevelSelectRowMid", string.Empty, _title, _lsFrame.w - 10f, tBtnColor, 0.0f, 15);
        
		
		UI_Transition_Item.TemplatePanelContent(UI_Transition_Item.eDir.lt, new GameObject[] { tFrame.objTitle.gameObject });
		
		
		tFrame.lx = 0;
		tFrame.ly = 0f;
		
		_item.headerObj = tFrame;
		_item.setColor(tBtnColor);
		
		// Only open rows get a preview, stars and a play button. Locked rows are only scrollable.
		if (tLevelLocked == false)
		{
			// this part should only do stuff for unlocked levels.
			
			MGBaseObject aPreviewImage = null;
			
			// Only the steamCrust and horror ground textures have an icon. Any other texture, or a
			// missing level prefab or arrangement, leaves the row without a preview and without
			// stars.
			Transform trans = OTTTDAssets.instance.getLevelByName(levelInfo.prefabName);
			
			if (trans != null)
			{
				GE_LevelArrangement aLevelArrangement = trans.GetComponent<GE_LevelArrangement>();
				if (aLevelArrangement != null)
				{
					if (aLevelArrangement.groundTexture == GE_GameMap.GROUND_TEXTURE.steamCrust)
					{
						aPreviewImage = createSpriteNamed("gWorldIconSC");
						MGMeshUtil.setMeshColorOnGameObject(aPreviewImage.gameObject, tBtnColor, false);
					}
					if (aLevelArrangement.groundTexture == GE_GameMap.GROUND_TEXTURE.horror)
					{
						aPreviewImage = createSpriteNamed("gWorldIconHL");
						MGMeshUtil.setMeshColorOnGameObject(aPreviewImage.gameObject, tBtnColor, false);
					}
				}
			}
			
			if (aPreviewImage != null)
			{
				float tGap = _paddingSide * 0.75f;
				tGap *= MGDeviceData.ratioMultiplier();
				aPreviewImage.transform.parent = tFrame.transform;
				aPreviewImage.transform.localScale = Vector3.one *.5f;
				aPreviewImage.lx = -tFrame.w2 + (aPreviewImage.w2 + tGap);
				aPreviewImage.ly = -15.5f; // sit at bottom of frame
				
				MGBaseObject aStar1 = createSpriteNamed("gRatingStar");
				aStar1.transform.parent = _item.transform;
				aStar1.lx = aPreviewImage.lx + aPreviewImage.w2 + (aStar1.w2 + tGap); // to right of preview
				aStar1.ly = -10f; // sit at bottom of frame
				// Star n switches to frame 1 when the record is at least n. For example, a record
				// of 2 lights the first two stars.
				if (tLevelComplete > 0)
					aStar1.setCurrentFrame(1);
					
				MGBaseObject aStar2 = createSpriteNamed("gRatingStar");
				aStar2.transform.parent = _item.transform;
				aStar2.lx = aStar1.lx + aStar1.w2 + (aStar2.w2 + tGap); // to right of preview
				aStar2.ly = -10f; // sit at bottom of frame
				if (tLevelComplete > 1)
					aStar2.setCurrentFrame(1);
					
				MGBaseObject aStar3 = createSpriteNamed("gRatingStar");
				aStar3.transform.parent = _item.transform;
				aStar3.lx = aStar2.lx + aStar2.w2 + (aStar3.w2 + tGap); // to right of preview
				aStar3.ly = -10f; // sit at bottom of frame
				if (tLevelComplete > 2)
					aStar3.setCurrentFrame(1);
			}
			
			// The button is placed against the row's right border, 10 units in.
			UIO_LevelSelectBtn _btn = this.createTypedLabeledRectangularBtn<UIO_LevelSelectBtn>(tActionText, tBtnColor, OTTTDAssets.gcol_btnTextLabelDarkBlue);
			_btn.transform.parent = _item.transform;
			_btn.x = _item.borderRight - _btn.w2 - 10f;
			// Without a preview image (a ground texture with no icon) the button takes the spot
			// the image would have.
			_btn.y = aPreviewImage != null ? aPreviewImage.y : tFrame.y - 15.5f; // sit at bottom of frame
			_btn.lz = -1f;
			
			_btn.levelInfo = levelInfo;
			// Stores the row's index, taken from the rows already added. selectLevel passes it on
			// to setLevelNum.
			_btn.levelInfo.levelNum = _itemList.Count;
			
			// make item scroll and a body of the button work like buttons
			setObjectInteraction(_item, MGUIInteraction.interactionPhase.all, listItemInteraction);
			
			// A touch area the size of the row, centred on the row's world position at the moment
			// it is created.
			Rect _interactionRect = new Rect();
			_interactionRect.width = _item.w;
			_interactionRect.height = _item.h;
			_interactionRect.center = _item.transform.position;
			
			// The prefab name passed here comes back as stringVal in selectLevel.
			setObjectInteraction(_btn, MGUIInteraction.interactionPhase.all, selectLevel, _interactionRect, OTTTDAssets.sfx.sfx_uiPositive, levelInfo.prefabName);
			
			if (tLevelLocked == true)
				_btn.gameObject.SetActive(false);
			
			// The second argument is true only for orange rows, which are open and not yet
			// completed.
			UI_Transition_Item.TemplateButton(_btn.gameObject, tBtnColor == OTTTDAssets.gcol_btnOrange, 0.6f);
		}
		else
		{
			// make sure item can be scrolled
			setObjectInteraction(_item, MGUIInteraction.interactionPhase.all, listItemInteraction);
		}
		
		// Moves the whole row into the UIMask layer so the frame's mask quads can hide it outside
		// the frame.
		MGTools.recursiveLayerChange(_item.transform, "UIMask");
		
		_itemList.Add(_item);
		
		// Puts _zStack back to its value on entry, so whatever the row's creation calls did to it
		// does not carry over to later objects.
		_zStack = tStack;
		// The next row checks this level's record to decide whether it unlocks.
		prevLevelAsUnlockRequirement = levelInfo.prefabName;
		
		if (tLevelLocked == true)
		{
			// dim everything!
			MGMeshUtil.setRecursiveMeshColorOnAllObjectsIn(_item.gameObject, OTTTDAssets.gcol_btnBlue * OTTTDAssets.gcol_transparencyThird, false);
		}
		
		return _item;
	}
	
	
	public override void goBackHandler()
	{
		// Back goes to the save slot screen.
		UI_MenuSystem.instance.openUIScreen("saveSlot");
	}
	
	
	/// <summary>
	/// Shared press handler for rows and play buttons. A press clears the drag totals and stops any
	/// momentum. A release inside or outside the row ends the pending drag.
	/// </summary>
	void listItemInteraction(MGUIInteraction uiInteraction)
	{
		if (uiInteraction.currentPhase == MGUIInteraction.interactionPhase.down)
		{
			_dragPending = true;
			_dragBuffer = 0f;
			_dragSpeed = 0f;
		}
		if (uiInteraction.currentPhase == MGUIInteraction.interactionPhase.up)
		{
			_dragPending = false;
			if (_listWasDragged == false)
			{
			}
		}
		if (uiInteraction.currentPhase == MGUIInteraction.interactionPhase.upOutside)
		{
			_dragPending = false;
		}
		
		_listWasDragged = false;
	}
	
	
	public override bool handleMouseWheel(float wDelta , Vector3 mousePosition)
	{
		if (_itemList.Count > 0)
		{
			// Only wheel input over the right half of the screen, where the mission list is,
			// scrolls it. For example, a wheel delta of 1 sets a speed of −32, which decays to
			// roughly −320 units in total.
			if (mousePosition.x > Screen.width / 2)
			{
				_dragSpeed = -wDelta * 32f;
			}
		}
		
		return false;
	}
	
	public override bool handleMoved (Vector3 tVec , Vector3 tPosition)
	{
		if (_dragPending == true)
		{
			// While a press is held, the list follows the pointer's vertical delta for this frame.
			// The summed absolute movement decides, in selectLevel, whether a release still counts
			// as a tap.
			_dragBuffer += Mathf.Abs(tVec.y);
			if (_dragBuffer > 10f)
				_listWasDragged = true;
			
			_dragSpeed = tVec.y;
		}
		return base.handleMoved(tVec, tPosition);
	}

	void goTeamManagement(MGUIInteraction uiInteraction)
	{
		if (uiInteraction.currentPhase == MGUIInteraction.interactionPhase.down)
		{
		}
		if (uiInteraction.currentPhase == MGUIInteraction.interactionPhase.up)
		{
			// Acts only on release, so pressing and then dragging off the button does nothing.
			UI_MenuSystem.instance.openUIScreen("manageTeam");
		}
	}
	
	void replayIntro(MGUIInteraction uiInteraction)
	{
		if (uiInteraction.currentPhase == MGUIInteraction.interactionPhase.down)
		{
		}
		if (uiInteraction.currentPhase == MGUIInteraction.interactionPhase.up)
		{
			// The flag is set before the intro screen opens, so that screen knows it was reached
			// from here.
			UI_Screen_StoryIntro.isReplay = true;
			UI_MenuSystem.instance.openUIScreen("storyIntro");
		}
	}
	
	void selectLevel(MGUIInteraction uiInteraction)
	{
		// Runs first so the play button also starts and ends list drags like the row behind it.
		listItemInteraction(uiInteraction); // proxy handling for dragging the list
		
		// A release counts as a tap only if the press moved less than 20 units in total. For
		// example, a release after 25 units of movement selects nothing.
		if (uiInteraction.currentPhase == MGUIInteraction.interactionPhase.up && _dragBuffer < 20f)
		{
			GE_Main.instance.selectedLevel = uiInteraction.stringVal;
			
			UIO_LevelSelectBtn _selectedBtn = uiInteraction.parentObj as UIO_LevelSelectBtn; 
			if (_selectedBtn != null)
			{
				// Uses the levelInfo stored on the button, including the row index set when the
				// row was built.
				GE_Main.instance.setCurrentMap(_selectedBtn.levelInfo.prefabName);
				GE_Main.instance.setLevelNum(_selectedBtn.levelInfo.levelNum);
				UI_MenuSystem.instance.openUIScreen("missionView");
			}
			else
				Debug.LogError("couldn't cast obj as UIO_LevelSelectBtn");
		}
	}
	

	// ################################################################## MGBASE UPDATE CYCLE #################
	
	public override void Update()
	{
		base.Update();
		
		if (_topListItem != null)
		{
			// Moves and clamps the scroll every frame, even while the screen is not open.
			_topListItem.anchorY += _dragSpeed;
			if (_topListItem.anchorY < _itemListScrollMinY)
				_topListItem.anchorY = _itemListScrollMinY;
			if (_topListItem.anchorY > _itemListScrollMaxY)
				_topListItem.anchorY = _itemListScrollMaxY;
		}
		
		// Momentum decays faster while a press is held (0.75) than after release (0.9), so the
		// list coasts after a flick.
		if (_dragPending == true)
		{
			_dragSpeed *= 0.75f;
		}
		else
		{
			_dragSpeed *= 0.9f;	
		}
		
		if (_screenOpen)
		{
			if (_itemList != null)
			{
				if (_topListItem != null)
				{
					// Only the top row keeps a scroll value. Each later row is placed one row
					// height plus spacing below the one before it, so the rows never drift apart.
					_topListItem.ly = _topListItem.anchorY;
					
					for (int i = 0; i < _itemList.Count; i++)
					{
						if (i > 0)
						{
							_itemList[i].ly = _itemList[i-1].ly - _itemList[i-1].h - _itemVSpacing;
						}
					}
				}
			}
		}

		// Weapon popups are drained before skill popups, one at a time, only while no popup is
		// showing.
		if (_weaponUnlockRegister != null && _weaponUnlockRegister.Count > 0)
		{
			if (_unlockpopup == null)
			{
				CreateWeaponUnlockPopup(_weaponUnlockRegister[0]);
				_weaponUnlockRegister.RemoveAt(0);
			}
		}
		else if (_skillUnlockRegister != null && _skillUnlockRegister.Count > 0)
		{
			if (_unlockpopup == null)
			{
				CreateSkillUnlockPopup(_skillUnlockRegister[0]);
				_skillUnlockRegister.RemoveAt(0);
			}
		}
	}


	void CheckWeaponUnlocks()
	{
		if (_weaponUnlockRegister == null)
			_weaponUnlockRegister = new List<string>();
		
		_weaponUnlockRegister.Clear();
		
		List<string> weaponNameList = null;

		// Checks the hero class values 0 to 5, skipping any class that has no hero.
		for (int i = 0; i < 6; i++)
		{
			if (GE_GameData.getHerobyClass((GE_HeroDataFile.ENUM_HeroClass)i) == null)
				continue;
			
			weaponNameList = GE_GameData.GetWeaponList((GE_HeroDataFile.ENUM_HeroClass)i);
			// Starts at index 1, so the first weapon in each class list is never queued.
			for (int j = 1; j < weaponNameList.Count; j++)
			{
				if (weaponNameList[j] == null)
					continue;
				
				//construct weapon to check unlock props
				_weapon = createTypedObjectFromPrefab<GE_BaseWeapon>(OTTTDAssets.instance.getHeroWeaponByName(weaponNameList[j]));
				
				if (GE_GameData.getWeaponNotified(_weapon.weaponName))
				{
					_weapon.destruct();
					continue;
				}
				
				// A weapon is queued only when it has not been notified yet and both its coin cost
				// and its gem cost are within the player's current totals.
				if (_weapon.calculateCoinCost() > GE_GameData.getNumHeroCoins() || _weapon.calculateGemCost() > GE_GameData.getNumGems())
				{
					_weapon.destruct();
					continue;
				}
				
				//save to list
				_weaponUnlockRegister.Add(weaponNameList[j]);
				_weapon.destruct();
			}
		}

		if (_weaponUnlockRegister != null && _weaponUnlockRegister.Count > 0)
		{
			CreateWeaponUnlockPopup(_weaponUnlockRegister[0]);
			_weaponUnlockRegister.RemoveAt(0);
		}
	}
	
	void CheckSkillUnlocks()
	{
		if (_skillUnlockRegister == null)
			_skillUnlockRegister = new List<int>();
		
		_skillUnlockRegister.Clear();
		
		// Only hero classes 0 to 2 are checked, and a class is skipped once its skill popup has
		// been shown.
		for (int i = 0; i < 3; i++) //let only the first three classes popup, engi msg is enough
		{
			//first check if a popup has been shown
			if (GE_GameData.getSkillNotified(i))
				continue;
			
			GE_HeroDataFile heroData = GE_GameData.getHerobyClass((GE_HeroDataFile.ENUM_HeroClass)i);
			if (heroData == null)
				continue;
			
			//notify when the player has unspent skillpoints
			if (heroData.getNumUnspentSkillPoints() > 0)
			{
				_skillUnlockRegister.Add((int)heroData.heroClass);
			}
		}

		// A weapon popup already open keeps its place; Update shows the skill popup after it.
		if (_unlockpopup == null && _skillUnlockRegister != null && _skillUnlockRegister.Count > 0)
		{
			CreateSkillUnlockPopup(_skillUnlockRegister[0]);
			_skillUnlockRegister.RemoveAt(0);
		}
	}
	
	/// <summary>
	/// Maps the weapon class to its hero class. An unmapped class destructs the weapon and returns
	/// false, so the caller can drop that entry. On success the weapon is kept alive for the popup.
	/// </summary>
	bool CreateWeaponUnlockPopup(string s)
	{
		GE_HeroDataFile.ENUM_HeroClass heroClass = GE_HeroDataFile.ENUM_HeroClass.UNUSED;
		_weapon = createTypedObjectFromPrefab<GE_BaseWeapon>(OTTTDAssets.instance.getHeroWeaponByName(s));
		switch ( _weapon.weaponClass)
		{
			case ENUM_weaponClass.machineGun:
				heroClass = GE_HeroDataFile.ENUM_HeroClass.engineer;
				break;
			case ENUM_weaponClass.heavy:
				heroClass = GE_HeroDataFile.ENUM_HeroClass.assault;
				break;
			case ENUM_weaponClass.sniper:
				heroClass = GE_HeroDataFile.ENUM_HeroClass.recon;
				break;
			case ENUM_weaponClass.rocketLauncher:
				heroClass = GE_HeroDataFile.ENUM_HeroClass.rocketeer;
				break;
			case ENUM_weaponClass.mortar:
				heroClass = GE_HeroDataFile.ENUM_HeroClass.bombardier;
				break;
			case ENUM_weaponClass.pistol:
				heroClass = GE_HeroDataFile.ENUM_HeroClass.saboteur;
				break;
			default:
				_weapon.destruct();
				return false;
		}
		if (_heroData == null || _heroData.heroClass != heroClass)
			_heroData = GE_GameData.getHerobyClass(heroClass);
		
		// Marked as notified before the popup appears, so later checks skip this weapon even if
		// the popup is left by navigating away.
		GE_GameData.setWeaponNotified(_weapon.weaponName, true);
		
		_unlockpopup = createWeaponUnlockPopup(_heroData, _weapon, true, GoToWeaponUnlock, CloseWeaponUnlockPopup);

		return true;
	}

	/// <summary>
	/// Always returns true. It reloads the hero for the given class and marks that class's skill
	/// popup as shown before building it.
	/// </summary>
	bool CreateSkillUnlockPopup(int inHeroClass)
	{
		_heroData = GE_GameData.getHerobyClass((GE_HeroDataFile.ENUM_HeroClass)inHeroClass);
		GE_GameData.setSkillNotified(inHeroClass, true);
		_unlockpopup = createSkillUnlockPopup(_heroData, true, GoToSkillUnlock, CloseSkillUnlockPopup);
		
		return true;
	}

	void GoToWeaponUnlock(MGUIInteraction uiInteraction)
	{
		if (uiInteraction.currentPhase == MGUIInteraction.interactionPhase.up) 
		{
			if (_weapon != null)
				_weapon.destruct();
			
			// Hands the weapon name and hero class from the popup to the team screen through its
			// static fields before opening it with the weaponNotification option.
			UI_Screen_ManageTeam._notificationWeapon = uiInteraction.stringVal;
			UI_Screen_ManageTeam._notificationClass = (GE_HeroDataFile.ENUM_HeroClass)(uiInteraction.intVal);
			UI_MenuSystem.instance.openUIScreen("manageTeam", "weaponNotification");
		}
	}
	
	void CloseWeaponUnlockPopup(MGUIInteraction uiInteraction)
	{
		if (uiInteraction.currentPhase == MGUIInteraction.interactionPhase.up) 
		{
			if (_weapon != null)
				_weapon.destruct();

			// Either replaces this popup with the next queued weapon or closes it once the queue
			// is empty. An entry that cannot be shown is removed, and the method calls itself
			// again to try the next one.
			if (_weaponUnlockRegister != null && _weaponUnlockRegister.Count > 0)
			{						
				if (!CreateWeaponUnlockPopup(_weaponUnlockRegister[0]))
				{	//in some cases e.g. weapon not notification-worthy
					_weaponUnlockRegister.RemoveAt(0);
					CloseWeaponUnlockPopup(uiInteraction);
					return;
				}
				
				_weaponUnlockRegister.RemoveAt(0);
			}
			else
				closeUnlockPopup(uiInteraction);
		}
	}
	
	void GoToSkillUnlock(MGUIInteraction uiInteraction)
	{
		if (uiInteraction.currentPhase == MGUIInteraction.interactionPhase.up) 
		{
			// Hands the hero class from the popup to the team screen before opening it with the
			// skillNotification option.
			UI_Screen_ManageTeam._notificationClass = (GE_HeroDataFile.ENUM_HeroClass)(uiInteraction.intVal);
			UI_MenuSystem.instance.openUIScreen("manageTeam", "skillNotification");
		}
	}
	
	void CloseSkillUnlockPopup(MGUIInteraction uiInteraction)
	{
		if (uiInteraction.currentPhase == MGUIInteraction.interactionPhase.up) 
		{
			// Same draining as for weapons: show the next queued skill popup, or close when none
			// remain.
			if (_skillUnlockRegister != null && _skillUnlockRegister.Count > 0)
			{				
				if (!CreateSkillUnlockPopup(_skillUnlockRegister[0]))
				{
					//in case of problems with createSkillUnlockPopup, this will do a recursive-call
					_skillUnlockRegister.RemoveAt(0);
					CloseSkillUnlockPopup(uiInteraction);
					return;
				}
				
				_skillUnlockRegister.RemoveAt(0); //skill-popup is active and not needed anymore
			}
			else
				closeUnlockPopup(uiInteraction);
		}
	}

	public void RandomBulletinMessage()
	{
		Debug.Log("Bulletin body changed");
		// Each call moves one step further in the sequence passed to getDebugBulletinCopy.
		bulletinIncrement++;
		_bulletinBody.setString(GE_GameData.getDebugBulletinCopy(bulletinIncrement), "font_OTTTD_body", OTTTDAssets.gcol_btnBlue);
	}
	
	public void RandomBulletinNews()
	{
		Debug.Log("Bulletin extra changed (random News)");
		// New seeds are generated before a new extra is picked. The divider is then placed again
		// because the new text may be a different height.
		GE_GameData.GenerateNewBulletinSeeds();
		_bulletinPropaganda.setString(GE_GameData.GetRandomBulletinExtra(), "font_OTTTD_body", OTTTDAssets.gcol_btnBlue);
		_bulletinDivider.y = _bulletinPropaganda.borderTop + 10f;
	}

	public void RandomBulletinPropaganda()
	{
		Debug.Log("Bulletin extra changed (random Propaganda)");
		GE_GameData.GenerateNewBulletinSeeds();
		_bulletinPropaganda.setString(GE_GameData.GetRandomBulletinPropaganda(), "font_OTTTD_body", OTTTDAssets.gcol_btnBlue);
		_bulletinDivider.y = _bulletinPropaganda.borderTop + 10f;
	}
	
	public void RandomDeadHeroBulletin()
	{
		Debug.Log("Bulletin extra changed (random dead hero message)");
		// This version sets no new seeds before picking its message, and then places the divider
		// again above the new text.
		_bulletinPropaganda.setString(GE_GameData.GetRandomHeroDiedMessage(), "font_OTTTD_body", OTTTDAssets.gcol_btnBlue);
		_bulletinDivider.y = _bulletinPropaganda.borderTop + 10f;
	}
	
}
