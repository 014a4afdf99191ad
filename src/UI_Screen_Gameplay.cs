/*
 * Runs the in-mission heads-up screen. It builds the pause button, the wave and cash readouts, the
 * HQ badge and health bar, hero portrait cards with their ability cards, and radial tower menus
 * over map towers, then keeps them in step with game state each frame in Update. Update watches
 * the unit manager's selection: when exactly one unit is selected and it differs from
 * _unitTargetForSelectionUI, it clears the old selection UI and calls the tower, hero or HQ
 * handler, and tower buttons later act on that stored target. Messages from setCustomHUDMSG fade a
 * bottom panel in and out, with one message held in a queue while another is still visible.
 * Pausing, the hero-died popup and the end-of-mission chain (setEndMatch, then timed steps in
 * Update, then createWinRatingPanel, then createCharacterXPPanel) each build their own overlay,
 * which _pauseStateItems or destructObjects later remove.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Linq;
using System.Xml.XPath;

public class UI_Screen_Gameplay : UI_Screen_BaseOTTTDMenuScreen
{
	/// <summary>
	/// Most recent screen to run init; the static instance property returns it, and it stays null
	/// until init has run.
	/// </summary>
	private static UI_Screen_Gameplay _instance;
	
	//vars
	private int _moneyDisplayVal = -1;

	// UI Data	
	private List<MGBaseObject>			_pauseStateItems;
	/// <summary>
	/// Each entry pairs a screen object with the map object it follows; Update re-projects
	/// layoutTarget onto snapTarget every unpaused frame, and resetSelectionUI destructs each
	/// layoutTarget.
	/// </summary>
	private List<MGUILayoutItem>		_selectionItems;
	/// <summary>
	/// Unit the current selection UI was built for. Update compares it with the single selected
	/// unit to decide when to rebuild, and the tower button handlers cast it to GE_BaseTower to
	/// know which tower to build on, upgrade, sell or repair.
	/// </summary>
	private MGBaseObject				_unitTargetForSelectionUI;
	/// <summary>
	/// Portrait cards in creation order; addHeroCard registers each card with its position in this
	/// list as the interaction's int value, and Update restyles every card from its hero's
	/// selection state.
	/// </summary>
	private List<UIO_HeroCard>			_heroCards;
	private List<UIO_ActiveAbilityCard> _abilityCards;
	/// <summary>
	/// Update eases each of these cards toward the right screen edge, and resetSelectionUI
	/// destructs and clears them.
	/// </summary>
	private List<UIO_HQInventoryCard>	_hqInventoryCards;
	
	/// <summary>
	/// Incremented by addHeroCard and zeroed by createScreenArrangement; the interaction index
	/// comes from _heroCards.Count instead.
	/// </summary>
	private int							_heroCardIndex = 0;
	private MGSpriteString				_waveDisplay;
	/// <summary>
	/// At most one tip box exists: techUnlocked destructs the previous one before creating the
	/// next.
	/// </summary>
	private UIO_TipBox					_tipBox;
	private MGSpriteString 				_moneyDisplayObj;
	private MGBaseObject				_dollarIcon;
	
	public bool readUserInput = false;

	/// <summary>
	/// Radial ring that parents the tower buttons; addCardToRadialSet refuses to add anything while
	/// it is null. It is spawned at scale 0.1 and Update grows it toward 1.
	/// </summary>
	private UIO_SelectionRing			_selRing = null;
	/// <summary>
	/// Radial buttons currently on the ring; their evenly spaced positions depend on this list's
	/// count.
	/// </summary>
	private List<UIO_RadialMenuItem_Base> _towerCards;
	/// <summary>
	/// Text of the HUD message on screen; while non-empty, Update keeps the bottom message panel
	/// fading in.
	/// </summary>
	private string	_customHUDMSG		= string.Empty;
	/// <summary>
	/// Alpha of the message panel, kept between 0 and 1 and moved by 5 per second, so a full fade
	/// in or out takes 0.2 seconds.
	/// </summary>
	private float	_hudMSGBGFade		= 0f;
	private MGBaseObject		_hudMSGBG;
	private MeshFilter			_hudMSGBG_mf;
	private Color				_hudMSG_Color;
	private MGSpriteString		_HUDMSGSSObj;
	/// <summary>
	/// Seconds left for _customHUDMSG; once Update takes it below zero the message is cleared and
	/// the panel starts fading out.
	/// </summary>
	private float				_customHUDMSGTimer = 0;

	/// <summary>
	/// A single-slot queue: a second message arriving while the panel is still visible replaces
	/// whatever was queued before.
	/// </summary>
	private string				_queuedHUDMSG = string.Empty;
	private float				_queuedHUDMSGTimer = 0;
	/// <summary>
	/// setCustomHUDMSG ignores text equal to this, so the same message cannot be accepted twice in
	/// a row until resetScreen clears it, even after the first has expired.
	/// </summary>
	private string				_lastHUDMSG	  = string.Empty;

	/// <summary>
	/// With _timeSinceLastPortraitTap this detects a second release on the same portrait within 0.5
	/// seconds; the timer only advances while the game is unpaused.
	/// </summary>
	private MGBaseObject		_lastTappedItem = null;
	private float				_timeSinceLastPortraitTap = 0f;
	/// <summary>
	/// Portrait currently held down. handleMoved uses it to add heroes to the selection as the
	/// finger slides over other portraits; release, release outside and resetSelectionUI clear it.
	/// </summary>
	private UIO_HeroCard		_portraitObjDown;
	private UIO_UnitDisplayPanel _unitDisplayPanel;
	
	
	MGBaseObject _invalidLoc;
	
	UIO_NextWaveBtn _nextWaveBtn;
	
	/// <summary>
	/// Vertical offset for the next hero card; each addHeroCard moves it down by the card height
	/// plus 5.
	/// </summary>
	private float _cardYStack = 0;
	
	/// <summary>
	/// Created on the first addHeroCard after a rebuild and destroyed by destructObjects; the
	/// corner pin is half a card's size, putting the container's origin where the centre of a card
	/// touching the top-left corner would be.
	/// </summary>
	GameObject _heroUIContainer;
	Vector3	_heroUIContainerCornerPin;
	
	// hero Died popup
	UIO_VariableWidthObject _heroDeadBGUnderlay;
	/// <summary>
	/// Hero model shown in the hero-died popup; while it is set and _heroDrag is true, handleMoved
	/// turns it with horizontal drags.
	/// </summary>
	GE_BaseHero _deadHero = null;
	/// <summary>
	/// Set on press and cleared on release of the popup's invisible touch field by heroDrag.
	/// </summary>
	bool _heroDrag = false;
	bool _dragPending = false;
	
	// wavedisplay
	MGBaseObject _cashWaveBG;
	
	/// <summary>
	/// Wave button: created by createScreenArrangement to start the mission, and created again by
	/// Update, wired to hurryWave, whenever a running mission has a wave delay above zero.
	/// </summary>
	MGBaseObject 			_btnBringIt;
	MGSpriteString			_nextWaveTimeDisplay;
	/// <summary>
	/// Flips once per second while the wave button exists, alternating the button between its
	/// normal and brightened colours.
	/// </summary>
	bool _flash = false;
	
	// mission end init data
	MGBaseObject			_youDefeatedBG;
	/// <summary>
	/// Seconds the boss banner keeps darkening before Update fades it out; set to 5 by
	/// setBossDefeated and zeroed by createWinRatingPanel.
	/// </summary>
	float					_youDefeatedTimer = 0f;
	Color					_youDefeatedBGColor;


	/// <summary>
	/// Frame of whichever overlay was built last; pauseGame, OpenHeroDiedPanel and both end panels
	/// each assign a new frame here and lay their parts out relative to it.
	/// </summary>
	UIO_VariableWidthObject	_OLFrame;
	MGBaseObject			_endLevelContentHolder;
	// end level init data
	private bool 			_endSequenceMode 	= false;
	private float 			_winSequenceTimer 	= 0f;
	private int				_winRating 			= 0;
	/// <summary>
	/// Chooses blue or red for every end panel through uiColor and uiBgColor; OpenHeroDiedPanel
	/// forces it false so that popup is red.
	/// </summary>
	private bool			_levelWon			= false;
	
	/// <summary>
	/// Tech level applied by createScreenArrangement; a value above the stored level shows the tip
	/// for towers unlocked at that level.
	/// </summary>
	public int newTechlevel = 0;
	/// <summary>
	/// Accent colour for the end and hero-died panels: blue after a win, red otherwise.
	/// </summary>
	Color uiColor
	{
		get
		{
			return (_levelWon == true ? OTTTDAssets.gcol_btnBlue : OTTTDAssets.gcol_uiRed);
		}
	}
	
	/// <summary>
	/// Darker companion of uiColor, used for the full-height underlays behind those panels.
	/// </summary>
	Color uiBgColor
	{
		get
		{
			return (_levelWon == true ? OTTTDAssets.gcol_deepBlue : OTTTDAssets.gcol_deepRed);
		}
	}

	/// <summary>
	/// Records the static instance and creates the card and pause lists, which
	/// createScreenArrangement, resetSelectionUI and destructObjects clear later and expect to
	/// exist.
	/// </summary>
	public override void init(MGCoreSystem inParentSystem)
	{
		_instance 				= this;
		_heroCards 				= new List<UIO_HeroCard>();
		_abilityCards 			= new List<UIO_ActiveAbilityCard>();
		_hqInventoryCards		= new List<UIO_HQInventoryCard>();
		_pauseStateItems		= new List<MGBaseObject>();
		_towerCards				= new List<UIO_RadialMenuItem_Base> ();

		if(_invalidLoc == null)
		{

		}
		base.init(inParentSystem);
		
	}
	
	/// <summary>
	/// Null until some screen has run init; afterwards the most recent one.
	/// </summary>
	public static UI_Screen_Gameplay instance
	{
		get
		{
			return _instance;
		}
	}

 	/// <summary>
 	/// Seconds since the wave button last flashed; passing 1 resets it, flips _flash and refreshes
 	/// the countdown text.
 	/// </summary>
 	float _prerollBringItFlashTimer = 0;
	/// <summary>
	/// Which colour was last applied to the wave button, so the mesh colour is only set when _flash
	/// changes.
	/// </summary>
	bool _prerollFlash = false;

	MGBaseObject _hqLogoInner;
	MGBaseObject _hqLogoOuter;
	MGBaseObject _hqWarning;
	UIO_HQHealthBar _hqHealthBar;
	/// <summary>
	/// Damage tint strength: flashHQDamage sets 1 and Update lowers it each frame, blending the HQ
	/// badge from health red back to deep blue.
	/// </summary>
	float _hqDMGTimer = 0;
	/// <summary>
	/// True while the low-health warning is shown; Update hides the warning once Time.time passes
	/// timeHQDamageFlashAnimationUntil.
	/// </summary>
	bool isHQDamageFlashAnimation = false;
	/// <summary>
	/// These three count repeated releases on one portrait: the first release starts a 10 second
	/// window and sets the count to 1, each later release on the same card inside the window adds
	/// 1, and reaching exactly 10 calls BigHeadMode once.
	/// </summary>
	UIO_HeroCard _lastHeroCardSelected;
	int _consecSelectionTimes = 0;
	float _bigHeadTimer = 0;
	/// <summary>
	/// Builds the whole HUD from a clean state; the card lists, card stack and cash value are reset
	/// first because addHeroCard and Update build on them, and the tech level is applied last.
	/// </summary>
	protected override void createScreenArrangement()
	{
		UI_MenuSystem.instance.uiCam_maskLayers.gameObject.SetActive(false);
		_zStack = -150;

		_cardYStack = 0;
		_heroCards.Clear();
		_abilityCards.Clear();
		_hqInventoryCards.Clear();
		_heroCardIndex = 0;
		_towerCards.Clear();
		_moneyDisplayVal = -1;
		
		createCoreUI();

		MGBaseObject btnPause = createSpriteNamed("gTRPause");
		// Pinned 10 units in from the top-right corner; the vertical offset also uses the button
		// width.
		btnPause.x = rightBorder - btnPause.w / 2 - 10;
		btnPause.y = topBorder - btnPause.w / 2 - 10;
		setObjectInteraction(btnPause, MGUIInteraction.interactionPhase.up, pauseGame, OTTTDAssets.sfx.sfx_pause, 1.5f);



		_cashWaveBG = createSpriteNamed("gTFFrameMain");
		// The cash and wave frame sits directly left of the pause button, edges touching, at the
		// same height.
		_cashWaveBG.x = btnPause.x - btnPause.w2 - _cashWaveBG.w2;
		_cashWaveBG.y = btnPause.y;
		
		MGBaseObject skullIcon = createSpriteNamed("gTFFrameSkull");
		skullIcon.transform.parent = _cashWaveBG.transform;
		// Skull icon 15 in from the frame's left edge with the wave text 5 to its right; the
		// dollar sign sits at local x 35 with the cash text 5 to its right, all one unit in front
		// of the frame.
		skullIcon.x = _cashWaveBG.borderLeft + skullIcon.w2 + 15;
		skullIcon.ly = 0;
		skullIcon.lz = -1;

		_waveDisplay = createCustomObject<MGSpriteString>("wave display");
		_waveDisplay.transform.parent = _cashWaveBG.transform;
		_waveDisplay.x = skullIcon.borderRight + 5;
		_waveDisplay.ly = 0;
		_waveDisplay.lz = -1;
		
		MGBaseObject dollarSign = createSpriteNamed("gTFFrameDollar");
		dollarSign.transform.parent = _cashWaveBG.transform;
		dollarSign.lx = 35;
		dollarSign.ly = 0;
		dollarSign.lz = -1;
		_moneyDisplayObj = createCustomObject<MGSpriteString>("cashDisplay");
		_moneyDisplayObj.transform.parent = _cashWaveBG.transform;
		_moneyDisplayObj.lx = dollarSign.lBorderRight + 5;
		_moneyDisplayObj.ly = 0;
		_moneyDisplayObj.lz = -1;
		
		// Shows wave 1 of the mission's total, since updateWaveNum turns 0 into 1.
		updateWaveNum(0, GE_SubSys_MissionManager.instance.getWaves().Count);
		// Unit info panel starts hidden; Update shows it for a single selected unit with a weapon.
		_unitDisplayPanel = createTypedObjectFromPrefab<UIO_UnitDisplayPanel>(OTTTDAssets.instance.ui_unitDisplayPanel);		
		_unitDisplayPanel.z = -150;
		_unitDisplayPanel.createSubObjects();
		_unitDisplayPanel.gameObject.SetActive(false);
		
		// Sits 10 above the bottom edge like the HUD message panel, which is why Update only shows
		// it once that panel has fully faded.
		_unitDisplayPanel.y = bottomBorder + _unitDisplayPanel.panelBG.h2 + 10;
		
		// dismiss button stuff
		if(!_btnBringIt)
		{
			// Only built if no wave button survives. It starts at x 0 level with the cash frame
			// and, if its right edge would pass the frame's left edge, moves to end 20 left of it:
			// a frame edge at 80 with a 200 wide button gives a right edge of 100, so x becomes 80
			// - 100 - 20 = -40.
			_btnBringIt = createSpriteNamed("gBringIt");
			_btnBringIt.lx = 0;
			_btnBringIt.y = _cashWaveBG.y;
			if(_btnBringIt.borderRight > _cashWaveBG.borderLeft)
			{
				_btnBringIt.x = _cashWaveBG.borderLeft - _btnBringIt.w2 - 20;
			}
			
		
			// This first button starts the mission; later copies created by Update call hurryWave
			// instead.
			setObjectInteraction(_btnBringIt, MGUIInteraction.interactionPhase.up, beginMission, null, 1.25f);
			
			// wavehurryTrans
			UI_Transition_Item.TemplateButton(_btnBringIt.gameObject, true, 0.6f);
			
			// trigger intro sequence
			UI_Transition_Item.Trigger(_btnBringIt.gameObject, UI_Transition_Item.eTriggerType.intro);
		}
	
		// HQ badge in the bottom-right corner, 10 in, tinted deep blue and hidden until
		// activateHQHealthBar; the inner logo, health bar and warning are its children.
		_hqLogoOuter = createSpriteNamed("gHQLogoOuter");
		_hqLogoOuter.x = rightBorder - _hqLogoOuter.w2 - 10;
		_hqLogoOuter.y = bottomBorder + _hqLogoOuter.h2 + 10;
		_hqLogoOuter.z = -400;
		MGMeshUtil.setMeshColorOnGameObject(_hqLogoOuter.gameObject, OTTTDAssets.gcol_deepBlue, false);
		
		_hqLogoInner = createSpriteNamed("gHQLogoInner");
		_hqLogoInner.transform.parent = _hqLogoOuter.transform;
		_hqLogoInner.LPZ();
		_hqLogoInner.x = _hqLogoOuter.x;
		_hqLogoInner.y = _hqLogoOuter.y;		
		_hqLogoOuter.gameObject.SetActive(false);
		
		_hqHealthBar = createTypedObjectFromPrefab<UIO_HQHealthBar>(OTTTDAssets.instance.ui_hqHealthBar);		
		_hqHealthBar.transform.parent = _hqLogoOuter.transform;
		_hqHealthBar.LPZ();
		_hqHealthBar.x = _hqLogoOuter.x;
		_hqHealthBar.y = _hqLogoOuter.y;	
		// Health bar drawn a third larger than the badge, centred on it.
		_hqHealthBar.transform.localScale = Vector3.one * 1.33f;
		_hqHealthBar.gameObject.SetActive(false);
		// hqTap has no phase check, so every reported phase of a touch re-centres the camera on
		// the HQ.
		setObjectInteraction(_hqLogoOuter, MGUIInteraction.interactionPhase.all, hqTap, null, 1.25f);

		
		_hqWarning = createSpriteNamed("gHQWarningLarge");
		_hqWarning.transform.parent = _hqLogoOuter.transform;
		_hqWarning.x = _hqLogoOuter.x;
		// Warning sits above the badge by 0.6 of its own width and stays hidden until
		// flashHQDamage finds low health.
		_hqWarning.y = _hqLogoOuter.borderTop + _hqWarning.w * 0.6f;
		_hqWarning.visible = false;
		isHQDamageFlashAnimation = false;

		// Preload Popup worthy feedback
		CALVAVEX_Ads.CacheInterstitial("pause_menu"); //the ad used when the user pauses the game
		
		// Tech level
		if(GE_SubSys_MissionManager.instance != null)
		{
			// Tech changes are skipped when the mission has its own latent unlock event. Otherwise
			// newTechlevel is stored even if lower, and the tip shows only when it rose: stored 2
			// and new 3 shows the tip for level 3, while 3 and 3 stores quietly. The comparison is
			// taken before setTechLevel, which would otherwise hide the rise.
			if(GE_SubSys_MissionManager.instance.currentMissionHasLatentTechUnlockEvent() == false)
			{
				bool blnIsNewTech = GE_GameData.getTechLevel() < newTechlevel;
				GE_GameData.setTechLevel(newTechlevel, false);
				if(blnIsNewTech)
				{
					showTechTip(newTechlevel, true);
				
				}
			}
		}
	}

	/// <summary>
	/// Reveals the HQ badge and health bar; until then the badge stays inactive although Update
	/// keeps recolouring it.
	/// </summary>
	public void activateHQHealthBar()
	{
		_hqHealthBar.gameObject.SetActive(true);
		_hqLogoOuter.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Builds the bottom message panel fully transparent; Update later raises its alpha. Text is
	/// left aligned 250 left of the panel centre and wraps at the panel width less 110.
	/// </summary>
	protected void createCoreUI()
	{
		_selectionItems = new List<MGUILayoutItem>();
		
		_hudMSGBG = createSpriteNamed("gHudMsgPanel");
		_hudMSGBG_mf = _hudMSGBG.GetComponent<MeshFilter>();
		_hudMSGBG.y = bottomBorder + _hudMSGBG.h2 + 10;
		_hudMSGBG.lz = -250;
		_hudMSG_Color = Color.white;
		_hudMSG_Color.a = 0; 
		MGMeshUtil.setMeshColor(_hudMSGBG_mf, _hudMSG_Color);
		
		_HUDMSGSSObj = createCustomObject<MGSpriteString>("HUD msg");
		_HUDMSGSSObj.transform.parent = _hudMSGBG.transform;
		_HUDMSGSSObj.alignment = MGSpriteString.stringAlignment.left;
		_HUDMSGSSObj.vertAlignment = MGSpriteString.stringVerticalAlignment.center;
		_HUDMSGSSObj.lx = -250; 
		_HUDMSGSSObj.ly = 0;
		_HUDMSGSSObj.lz = -5;
		_HUDMSGSSObj.lineWidth = _hudMSGBG.w - 110;
	}
	
	
	/// <summary>
	/// Turns the HQ badge red now and sets the tint timer to 1 for Update to fade. Below 35 percent
	/// HQ health the warning is shown and held until five seconds after the latest hit; the pulse
	/// transition is added the first time only, so later hits just extend the deadline.
	/// </summary>
	public void flashHQDamage()
	{
		if(_hqLogoOuter != null)
		{
			_hqDMGTimer = 1;
			MGMeshUtil.setMeshColorOnGameObject(_hqLogoOuter.gameObject, Color.red, false);
			

			if(GE_SubSys_UnitManager.instance.getHQ().getHealthP() < 0.35f)
			{
				isHQDamageFlashAnimation = true;
				_hqWarning.visible = true;

				if(_hqWarning.gameObject.GetComponent<UI_Transition_Item>() == null)
				{
					UI_Transition_Item trans = _hqWarning.gameObject.AddComponent<UI_Transition_Item>();
					
					trans.SetPulse(0f, 1.5f, 0.1f, 0.35f, true);
					trans.Trigger(UI_Transition_Item.eTriggerType.intro);
				}
				timeHQDamageFlashAnimationUntil = Time.time + 5.0f;
			}
		}
	}
	
	/// <summary>
	/// Time.time deadline for hiding the low-health warning; each low-health hit moves it to five
	/// seconds ahead.
	/// </summary>
	float timeHQDamageFlashAnimationUntil = 0;
	
	/// <summary>
	/// Shows a tip panel for a tower. Selection UI is cleared, map panning disabled and the game
	/// paused before the _screenOpen check, so a closed screen still ends up paused with no tip
	/// shown. Any current tip box and ring are destructed before the new box is made.
	/// </summary>
	public void techUnlocked(string inTitle, string inBodyA, string inBodyB, string inIcon = "")
	{
		Debug.Log("SHOW TIP > _screenOpen: " + _screenOpen);
		resetSelectionUI();
		GE_GameMap.instance.disablePan();
		GE_Main.instance.pauseGame();
		if(_screenOpen == false)  { return; }
		
		if(_tipBox){_tipBox.destruct();}
		if(_selRing){_selRing.destruct();}
		// Each HEROCORP in the second body text is followed by GE_GameData.TM.
		if(inBodyB.Contains("HEROCORP"))
		{
			inBodyB = inBodyB.Replace("HEROCORP", "HEROCORP"+GE_GameData.TM);
		}
		_tipBox = createCustomObject<UIO_TipBox>("tipBox");
		// The first body text, the tower name when called from showTechTip, is upper-cased.
		_tipBox.setTip(inTitle, inBodyA.ToUpper(), inBodyB, inIcon);
		_tipBox.z = -350;
		
		MGSoundManager.instance.playSoundByName("installPointOpen", false, 0.75f);
	}
	
	/// <summary>
	/// A tower's tip appears when techLevel is one above the tower's own techLevel, the first level
	/// at which the build menus' test getTechLevel() &gt; towerLevel passes; a tower at level 2 is
	/// announced at 3. Each tower is checked separately, so towers sharing a level each call
	/// techUnlocked and the last one's tip box replaces the others.
	/// </summary>
	public void showTechTip(int techLevel, bool newTech = true)
	{
		resetSelectionUI();
		// With newTech false the same tips appear under a stats title.
		string newPrefix = "NEW TOWER";
		
		if(!newTech)
		{
			newPrefix = "TOWER STATS";
		}
		
		Debug.Log("techLevel: " + techLevel);
		if(techLevel == (int)GE_GameData.getFloatValForTower("gatling", "techLevel")+1)
		{
			techUnlocked(newPrefix, "gatling",
				GE_GameData.getStringValForTower("gatling", "description"),
				"gTowerBtnGatlingLVL1");
		}
		if(techLevel == (int)GE_GameData.getFloatValForTower("pulseCannon", "techLevel")+1)
		{
			techUnlocked(newPrefix, "pulse cannon",
				GE_GameData.getStringValForTower("pulseCannon", "description"),
				"gTowerBtnCannonLVL1");
		}
		if(techLevel == (int)GE_GameData.getFloatValForTower("shock", "techLevel")+1)
		{
			techUnlocked(newPrefix, "shock",
				GE_GameData.getStringValForTower("shock", "description"),
				"gTowerBtnShockLVL1");
		}
		if(techLevel == (int)GE_GameData.getFloatValForTower("rocket", "techLevel")+1)
		{
			techUnlocked(newPrefix, "rocket",
				GE_GameData.getStringValForTower("rocket", "description"),
				"gTowerBtnRocketLVL1");
		}
		if(techLevel == (int)GE_GameData.getFloatValForTower("blamwitzer", "techLevel")+1)
		{
			techUnlocked(newPrefix, "blamwitzer",
				GE_GameData.getStringValForTower("blamwitzer", "description"),
				"gTowerBtnBlamwitzerLVL1");
		}
		if(techLevel == (int)GE_GameData.getFloatValForTower("velocadrone", "techLevel")+1)
		{
			techUnlocked(newPrefix, "velocadrone",
				GE_GameData.getStringValForTower("velocadrone", "description"),
				"gTowerBtnVelocadroneLVL1");
		}
		if(techLevel == (int)GE_GameData.getFloatValForTower("omnicannon", "techLevel")+1)
		{
			techUnlocked(newPrefix, "omnicannon",
				GE_GameData.getStringValForTower("omnicannon", "description"),
				"gTowerBtnOmnicannonLVL1");
		}		
		if(techLevel == (int)GE_GameData.getFloatValForTower("disruptorchet", "techLevel")+1)
		{
			// Data stored under disruptorchet is titled deathbeamer here.
			techUnlocked(newPrefix, "deathbeamer",
				GE_GameData.getStringValForTower("disruptorchet", "description"),
				"gTowerBtnDisruptorchetLVL1");
		}	
		if(techLevel == (int)GE_GameData.getFloatValForTower("needler", "techLevel")+1)
		{
			techUnlocked(newPrefix, "needler",
				GE_GameData.getStringValForTower("needler", "description"),
				"gTowerBtnNeedlerLVL1");
		}
		
		if(techLevel == (int)GE_GameData.getFloatValForTower("AABattery", "techLevel")+1)
		{
			techUnlocked(newPrefix, "Anti Air",
				GE_GameData.getStringValForTower("AABattery", "description"),
				"gTowerBtnAABatteryLVL1");
		}
		
		if(techLevel == (int)GE_GameData.getFloatValForTower("shieldEmitter", "techLevel")+1)
		{
			techUnlocked(newPrefix, "shieldEmitter",
				GE_GameData.getStringValForTower("shieldEmitter", "description"),
				"gTowerBtnShieldEmitterLVL1");
		}
		
		if(techLevel == (int)GE_GameData.getFloatValForTower("healthGun", "techLevel")+1)
		{
			techUnlocked(newPrefix, "healthGun",
				GE_GameData.getStringValForTower("healthGun", "description"),
				"gTowerBtnHealthGunLVL1");		
		}
	}
	
	
	/// <summary>
	/// Drops all selection-driven UI and nulls _unitTargetForSelectionUI, so Update rebuilds for
	/// the next single selection. Each layoutTarget is destructed, which includes the ring, so
	/// _selRing is only nulled; the tower buttons are children of that ring and are only removed
	/// from the list. Hero cards are restyled as deselected.
	/// </summary>
	public void resetSelectionUI()
	{
		_portraitObjDown = null;
		if(_selectionItems != null)
		{
			foreach(MGUILayoutItem UILay in _selectionItems)
			{
				UILay.layoutTarget.destruct();
			}
			_selectionItems.Clear();
		}
		
		foreach(MGBaseObject UILay in _hqInventoryCards)
		{
			UILay.destruct();
		}
		_hqInventoryCards.Clear();
		
		foreach(UIO_HeroCard card in _heroCards)
		{
			card.setDeselected();
		}
		
		_towerCards.Clear();
		
		
		_unitTargetForSelectionUI = null;
		purgeRedundantInteractions();
		_selRing = null;
	}
	
	/// <summary>
	/// Resets message state and destructs objects before the base class closes the screen.
	/// </summary>
	public override void closeScreen()
	{
		resetScreen();
		base.closeScreen();
	}
	
	/// <summary>
	/// Clears every HUD message field, including _lastHUDMSG so a repeated message is accepted
	/// again, writes the zero alpha back to the panel, then destructs the objects.
	/// </summary>
	public void resetScreen()
	{
		_consecSelectionTimes = 0;
		_hudMSGBGFade		= 0;
		_customHUDMSGTimer	= 0;
		_customHUDMSG		= string.Empty;
		_queuedHUDMSG		= string.Empty;
		_lastHUDMSG			= string.Empty;
		_hudMSG_Color.a		= _hudMSGBGFade;
		
		if(_hudMSGBG_mf != null)
			MGMeshUtil.setMeshColor(_hudMSGBG_mf, _hudMSG_Color);
		
		destructObjects();
	}
	
	/// <summary>
	/// After the base class runs, clears the per-screen references and lists without destructing
	/// their members, deselects all units, destructs the tip box and ring, and destroys the hero
	/// card container so the next addHeroCard creates a fresh one.
	/// </summary>
	protected override void destructObjects()
	{
		base.destructObjects();
		_unitTargetForSelectionUI = null;
		GE_SubSys_UnitManager.instance.deselectUnits();
		
		if(_pauseStateItems != null)
		{
			_pauseStateItems.Clear();
		}
		
		if(_selectionItems != null)
		{
			_selectionItems.Clear();
		}
		
		if(_unitTargetForSelectionUI != null)
		{
			_unitTargetForSelectionUI = null;
		}
		
		if(_heroCards != null)
		{
			_heroCards.Clear();
		}
		
		if(_abilityCards != null)
		{
			_abilityCards.Clear();
		}
		
		if(_hqInventoryCards != null)
		{
			_hqInventoryCards.Clear();
		}
		
		if(_towerCards != null)
		{
			_towerCards.Clear();
		}
		
		if(_tipBox != null)
		{
			 _tipBox.destruct();
		}
		if(_selRing != null)
		{
			 _selRing.destruct();
		}
		
		GameObject.Destroy(_heroUIContainer);
		_heroUIContainer = null;

		_selRing = null;
	}
	
	/// <summary>
	/// Formats the wave readout: wave 0 shows as 1, each number under 10 gets a leading zero, and a
	/// total of 0 shows as --. (0, 12) gives Wave 01/12 and (3, 0) gives Wave 03/--. Nothing
	/// happens, tracking included, while the readout does not exist.
	/// </summary>
	public void updateWaveNum(int inCurrentWave, int inTotalWaves)
	{
		if(inCurrentWave == 0)
		{
			inCurrentWave = 1;
		}
		
		if(_waveDisplay != null)
		{
			string currentString = inCurrentWave.ToString();
			
			if(inCurrentWave < 10)
			{
				currentString = "0" + currentString;
			}
			
			string totalString = inTotalWaves.ToString();
			
			if(inTotalWaves < 10)
			{
				totalString = "0" + totalString;
			}

			if(inTotalWaves == 0)
			{
				totalString = "--";
			}

			_waveDisplay.setString("Wave " + currentString + "/" + totalString,  "font_OTTTD_subHeading", OTTTDAssets.gcol_btnBlue, true);
			// Tracking uses the adjusted current wave, so (0, 12) reports Wave 01 / 12.
			CALVAVEX_Tracking.SetDimension(2, "Wave " + inCurrentWave.ToString("D2") + " / " + inTotalWaves.ToString("D2"));
		}
	}
	
	/// <summary>
	/// Shows a darkened full-width banner naming the defeated boss. The timer restarts on every
	/// call, but the banner and its text are only built when none exists, so a second boss during
	/// the fade keeps the first name.
	/// </summary>
	public void setBossDefeated(string inBossName)
	{
		if(_selRing != null) {_selRing.destruct();}
		
		_youDefeatedTimer = 5.0f;
		if(_youDefeatedBG == null)
		{
			_youDefeatedBG = createObjectFromPrefab(OTTTDAssets.instance.blackPlane);
			// The width scale makes the plane span the screen width in UI units, with height scale
			// 0.9. It starts transparent and Update eases its alpha toward 0.33.
			_youDefeatedBG.transform.localScale = new Vector3(Screen.width/_viewPortScale/_youDefeatedBG.w, 0.9f, 1);
			MGMeshUtil.setMeshColorOnGameObject(_youDefeatedBG.gameObject, new Color(0,0,0,0), false);	
			
			MGSpriteString bgMsg = createCustomObject<MGSpriteString>("youDefeated");
			bgMsg.transform.parent = _youDefeatedBG.transform;
			bgMsg.alignment = MGSpriteString.stringAlignment.center;
			bgMsg.lineWidth = MGDeviceData.ratioAdjustedBaseWidth() * 0.82f;
			bgMsg.y = _youDefeatedBG.y;
			bgMsg.setString(inBossName + " DEFEATED", "font_OTTTD_heading", OTTTDAssets.gcol_btnOrange, true);
			
			bgMsg.transform.localScale *= 1.33f;
		}
	}
	
	/// <summary>
	/// Accepts a timed bottom-panel message. If the panel is visible, the current message's timer
	/// is zeroed and the new text waits in the queue: with A showing, B arriving ends A next frame,
	/// the panel fades out over 0.2 seconds, and Update then shows B for inMSGTime. If the panel is
	/// hidden the text shows at once.
	/// </summary>
	public void setCustomHUDMSG(string inMSG, float inMSGTime)
	{
		// Compared with the last accepted text, whether it was queued or shown.
		if(inMSG == _lastHUDMSG) { return; }
		_lastHUDMSG = inMSG; 


		if(_hudMSGBGFade > 0)
		{
			_customHUDMSGTimer = 0;
			_queuedHUDMSGTimer = inMSGTime;
			_queuedHUDMSG = inMSG.Replace("HEROCORP", "HEROCORP"+GE_GameData.TM);
			return;
		}
		
		_customHUDMSG = inMSG.Replace("HEROCORP", "HEROCORP"+GE_GameData.TM);
		_customHUDMSGTimer = inMSGTime;
	}

	/// <summary>
	/// True while message text is set, including its final frame after the timer runs out.
	/// </summary>
	public bool hasCustomHUDMSG() {
		return _customHUDMSG.Length > 0;
	}
	
	/// <summary>
	/// Zeroes both timers: the current message is cleared on the next Update, and a queued message
	/// promoted later starts with 0, so it lasts a single frame.
	/// </summary>
	public void clearMSGTimers()
	{
		 _customHUDMSGTimer = 0;
		 _queuedHUDMSGTimer = 0;
	}
	
	/// <summary>
	/// Pause button handler that toggles pause and does nothing unless a mission is running.
	/// Selection UI is cleared first, and the tracking event names the state being entered, read
	/// before the toggle.
	/// </summary>
	public void pauseGame(MGUIInteraction uiInteraction)
	{
		if(!GE_Main.instance.missionRunning())
		{
			return;
		}

		resetSelectionUI();
		
		if(GE_Main.instance.isPaused())
		{
			CALVAVEX_Tracking.Event("Game", "Resumed", (GE_Main.instance.getLevelNum()+1).ToString("D2") + " - " + GE_Main.instance.getCurrentMap());
		}
		else
		{
			CALVAVEX_Tracking.Event("Game", "Paused", (GE_Main.instance.getLevelNum()+1).ToString("D2") + " - " + GE_Main.instance.getCurrentMap());
		}
		
		// Pausing builds the overlay: a GAME PAUSED frame 410 wide, a large whiteout behind it,
		// Resume and Quit 15 in from the frame's lower corners, and an options button at the
		// screen's bottom-left; every piece goes into _pauseStateItems for removal on resume.
		if(!GE_Main.instance.isPaused())
		{
			_pauseStateItems.Clear();
			GE_Main.instance.pauseGame();
			_OLFrame = createCustomObject<UIO_VariableWidthObject>("gWinBG");
			_OLFrame.initObject("gFloatingTipBoxLeft", "gFloatingTipBoxMid", "", "GAME PAUSED", 410, OTTTDAssets.gcol_btnBlue,0,-5, "font_OTTTD_heading");
			_OLFrame.centerText();
			_OLFrame.z = -500;
			_pauseStateItems.Add(_OLFrame);
			
			
			// gwhiteout
			MGBaseObject whiteOut = createSpriteNamed("gWhiteOut");
			MGMeshUtil.setMeshColorOnGameObject(whiteOut.gameObject, OTTTDAssets.gcol_btnBlue, false);
			whiteOut.transform.parent = _OLFrame.transform;
			whiteOut.LPZ();
			// Scaled 10.5 times the sprite, adjusted by the device width ratio, and registered
			// with doNothing so taps landing on it do nothing.
			whiteOut.transform.localScale = Vector3.one * 10.5f * (MGDeviceData.ratioAdjustedBaseWidth()/MGDeviceData.BASE_WIDTH);
			whiteOut.lz = 10;
			_pauseStateItems.Add(whiteOut);
			setObjectInteraction(whiteOut, MGUIInteraction.interactionPhase.all, doNothing);
			
			MGBaseObject btnResume = createLabeledRectangularBtn("RESUME", OTTTDAssets.gcol_btnBlue, OTTTDAssets.gcol_btnTextLabelDarkBlue);
			btnResume.transform.parent = _OLFrame.transform;
			btnResume.LPZ();
			btnResume.x = -_OLFrame.w / 2 + btnResume.w / 2 + 15;
			btnResume.y = -_OLFrame.h / 2 + btnResume.h / 2 + 15;
			setObjectInteraction(btnResume, MGUIInteraction.interactionPhase.up, resumeGame, OTTTDAssets.sfx.sfx_pause, 1.1f);
			_pauseStateItems.Add(btnResume);
			
			MGBaseObject btnQuit = createLabeledRectangularBtn("QUIT", OTTTDAssets.gcol_uiRed, OTTTDAssets.gcol_btnOrange);
			btnQuit.transform.parent = _OLFrame.transform;
			btnQuit.LPZ();
			btnQuit.x = _OLFrame.w / 2 - btnQuit.w / 2 - 15;
			btnQuit.y = -_OLFrame.h / 2 + btnQuit.h / 2 + 15;
			setObjectInteraction(btnQuit, MGUIInteraction.interactionPhase.up, quit, OTTTDAssets.sfx.sfx_quit, 1.1f);
			_pauseStateItems.Add(btnQuit);
			
			MGBaseObject optionsBtn = createSpriteNamed("gBtnOptions");
			optionsBtn.transform.parent = _OLFrame.transform;
			optionsBtn.x = leftBorder + optionsBtn.w2 + 10;
			optionsBtn.y = bottomBorder + optionsBtn.h2 + 10;
			optionsBtn.lz = -10;
			_pauseStateItems.Add(optionsBtn);
			setObjectInteraction(optionsBtn, MGUIInteraction.interactionPhase.all, optionsMenu);
			
			MGBaseObject optionsBtnBg = createSpriteNamed("gWhiteOut");
			MGMeshUtil.setMeshColorOnGameObject(optionsBtnBg.gameObject, OTTTDAssets.gcol_deepBlue, false);
			optionsBtnBg.transform.parent = optionsBtn.transform;
			optionsBtnBg.LPZ();
			optionsBtnBg.lz = 10;
			// Deep blue backing 25 units wider and taller than the options button.
			optionsBtnBg.transform.localScale = new Vector3((optionsBtn.w + 25) / optionsBtnBg.w, (optionsBtn.h + 25) / optionsBtnBg.h, 1);
			_pauseStateItems.Add(optionsBtnBg);
			
			// group item for slide into mission
			GameObject framePanelGroup = new GameObject("Frame");
			// Frame pieces, title and both buttons move under one group so TemplatePanel slides
			// them as a unit, while the options button gets its own fade.
			framePanelGroup.transform.parent = _OLFrame.transform;
			
			_OLFrame._objLeft.transform.parent = framePanelGroup.transform;
			_OLFrame.objMiddle.transform.parent = framePanelGroup.transform;
			_OLFrame.objRight.transform.parent  = framePanelGroup.transform;
			btnResume.transform.parent = framePanelGroup.transform;
			btnQuit.transform.parent   = framePanelGroup.transform;
			_OLFrame.objTitle.transform.parent = framePanelGroup.transform;
			
			
			optionsBtn.gameObject.AddComponent<UI_Transition_Item>().SetFadeMove(0f, Vector2.zero, 1, 0.7f);
			
			
			// trigger frame transition
			UI_Transition_Item.TemplatePanel(0.15f, framePanelGroup);
			
			
			// trigger btn transition
			UI_Transition_Item.TemplateButton(btnResume.gameObject, false, 0.6f);
			UI_Transition_Item.TemplateButton(btnQuit.gameObject, false, 0.8f);


			UI_Transition_Item.TemplateTextSlide(_OLFrame.objTitle.transform);


			// trigger intro sequence
			UI_Transition_Item.Trigger(_OLFrame.gameObject, UI_Transition_Item.eTriggerType.intro);
			
			// The pause interstitial is only requested when the stored premiumUnlock value is 0,
			// which is also its default.
			if(MGLocalStorage.getGlobalFloat("premiumUnlock", 0) == 0)
				CALVAVEX_Ads.ShowInterstitial("pause_menu", GE_Main.adsShowInterstitialEverySec);
			
		}
		else
		{
			// Unpausing resumes the game and destructs every overlay piece.
			GE_Main.instance.resumeGame();
			foreach(MGBaseObject delObj in _pauseStateItems)
			{
				delObj.destruct();
			}
			_pauseStateItems.Clear();
			
		}
	}
	
	/// <summary>
	/// Resumes, removes the pause overlay, kills every enemy with a null source, then tells the
	/// mission manager to skip the wave.
	/// </summary>
	private void waveSkip(MGUIInteraction uiInteraction)
	{
		GE_Main.instance.resumeGame();
		foreach(MGBaseObject delObj in _pauseStateItems)
		{
			delObj.destruct();
		}
		foreach(GE_BaseEnemy enemy in GE_SubSys_UnitManager.instance.getEnemies())
		{
			enemy.killUnit(null);
		}
		
		_pauseStateItems.Clear();
		GE_SubSys_MissionManager.instance.waveSkip();
	}
	

	/// <summary>
	/// Resume button handler; returns at once unless paused. Unlike pauseGame it neither checks for
	/// a running mission nor clears the selection UI.
	/// </summary>
	public void resumeGame(MGUIInteraction uiInteraction)
	{
		if(!GE_Main.instance.isPaused())
		{
			return;
		}
		
		GE_Main.instance.resumeGame();
		foreach(MGBaseObject delObj in _pauseStateItems)
		{
			delObj.destruct();
		}
			
		_pauseStateItems.Clear();
		CALVAVEX_Tracking.Event("Game", "Resumed", (GE_Main.instance.getLevelNum()+1).ToString("D2") + " - " + GE_Main.instance.getCurrentMap());
		

	}
	
	
	/// <summary>
	/// Quit handler: reports mission time in milliseconds, 95.5 seconds as 95500, then ends the
	/// level. Level numbers are reported one-based with two digits, so index 0 reads 01.
	/// </summary>
	public void quit(MGUIInteraction uiInteraction)
	{
		TimeSpan time = TimeSpan.FromSeconds (GE_GameMap.instance.MissionDuration);
		CALVAVEX_Tracking.Event("Game", "Quit", (GE_Main.instance.getLevelNum()+1).ToString("D2") + " - " + GE_Main.instance.getCurrentMap());
		CALVAVEX_Tracking.Timing("Game_Timing", "Quit", (int)time.TotalMilliseconds, (GE_Main.instance.getLevelNum()+1).ToString("D2") + " - " + GE_Main.instance.getCurrentMap());		
		GE_Main.instance.endLevel();
		
		
	}
	
	/// <summary>
	/// Retry handler: reports the retry, closes the game and opens the loading screen with
	/// game_normal.
	/// </summary>
	private void restartGame(MGUIInteraction uiInteraction)
	{
		CALVAVEX_Tracking.Event("Game", "Retry", (GE_Main.instance.getLevelNum()+1).ToString("D2") + " - " + GE_Main.instance.getCurrentMap());
		GE_Main.instance.closeGame();

		UI_MenuSystem.instance.openUIScreen("loading", "game_normal");
	}

	
	/// <summary>
	/// Creates a radial button of type T under the ring with its icon one unit in front. With
	/// useManualRadian the button sits projectionDist from the centre at manualRadian, with the
	/// vector's y negated; otherwise every button on the ring is re-spaced and re-flipped. Returns
	/// null when no ring exists.
	/// </summary>
	private T addCardToRadialSet<T>(string iconSprite, bool useManualRadian = false, float manualRadian = 0, float projectionDist = 150) where T : UIO_RadialMenuItem_Base
	{
		if(_selRing == null)
		{
			Debug.LogError("can't add Tcard, _selRing == null");
			return null;
		}
		
		T tObj = createCustomObject<T>("radialMenuItem");
		if(tObj != null)
		{
			tObj.transform.parent = _selRing.transform;
			
			MGBaseObject btnIconObj = createSpriteNamed(iconSprite);
			tObj.btnIcon = btnIconObj;
			
			btnIconObj.transform.parent = tObj.transform;
			btnIconObj.transform.localPosition = new Vector3(0, 0, -1);
			
			_towerCards.Add(tObj);
			if(useManualRadian)
			{
				Vector2 traveler = MathLib.radiansToVector(manualRadian, projectionDist);
				tObj.transform.localPosition = new Vector3(traveler.x, -traveler.y, -2);
			}
			else
			{
				reOrganizeRadialItems();
				flipRadialItems();
			}
			

			return tObj;
		}
		else
		{
			Debug.LogError("> addCardToRadialSet<T>(): couldn't cast type (" + typeof(T).ToString() + ") as input type");
		}
			
		return null;
	}
	
	/// <summary>
	/// Sets each button's base graphic scale from its position: x -1 for buttons right of centre
	/// and 1 otherwise, y -1 for buttons below centre. Every call sets both axes, so a moved button
	/// is re-flipped correctly.
	/// </summary>
	private void flipRadialItems()
	{
		foreach(UIO_RadialMenuItem_Base btn in _towerCards)
		{
			if(btn.baseGraphic != null)
			{
				if(btn.transform.localPosition.x > 0)
				{// on right side
					btn.baseGraphic.transform.localScale = new Vector3(-1, 1, 1);
				}
				else
				{
					btn.baseGraphic.transform.localScale = new Vector3(1, 1, 1);
				}
				
				if(btn.transform.localPosition.y < 0)
				{// on bottom side
					btn.baseGraphic.transform.localScale = new Vector3(btn.baseGraphic.transform.localScale.x, -1, 1);
				}
			}
		}
	}
	
	/// <summary>
	/// Spaces all ring buttons evenly on a 150 radius starting at 45 degrees: four buttons land at
	/// 45, 135, 225 and 315 degrees. Hand-placed positions are overwritten too.
	/// </summary>
	private void reOrganizeRadialItems()
	{
		for(int i = 0; i < _towerCards.Count; i++)
		{
			float angle = (i * (MathLib.R360 / _towerCards.Count))  + MathLib.R45;

			Vector2 traveler = MathLib.radiansToVector(angle, 150);
			_towerCards[i].transform.localPosition = new Vector3(traveler.x, -traveler.y, -20);
		}
	}
	
	
	/// <summary>
	/// Spawns the ring and registers it as a selection item snapped to the tower's turret location,
	/// so Update keeps it over the tower and resetSelectionUI destructs it.
	/// </summary>
	private void spawnRadialTowerSelectionFrame(GE_BaseTower targetObj)
	{
		_selRing = createTypedObjectFromPrefab<UIO_SelectionRing>(OTTTDAssets.instance.ui_selectionRing);		
		_selRing.z = -20;
		
		MGUILayoutItem itemRing = new MGUILayoutItem();
		itemRing.layoutTarget = _selRing;
		itemRing.snapTarget = targetObj.turretloc;	
		_selectionItems.Add(itemRing);
	}
	
	
	/// <summary>
	/// Ignored while paused. A tower with an installation or a pending deployment gets the
	/// maintenance menu; an empty one gets the build menu.
	/// </summary>
	public void setTowerSelection(GE_BaseTower inTower)
	{
		if(GE_Main.instance.isPaused()) { return; }// paused time - no UI
		if(inTower.hasInstallation() || inTower.pendingDeployment != null)
		{
			buildTowerMaintenanceUI(inTower);
		}
		else if(inTower.pendingDeployment == null)
		{ 
			buildTowerInstallationUI(inTower);
		}
	}
	
	/// <summary>
	/// Build menu with four buttons. Gatling is always offered; pulse cannon, rocket and shock
	/// unlock only when the stored tech level exceeds the tower's techLevel, and locked ones show a
	/// lock icon, carry no cost and call btnLocked. The ring starts at scale 0.1, and _zStack is
	/// restored afterwards so these objects do not shift depths for later ones.
	/// </summary>
	private void buildTowerInstallationUI(GE_BaseTower inTower)
	{
		float initZStack = _zStack;
		
		MGSoundManager.instance.playSoundByName("installPointOpen", false, 0.75f);
		spawnRadialTowerSelectionFrame(inTower);
		
		UIO_TowerBuildBtn buildGatling = addCardToRadialSet<UIO_TowerBuildBtn>("gTowerBtnGatlingLVL1");
		buildGatling.setTower(inTower, GE_GameConst.towerArchType.gatling, "gatling");
		buildGatling.setCost(inTower.getBuildCostForTowerName("gatling"));
			// The tower name rides in the interaction's string value for buildTower, which listens
			// to all phases because it acts on press and on release.
			setObjectInteraction(buildGatling, MGUIInteraction.interactionPhase.all, buildTower, OTTTDAssets.sfx.sfx_buildTower, 1.2f, "gatling");
			buildGatling.updateDisplay();
		
		bool cannonUnlocked = false;
		// A pulse cannon with techLevel 2 stays locked at stored level 2 and unlocks at 3.
		cannonUnlocked = GE_GameData.getTechLevel() > (int)GE_GameData.getFloatValForTower("pulseCannon", "techLevel");
			UIO_TowerBuildBtn buildCannon = addCardToRadialSet<UIO_TowerBuildBtn>(cannonUnlocked ? "gTowerBtnCannonLVL1" : "gIconInGameLock");
			buildCannon.setTower(inTower, GE_GameConst.towerArchType.pulseCannon, "pulseCannon");
			buildCannon.techUnlocked = cannonUnlocked;
			if(cannonUnlocked)
			{
				buildCannon.setCost(inTower.getBuildCostForTowerName("pulseCannon"));
			}
			setObjectInteraction(buildCannon, MGUIInteraction.interactionPhase.all, cannonUnlocked ? new Action<MGUIInteraction>(buildTower) : new Action<MGUIInteraction>(btnLocked), OTTTDAssets.sfx.sfx_buildTower, 1.2f, "pulseCannon");		
			buildCannon.updateDisplay();
			
		bool rocketUnlocked = false;
		rocketUnlocked = GE_GameData.getTechLevel() > (int)GE_GameData.getFloatValForTower("rocket", "techLevel");
			UIO_TowerBuildBtn buildRocket = addCardToRadialSet<UIO_TowerBuildBtn>(rocketUnlocked ? "gTowerBtnRocketLVL1" : "gIconInGameLock");
			buildRocket.setTower(inTower, GE_GameConst.towerArchType.rocket, "rocket");
			buildRocket.techUnlocked = rocketUnlocked;
			if(rocketUnlocked)
			{
				buildRocket.setCost(inTower.getBuildCostForTowerName("rocket"));
			}
			setObjectInteraction(buildRocket, MGUIInteraction.interactionPhase.all, rocketUnlocked ? new Action<MGUIInteraction>(buildTower) : new Action<MGUIInteraction>(btnLocked), OTTTDAssets.sfx.sfx_buildTower, 1.2f, "rocket");		
			buildRocket.updateDisplay();		
		
		bool shockUnlocked = false;
		shockUnlocked = GE_GameData.getTechLevel() > (int)GE_GameData.getFloatValForTower("shock", "techLevel");
			UIO_TowerBuildBtn buildShock = addCardToRadialSet<UIO_TowerBuildBtn>(shockUnlocked ? "gTowerBtnShockLVL1" : "gIconInGameLock");
			buildShock.setTower(inTower, GE_GameConst.towerArchType.shock, "shock");
			buildShock.techUnlocked = shockUnlocked;
			if(shockUnlocked)
			{
				buildShock.setCost(inTower.getBuildCostForTowerName("shock"));
			}
			setObjectInteraction(buildShock, MGUIInteraction.interactionPhase.all, shockUnlocked ? new Action<MGUIInteraction>(buildTower) : new Action<MGUIInteraction>(btnLocked), OTTTDAssets.sfx.sfx_buildTower, 1.2f, "shock");		
			buildShock.updateDisplay();			
		
		// Final spacing pass after all four buttons exist, which puts them on the diagonals.
		reOrganizeRadialItems();
		flipRadialItems();
		
		_selRing.transform.localScale = Vector3.one * 0.1f;
		_zStack = initZStack;
	}
	
	/// <summary>
	/// Maintenance menu with hand-placed buttons: upgrade at -45 degrees on the default 150 radius,
	/// sell at 1.23 radians and repair at 0.29 radians on a 115 radius, sell being left out in
	/// tutorial mode. Specialisation buttons follow, then the graphics are flipped and _zStack
	/// restored.
	/// </summary>
	private void buildTowerMaintenanceUI(GE_BaseTower inTower)
	{
		float initZStack = _zStack;
		
		spawnRadialTowerSelectionFrame(inTower);
		MGSoundManager.instance.playSoundByName("installPointOpen", false, 0.75f);
		
		UIO_TowerUpgradeBtn btnUpgrade = addCardToRadialSet<UIO_TowerUpgradeBtn>("gIconUpgrade", true, -MathLib.R45);
		btnUpgrade.setTower(inTower, GE_GameConst.towerArchType._auto, "");
		btnUpgrade.updateDisplay();
		setObjectInteraction(btnUpgrade, MGUIInteraction.interactionPhase.up, upgradeTower, OTTTDAssets.sfx.sfx_buildTower, 1.1f);


		
		
		if(!GE_GameMap.instance.tutorialMode)
		{		
			UIO_TowerSellBtn btnSell = addCardToRadialSet<UIO_TowerSellBtn>("gTowerBuildSellIcon", true, 1.23f, 115);
			btnSell.frameType = UIO_RadialMenuItem_Base.ENUM_FrameType.small;
			
			btnSell.capsuleYOffset = -38;
			btnSell.setTower(inTower, GE_GameConst.towerArchType._auto, "");
			btnSell.updateDisplay();
			setObjectInteraction(btnSell, MGUIInteraction.interactionPhase.up, sellTower, OTTTDAssets.sfx.sfx_uiCoins);
		}
		
		UIO_TowerRepairBtn btnRepair = addCardToRadialSet<UIO_TowerRepairBtn>("gTowerBuildRepairIcon", true, 0.29f, 115);
		btnRepair.frameType = UIO_RadialMenuItem_Base.ENUM_FrameType.small;
		
		btnRepair.capsuleYOffset = -38;
		btnRepair.setTower(inTower, GE_GameConst.towerArchType._auto, "");
		btnRepair.updateDisplay();
		setObjectInteraction(btnRepair, MGUIInteraction.interactionPhase.up, repairTower, OTTTDAssets.sfx.sfx_buildTower);
		

		string towerIconPath;
		int techLvlReq;
		float numberOfUpgradeButtonsBefore = 0;
		// i runs 1 and 2, reading transformLinkB and transformLinkC; i is also the upgrade cost
		// slot, the button's typeSlot and the interaction's int value.
		for(int i = 1; i< 3; i++)
		{
			string typeslot = "transformLinkA";
			if(i == 1) { typeslot = "transformLinkB"; }
			if(i == 2) { typeslot = "transformLinkC"; }
			// Empty link slots are skipped and do not advance the angle, so buttons fill -135
			// degrees first, then -225: with B empty and C set, C sits at -135.
			if(GE_GameData.getStringValForTower(inTower.towerIDName, typeslot) != "")
			{
				techLvlReq = (int)GE_GameData.getFloatValForTower(GE_GameData.getStringValForTower(inTower.towerIDName, typeslot), "techLevel");
				// Locked specialisations show the lock icon, get no cost and call btnLocked, using
				// the same tech test as the build menu.
				towerIconPath = GE_GameData.getTechLevel() > techLvlReq ? GE_GameData.getStringValForTower(GE_GameData.getStringValForTower(inTower.towerIDName, typeslot), "icon") : "gIconInGameLock";
				UIO_TowerUpgradeBtn upgradeSpecBtnA = addCardToRadialSet<UIO_TowerUpgradeBtn>(towerIconPath, true, -MathLib.R135 - (numberOfUpgradeButtonsBefore * MathLib.R90));
				upgradeSpecBtnA.setTower(inTower, GE_GameConst.towerArchType._auto, "");
				
				bool unlock = GE_GameData.getTechLevel() > (int)GE_GameData.getFloatValForTower(GE_GameData.getStringValForTower(inTower.towerIDName, typeslot), "techLevel");
				upgradeSpecBtnA.techUnlocked = unlock;
				if(unlock) { upgradeSpecBtnA.setCost(inTower.getUpgradeCost(i)); }
				upgradeSpecBtnA.typeSlot = i;
				upgradeSpecBtnA.updateDisplay();		
				setObjectInteraction(upgradeSpecBtnA, MGUIInteraction.interactionPhase.all, unlock ? new Action<MGUIInteraction>(towerSpecialize) : new Action<MGUIInteraction>(btnLocked), OTTTDAssets.sfx.sfx_uiNotice, 1.5f, "", i);
				numberOfUpgradeButtonsBefore++;

				upgradeSpecBtnA.gameObject.AddComponent<UI_Transition_Item>().SetFadeMove(0f, new Vector2(0, 16f), 0.8f, 0.15f);
			}
		}
		
		// Only flipping here, since every button was placed by hand.
		flipRadialItems();
		_zStack = initZStack;
		_selRing.transform.localScale = Vector3.one * 0.1f;
		
	}
	
	private void btnLocked(MGUIInteraction uiInteraction)
	{
		
	}
	


	
	/// <summary>
	/// Build button handler. Returns while paused or if the button is disabled. On press it calls
	/// installTurretByName on the selected tower. On release, if nothing is pending, it reads the
	/// cost, starts the installation and stores the returned deployment, spends the cost truncated
	/// to int (125.7 spends 125), deselects units so Update clears the menu, and reports the build.
	/// </summary>
	private void buildTower(MGUIInteraction uiInteraction)
	{
		if(GE_Main.instance.isPaused()) { return; }// paused time - no UI
		
		UIO_TowerBuildBtn btn = (UIO_TowerBuildBtn)uiInteraction.parentObj;
		if(!btn.btnEnabled)
		{ return; }
		
		if(uiInteraction.currentPhase == MGUIInteraction.interactionPhase.down)
		{
			GE_BaseTower tObj = (_unitTargetForSelectionUI as GE_BaseTower);
			tObj.installTurretByName(uiInteraction.stringVal);
			MGSoundManager.instance.playSoundByName("lockon2", false, 0.5f);

		}
		if(uiInteraction.currentPhase == MGUIInteraction.interactionPhase.up)
		{
			
			GE_BaseTower tObj = (_unitTargetForSelectionUI as GE_BaseTower);
			if(tObj != null)
			{
			
				// A tower with a deployment already pending is neither charged nor rebuilt.
				if(tObj.pendingDeployment == null)
				{
					float tObjCost = tObj.getBuildCostForTowerName(uiInteraction.stringVal);
					tObj.pendingDeployment = GE_GameMap.instance.setTowerInstallationInMotion(tObj, uiInteraction.stringVal);

					GE_GameMap.instance.spendBuildMoney((int)tObjCost);
					GE_SubSys_UnitManager.instance.deselectUnits();
					
					MGSoundManager.instance.playSoundByName("complex2", false, 0.5f);

					GE_GameMap.instance.TowerBuilt(tObj.towerType);
				}
			}
			else
			{
				Debug.LogError("buildTower > can't cast _unitTargetForSelectionUI as GE_BaseTower - _unitTargetForSelectionUI: " + _unitTargetForSelectionUI);
			}
		}
	}
	
	/// <summary>
	/// Upgrade handler, acting on release only. Spends getUpgradeCost(-1), starts the installation
	/// with the upgrade flag, and reports achievements with the tower's current level, adding one
	/// for disruptorchet towers. The sound and deselection happen even when the target is not a
	/// tower.
	/// </summary>
	private void upgradeTower(MGUIInteraction uiInteraction)
	{
		if(uiInteraction.currentPhase == MGUIInteraction.interactionPhase.up)
		{
			UIO_TowerUpgradeBtn btn = (UIO_TowerUpgradeBtn)uiInteraction.parentObj;
			if(btn == null)
			{
				Debug.LogError("> upgradeTower(): btn is not type UIO_TowerUpgradeBtn");
				return;
			}
			if(!btn.btnEnabled)
			{ return; }
			
			GE_BaseTower tObj = (_unitTargetForSelectionUI as GE_BaseTower);
			if(tObj != null)
			{
				GE_GameMap.instance.spendBuildMoney((int)tObj.getUpgradeCost(-1));
				
				GE_GameMap.instance.setTowerInstallationInMotion(tObj, "", true);
				
				AchievementManager.AchievementTowerUpgraded(tObj.getCurrentLevel());
				if(tObj.towerType == GE_GameConst.towerArchType.disruptorchet)
				{
					AchievementManager.AchievementDeathbeamerUpgraded(tObj.getCurrentLevel());
				}
				GE_GameMap.instance.TowerUpgraded();

			}
			else
			{
				Debug.LogError("can't upgrade tower, selection target is not a tower");
			}
			MGSoundManager.instance.playSoundByName("complex2", false, 0.5f);
			GE_SubSys_UnitManager.instance.deselectUnits();
		}
	}
	
	/// <summary>
	/// Specialisation handler: the interaction's int value is the link slot set by
	/// buildTowerMaintenanceUI, used both for the cost and for setTowerInstallationInMotion.
	/// </summary>
	private void towerSpecialize(MGUIInteraction uiInteraction)
	{
		if(uiInteraction.currentPhase == MGUIInteraction.interactionPhase.up)
		{
			UIO_TowerUpgradeBtn btn = (UIO_TowerUpgradeBtn)uiInteraction.parentObj;
			if(btn == null)
			{
				Debug.LogError("> upgradeTower(): btn (" + uiInteraction.parentObj + ")is not type UIO_TowerUpgradeBtn");
				return;
			}
			if(!btn.btnEnabled)
			{ return; }
			
			GE_BaseTower tObj = (_unitTargetForSelectionUI as GE_BaseTower);
			if(tObj != null)
			{
				GE_GameMap.instance.spendBuildMoney((int)tObj.getUpgradeCost(uiInteraction.intVal));
				
				GE_GameMap.instance.setTowerInstallationInMotion(tObj, "", false, true, uiInteraction.intVal);
			
			}
			else
			{
				Debug.LogError("can't upgrade tower, selection target is not a tower");
			}
			MGSoundManager.instance.playSoundByName("complex2", false, 0.5f);
			GE_SubSys_UnitManager.instance.deselectUnits();
		}
	}
	
	/// <summary>
	/// Sell handler, registered for release only, so it has no phase check. Credits the sell value
	/// truncated to int, sells the tower and deselects.
	/// </summary>
	private void sellTower(MGUIInteraction uiInteraction)
	{
		UIO_TowerSellBtn btn = (UIO_TowerSellBtn)uiInteraction.parentObj;
		if(btn == null)
		{
			Debug.LogError("> sellTower(): btn is not type UIO_TowerSellBtn");
			return;
		}
		if(!btn.btnEnabled)
		{ return; }
		
		GE_BaseTower tObj = (_unitTargetForSelectionUI as GE_BaseTower);
		if(tObj != null)
		{
			GE_GameMap.instance.giveBuildMoney((int)tObj.getSellValue());
			tObj.sell();
		}
		else
		{
			Debug.LogError("can't sell tower, selection target is not a tower");
		}
		GE_SubSys_UnitManager.instance.deselectUnits();
	}
	
	/// <summary>
	/// Repair handler. When the cost exceeds the money, all money goes to a partial repair: cost
	/// 200 with 50 available calls repair with 0.25 at the quieter volume. Otherwise it pays the
	/// truncated cost and repairs with 1. Units stay selected, so the menu remains open.
	/// </summary>
	private void repairTower(MGUIInteraction uiInteraction)
	{
		UIO_TowerRepairBtn btn = (UIO_TowerRepairBtn)uiInteraction.parentObj;
		if(btn == null)
		{
			Debug.LogError("> sellTower(): btn is not type UIO_TowerRepairBtn");
			return;
		}
		if(!btn.btnEnabled)
		{ return; }
		
		GE_BaseTower tObj = (_unitTargetForSelectionUI as GE_BaseTower);
		if(tObj != null)
		{
			float repairCost = tObj.getRepairCost();
			if(repairCost > GE_GameMap.instance.buildMoney)
			{
				float pctRepair = GE_GameMap.instance.buildMoney / tObj.getRepairCost();
				GE_GameMap.instance.spendAllBuildMoney();
				tObj.repair(pctRepair, true);
				MGSoundManager.instance.playSoundByName("towerRepair", false, 0.45f);
			}
			else
			{
				GE_GameMap.instance.spendBuildMoney((int)tObj.getRepairCost());
				tObj.repair(1, true);
				MGSoundManager.instance.playSoundByName("towerRepair", false, 0.9f);
			}
		}
		else
		{
			Debug.LogError("can't repair tower, selection target is not a tower");
		}
		
	}
	
	/// <summary>
	/// Creates a portrait card for a hero and stacks it below the previous ones along the left
	/// edge. Card and hero are linked both ways, and the touch area is a rectangle three quarters
	/// the size of the card's side frame.
	/// </summary>
	public void addHeroCard(GE_BaseHero inHero)
	{
		_zStack = -150;
		
		UIO_HeroCard card = createObjectFromPrefab(OTTTDAssets.instance.ui_heroPortrait) as UIO_HeroCard;
		if(_heroUIContainer == null)
		{
			_heroUIContainer = new GameObject("heroUIContainer");
			_heroUIContainer.transform.parent = transform;
			// Set from the first card's size.
			_heroUIContainerCornerPin = new Vector3(card.w / 2f, -(card.h / 2f), 0);
			_heroUIContainer.transform.position = new Vector3(leftBorder + _heroUIContainerCornerPin.x, topBorder + _heroUIContainerCornerPin.y, -50);
		}
		
		inHero.heroCard = card;
		card.heroUnit = inHero;
		_heroCardIndex++;
		
		
		
		card.heroPortraitsprite = createSpriteNamed(inHero.datafile.getPortraitSprite());
		card.heroPortraitsprite.transform.parent = card.portraitGraphicContainer.transform;
		card.heroPortraitsprite.transform.localPosition = Vector3.zero;
		card.heroPortraitsprite.transform.localScale = Vector3.one * 0.8f;
		card.setFrame();

		// Each card sits 10 in from the left edge; the first one's y is topBorder - 10 - h +
		// portrait.h2 + 5, and each later one is h + 5 lower.
		card.x = leftBorder + card.w / 2 + 10;
		card.y = topBorder - 10 - card.h + card.heroPortraitsprite.h2 - _cardYStack + 5;
		_cardYStack += card.h + 5;
		
		Rect fillBounds;
		fillBounds = new Rect();
		fillBounds.width = card._sideFrame.w * 0.75f;
		fillBounds.height = card._sideFrame.h * 0.75f;
		
		// The rectangle is centred on the card position moved 0.6 of the way along the side
		// frame's local offset.
		fillBounds.center = card.transform.position + card._sideFrame.transform.localPosition * 0.6f;
		// The int value is the card's index in _heroCards before it is added.
		setObjectInteraction(card, MGUIInteraction.interactionPhase.all, selectHeroFromPortrait, fillBounds, null, "", _heroCards.Count);
		
		_heroCards.Add(card);
	}
	
	
	/// <summary>
	/// Adds a card for each active ability to the hero's portrait card, so addHeroCard must have
	/// run first to set inHero.heroCard.
	/// </summary>
	public void addHeroAbilityCards(GE_BaseHero inHero)
	{
		foreach(GE_BaseActiveAbility ability in inHero.getActiveAbilities())
		{
			UIO_ActiveAbilityCard abilityCard = createCustomObject<UIO_ActiveAbilityCard>("ability");
			abilityCard.setFrame();
			abilityCard.ability = ability;
			abilityCard.cardOwner =	inHero;		
			abilityCard.transform.parent = inHero.heroCard.transform;
			abilityCard.lx = 0;
			
			// The first ability goes into slot A just above the portrait. The second goes into
			// slot B one card height plus 15 further up. A third would overwrite slot B.
			if(inHero.heroCard.abilityCardA == null)
			{
				abilityCard.ly = inHero.heroCard.heroPortraitsprite.ly + inHero.heroCard.heroPortraitsprite.h2 + abilityCard.h2 + 15;
			}
			else
			{
				abilityCard.ly = inHero.heroCard.heroPortraitsprite.ly + inHero.heroCard.heroPortraitsprite.h2 + abilityCard.h2 + abilityCard.h + 15 + 15;
			}
			
			if(inHero.heroCard.abilityCardA == null)
			{	
				inHero.heroCard.abilityCardA = abilityCard;
			}
			else
			{
				inHero.heroCard.abilityCardB = abilityCard;
			}
			
			// Skill icon and hidden cancel icon sit 10 units in front of the card and move with
			// it.
			MGBaseObject ico = createSpriteNamed(abilityCard.ability.getSkillIcon());
			ico.transform.parent = abilityCard.transform;
			abilityCard.effectIcon = ico;
			ico.transform.position = abilityCard.transform.position + new Vector3(0, 0, -10);
			ico.transform.localScale = Vector3.one * 0.75f;
			
			MGBaseObject cancelSpr = createSpriteNamed("gAbilityIconCancel");
			cancelSpr.transform.parent = abilityCard.transform;
			abilityCard.cancelIcon = cancelSpr;
			cancelSpr.transform.position = abilityCard.transform.position + new Vector3(0, 0, -10);
			cancelSpr.visible = false;
			_abilityCards.Add(abilityCard);
			// Abilities that need a target are only prepared on tap; the rest fire at once.
			if(abilityCard.ability.requiresTarget)
			{
				setObjectInteraction(abilityCard, MGUIInteraction.interactionPhase.up, prepAbility, OTTTDAssets.sfx.sfx_useAbility);
			}
			else
			{
				setObjectInteraction(abilityCard, MGUIInteraction.interactionPhase.up, executeAbility, OTTTDAssets.sfx.sfx_uiNegative);
			}
		}
	}
	
	
	/// <summary>
	/// Drags do two jobs before the base class handles the move. On the hero-died popup the model
	/// turns about its vertical axis by the horizontal delta, 12 units of movement turning it 12
	/// degrees, with the weapon matched to the body. While a portrait is held, the touch is raycast
	/// against the UI layer; landing on another hero card selects both heroes without deselecting,
	/// so a slide across portraits builds a group.
	/// </summary>
	public override bool handleMoved(Vector3 tVec, Vector3 tPosition)
	{
		if(_deadHero != null)
		{
			if(_dragPending)
			{
			}
			
			
			if(_heroDrag && _deadHero != null)
			{
				_deadHero.setCurrentTurnRotation(Quaternion.Euler(_deadHero.getCurrentTurnRotation().eulerAngles - Vector3.up * tVec.x));
				_deadHero.setCurrentWeaponRotation(_deadHero.getCurrentTurnRotation());
			}
		}
		if(_portraitObjDown != null)
		{
			Ray clickRay = _parentSystem.currentCam.ScreenPointToRay(tPosition); 
			RaycastHit rayHit;
			// Bit mask for the UI layer only.
			int layerBitFlag = 1 << LayerMask.NameToLayer("UI");
			if (Physics.Raycast(clickRay, out rayHit, float.MaxValue, layerBitFlag))
			{
				// Hit colliders are matched to registered interactions by name.
				if(_interactions.ContainsKey(rayHit.collider.name))
				{
					MGUIInteraction uiResp = _interactions[rayHit.collider.name];
					UIO_HeroCard heroTarget = (uiResp.parentObj as UIO_HeroCard);
					if(heroTarget != null)
					{
						if(heroTarget != _portraitObjDown)
						{
							if(!this._portraitObjDown.heroUnit.isSelected) {GE_SubSys_UnitManager.instance.selectUnit(this._portraitObjDown.heroUnit); }
							if(!heroTarget.heroUnit.isSelected) {GE_SubSys_UnitManager.instance.selectUnit(heroTarget.heroUnit); }
						}
					}
				}
			}
		}
		
		
		return base.handleMoved(tVec, tPosition);
	}
	
	public void showInvalidPosition(Vector3 inPosition)
	{
		
	}
	
	/// <summary>
	/// Portrait handler, ignored while paused, for cards without a hero, and for dead heroes.
	/// </summary>
	private void selectHeroFromPortrait(MGUIInteraction uiInteraction)
	{
		if(GE_Main.instance.isPaused()) { return; }// paused time - no UI

		UIO_HeroCard heroCard = uiInteraction.parentObj as UIO_HeroCard;
		if(heroCard == null)
		{
			Debug.LogError("selectHero failed > calling object is not UIO_HeroCard.");
			return;
		}
		if(heroCard.heroUnit == null) { return; }
		if(heroCard.heroUnit.isDead) { return; }
		
		
		// Press marks the card as held so Update draws it down and handleMoved can extend the
		// selection.
		if(uiInteraction.currentPhase == MGUIInteraction.interactionPhase.down)
		{
			heroCard.isCurrentlyDown = true;
			_portraitObjDown = heroCard;	
		}
		
		
		// Release runs the big head count, the double-tap check and the selection toggle.
		if(uiInteraction.currentPhase == MGUIInteraction.interactionPhase.up)
		{
			
			// hero tapping encourage
			if(_lastHeroCardSelected != null && _lastHeroCardSelected == heroCard && _bigHeadTimer > 0)
			{
				_consecSelectionTimes ++;
				
				if(_consecSelectionTimes == 10)
				{
					GE_GameMap.instance.BigHeadMode(heroCard.heroUnit);
				}
			}
			else
			{
				_lastHeroCardSelected = heroCard;
				_consecSelectionTimes = 1;
				_bigHeadTimer = 10;
			}
			
			
			_portraitObjDown = null;
			heroCard.isCurrentlyDown = false;
			
			// Two releases on the same card under 0.5 seconds apart centre the camera on that
			// hero.
			bool doubleTap = false;
			if(_timeSinceLastPortraitTap < 0.5f && _lastTappedItem == heroCard)
			{
					GE_GameMap.instance.targetCameraOnUnit(heroCard.heroUnit, 1);
					doubleTap = true;
			}
			
			// Selects only this hero unless it is already the sole selection; then a single tap
			// deselects it, while a double tap keeps it selected.
			if(!heroCard.heroUnit.isSelected || GE_SubSys_UnitManager.instance.getSelectedUnits().Count > 1)
			{
				GE_SubSys_UnitManager.instance.deselectUnits();
				GE_SubSys_UnitManager.instance.selectUnit(heroCard.heroUnit);
			}
			else if(GE_SubSys_UnitManager.instance.getSelectedUnits().Count == 1 && !doubleTap)
			{
				GE_SubSys_UnitManager.instance.deselectUnits();
			}
			
			
			_timeSinceLastPortraitTap = 0;
			_lastTappedItem = heroCard;
		}
		
		// Releasing outside clears the held state without changing the selection.
		if(uiInteraction.currentPhase == MGUIInteraction.interactionPhase.upOutside)
		{
			_portraitObjDown = null;
			heroCard.setDeselected();
			heroCard.isCurrentlyDown = false;
		}
	}
	
	/// <summary>
	/// First wave button: begins the mission, hurries the first wave and removes the button.
	/// </summary>
	private void beginMission(MGUIInteraction uiInteraction)
	{
		GE_SubSys_MissionManager.instance.beginMission();
		GE_SubSys_MissionManager.instance.hurryWave();
		_btnBringIt.destruct();
		_btnBringIt = null;
	}
	
	/// <summary>
	/// Centres the map camera on the HQ unless paused.
	/// </summary>
	private void hqTap(MGUIInteraction uiInteraction)
	{
		if(GE_Main.instance.isPaused()) { return; }// paused time - no UI
		
		GE_HeroCorpHQ hq = GE_SubSys_UnitManager.instance.getHQ();
		GE_GameMap.instance.targetCameraOnUnit(hq, 1);
	}
	
	/// <summary>
	/// Places a screen object over a map position. The map camera gives pixel coordinates, which
	/// are divided by the viewport scale and shifted by the right and top borders, the same
	/// conversion Update uses for selection items, then moved by inOffset.
	/// </summary>
	public void updateHUDItemLocationOnMapItem(Vector3 mapPosition, MGBaseObject screenObj, Vector3 inOffset, bool keepInframe = true, bool hideIfInCenter = false, bool hideIfOutOfCenter = false)
	{
		if(screenObj == null)
		{
			return;
		}
		
		Vector3 screenPos = GE_GameMap.instance.mapCamera.WorldToScreenPoint(mapPosition);
		Vector3 newPos = new Vector3(screenPos.x /_viewPortScale - rightBorder, screenPos.y /_viewPortScale - topBorder, screenPos.z) + inOffset;
		
		bool isInCenter = true;
		// Any clamp also marks the object as off-centre; without keepInframe the object always
		// counts as centred.
		if(keepInframe) // limit placement within screen boundry
		{
			// The left limit keeps an extra 100 UI-scaled units clear, beyond the object's width.
			// Any clamp marks the item as pushed to the edge (isInCenter false).
			if(newPos.x < leftBorder + screenObj.w + 100 * MGDeviceData.uiScale) 	{ newPos.x = leftBorder + screenObj.w + 100 * MGDeviceData.uiScale; isInCenter = false;}
			if(newPos.x > rightBorder - screenObj.w) 	{ newPos.x = rightBorder - screenObj.w; isInCenter = false;}
			if(newPos.y < bottomBorder + screenObj.h)   { newPos.y = bottomBorder + screenObj.h; isInCenter = false;}
			if(newPos.y > topBorder - screenObj.h)  	{ newPos.y = topBorder - screenObj.h; isInCenter = false;}
		}
		
		// The hide options shrink the object by 10 percent per call and deactivate it below 0.05,
		// which takes 29 calls from scale 1; otherwise the scale closes a tenth of the gap to 1
		// each call, 0.5 to 0.55, and reactivates it. Growing uses the x scale for all axes.
		if(hideIfInCenter == true)
		{
			if(isInCenter == true)
			{
				screenObj.transform.localScale = new Vector3(screenObj.transform.localScale.x * 0.9f, screenObj.transform.localScale.y * 0.9f, screenObj.transform.localScale.z * 0.9f);
				if(screenObj.transform.localScale.x < 0.05f)
				{
					screenObj.gameObject.SetActive(false);
				}
			}
			else
			{
				screenObj.transform.localScale = Vector3.one * (screenObj.transform.localScale.x + (1.0f - screenObj.transform.localScale.x)*0.1f);
				screenObj.gameObject.SetActive(true);
			}
		}
		
		if(hideIfOutOfCenter == true)
		{
			if(isInCenter == false)
			{
				screenObj.transform.localScale = new Vector3(screenObj.transform.localScale.x * 0.9f, screenObj.transform.localScale.y * 0.9f, screenObj.transform.localScale.z * 0.9f);
				if(screenObj.transform.localScale.x < 0.05f)
				{
					screenObj.gameObject.SetActive(false);
				}
			}
			else
			{
				screenObj.transform.localScale = Vector3.one * (screenObj.transform.localScale.x + (1.0f - screenObj.transform.localScale.x)*0.1f);
				screenObj.gameObject.SetActive(true);
			}
		}
		
		// Depth rises by 0.01 per unit of x from a base of -95.
		screenObj.transform.position = new Vector3(newPos.x, newPos.y, -95 + (newPos.x * 0.01f));
	}

	private void setHQInventoryDisplay()
	{
	}
	
	/// <summary>
	/// Hero-died popup: marks the match as not won so the panels are red, freezes game time through
	/// engineTimeScaleMultiplier, and destructs any previous underlay. It shows the hero's 3D
	/// model, an invisible strip that lets the player turn it, a random message and a Continue
	/// button.
	/// </summary>
	public void OpenHeroDiedPanel(GE_HeroDataFile inHeroData)
	{

		_levelWon = false;
		GE_Main.instance.engineTimeScaleMultiplier = 0;
		if(_heroDeadBGUnderlay != null) { _heroDeadBGUnderlay.destruct(); }
		_heroDeadBGUnderlay = createCustomObject<UIO_VariableWidthObject>("gEndLevelBGUnderlay");
		_heroDeadBGUnderlay.LPZ();
		_heroDeadBGUnderlay.z = -300;
		_heroDeadBGUnderlay.initObject("gEndScreenUnderlayMid", "gEndScreenUnderlayMid", "", "", 708, uiBgColor, 0, 0);
		_heroDeadBGUnderlay.transform.localScale = new Vector3(1, 1.925f, 1);
		// gwhiteout
		MGBaseObject whiteOut = createSpriteNamed("gWhiteOut");
		MGMeshUtil.setMeshColorOnGameObject(whiteOut.gameObject, uiColor, false);
		whiteOut.transform.parent = _heroDeadBGUnderlay.transform;
		whiteOut.LPZ();
		whiteOut.transform.localScale = Vector3.one * 10.5f * (MGDeviceData.ratioAdjustedBaseWidth()/MGDeviceData.BASE_WIDTH);
		whiteOut.lz = 1;
		
		
		
		
		setObjectInteraction(whiteOut, MGUIInteraction.interactionPhase.all, doNothing);
		
		
		_OLFrame = createCustomObject<UIO_VariableWidthObject>("gEndLevelBG");
		_OLFrame.initObject("gHeroDiedLeft", "gHeroDiedMid", "", inHeroData.heroName.ToUpper() + " WAS KILLED", 700, uiColor,0,-260, "font_OTTTD_heading");
		_OLFrame.centerText();
		_OLFrame.transform.parent = _heroDeadBGUnderlay.transform;
		_OLFrame.lz = -10;

		// The model comes from the prefab for the hero's class, is flagged as in the UI, given the
		// hero data, equipped, scaled 4 times, turned 180 degrees and moved onto the UI layer with
		// its hit box off.
		_deadHero = createTypedObjectFromPrefab<GE_BaseHero>(OTTTDAssets.instance.getHeroTransformByName(inHeroData.heroClass.ToString()));
			_deadHero.isInUI = true;
			_deadHero.datafile = inHeroData;
			_deadHero.initEquipment();
		_deadHero.transform.parent = _OLFrame.transform;
		_deadHero.transform.position = _OLFrame.transform.position + new Vector3(0, 5, -150);
		_deadHero.transform.localScale = Vector3.one * 4f;
		_deadHero.setCurrentWeaponRotation(Quaternion.Euler(0, 180, 0));
		_deadHero.setCurrentTurnRotation(Quaternion.Euler(0, 180, 0));
		_deadHero.hitBox.enabled = false;
		MGTools.recursiveLayerChange(_deadHero.transform, "UI");
		// Runs the model's Update directly once.
		_deadHero.Update();
		
		
		
		
		
		// Invisible touch field the width of the frame and 60 times the sprite's height, feeding
		// heroDrag.
		MGBaseObject touchField = createSpriteNamed("gWhiteSquare");
		touchField.transform.parent = _OLFrame.transform;
		touchField.transform.localScale = new Vector3(_OLFrame.w / touchField.w, 60, 1);
		touchField.LPZ();
		touchField.ly = _OLFrame.w2 * 0.5f;
		touchField.lz = -25;
		setObjectInteraction(touchField, MGUIInteraction.interactionPhase.all, heroDrag);
		touchField.GetComponent<MeshRenderer>().enabled = false;

		MGSpriteString STipMessage = createCustomObject<MGSpriteString>("heroDeadMessage");
		STipMessage.transform.parent = _OLFrame.transform;
		STipMessage.vertAlignment = MGSpriteString.stringVerticalAlignment.center;
		STipMessage.lineWidth = _OLFrame.w - 50;
		STipMessage.alignment = MGSpriteString.stringAlignment.center;
		STipMessage.setString(GE_GameData.GetRandomHeroDiedMessage(), "font_OTTTD_body", uiColor, true);
		STipMessage.LPZ();
		STipMessage.y = _OLFrame.objTitle.borderBottom - 65;
		
		
		// Continue listens to every phase; closeHeroDiedPopup acts only on release.
		MGBaseObject btnCont = createFittedLabeledRectangularBtn("CONTINUE", OTTTDAssets.gcol_btnOrange, OTTTDAssets.gcol_btnTextLabelDarkBlue, _OLFrame );
		btnCont.transform.parent = _OLFrame.transform;
		btnCont.LPZ();
		btnCont.lx = 0; 
		btnCont.ly = -_OLFrame.h2 + btnCont.h2 + 7.5f;
		setObjectInteraction(btnCont, MGUIInteraction.interactionPhase.all, closeHeroDiedPopup, OTTTDAssets.sfx.sfx_uiPositive, 1.1f);
		
		// transitions
		UI_Transition_Item.TemplatePanel(_OLFrame.gameObject);
		UI_Transition_Item.TemplateTextSlide(_OLFrame.objTitle.transform);
		UI_Transition_Item.TemplateButton(btnCont.gameObject);
		
		
		UI_Transition_Item.Trigger(_OLFrame.gameObject, UI_Transition_Item.eTriggerType.intro);
	}
	
	/// <summary>
	/// Starts the end-of-mission chain. It stores the outcome, reports mission time plus the rating
	/// on a win or the current wave on a loss, and destructs the HUD. Update then plays the win or
	/// fail music, a hero voice line, and at 3 seconds builds the rating panel.
	/// </summary>
	public void setEndMatch (bool won, int inRating, string inRewardLineA, string inRewardLineB, string inRewardLineC, string inRewardIcon = "")
	{
		ResetZStack();
		_levelWon = won;
		GE_GameData.lastLevelLost = !_levelWon;

		TimeSpan time = TimeSpan.FromSeconds (GE_GameMap.instance.MissionDuration);
		
		if(_levelWon == true)
		{
			CALVAVEX_Tracking.Timing("Game_Timing", "Victory", (int)time.TotalMilliseconds, (GE_Main.instance.getLevelNum()+1).ToString("D2") + " - " + GE_Main.instance.getCurrentMap());
			CALVAVEX_Tracking.Event("Game", "Victory", (GE_Main.instance.getLevelNum()+1).ToString("D2") + " - " + GE_Main.instance.getCurrentMap(), inRating);
			
		}else
		{
			
			CALVAVEX_Tracking.Timing("Game_Timing", "Fail", (int)time.TotalMilliseconds, (GE_Main.instance.getLevelNum()+1).ToString("D2") + " - " + GE_Main.instance.getCurrentMap());
			CALVAVEX_Tracking.Event("Game", "Fail", (GE_Main.instance.getLevelNum()+1).ToString("D2") + " - " + GE_Main.instance.getCurrentMap(), GE_SubSys_MissionManager.instance.currentWave);
		}
		
		
		// The HUD is torn down before the sequence flag is raised and the timer zeroed.
		destructObjects();
		_endSequenceMode = true;
		_winSequenceTimer = 0;
		_winRating = inRating;

	}
	
	public void createWinRatingPanel()
	{
		// Zeroing the banner timer makes Update fade out any boss banner; the HUD is then
		// destructed. A win adds a coins and gems strip, then a rating frame, a random bulletin
		// line and a Continue button leading to the experience panel follow.
		_youDefeatedTimer = 0;
		destructObjects();
		
		ResetZStack();

		UIO_VariableWidthObject panelUnderLay = createCustomObject<UIO_VariableWidthObject>("gEndLevelBGUnderlay");
		panelUnderLay.LPZ();
		panelUnderLay.initObject("gEndScreenUnderlayMid", "gEndScreenUnderlayMid", "", "", 508, uiBgColor, 0, 0);
		panelUnderLay.transform.localScale = new Vector3(1, 2, 1);
		panelUnderLay.z = -10f;
		
		// gwhiteout
		MGBaseObject whiteOut = createSpriteNamed("gWhiteOut");
		MGMeshUtil.setMeshColorOnGameObject(whiteOut.gameObject, uiColor, false);
		whiteOut.transform.parent = panelUnderLay.transform;
		whiteOut.transform.localScale = Vector3.one * 10.5f * (MGDeviceData.ratioAdjustedBaseWidth()/MGDeviceData.BASE_WIDTH);
		setObjectInteraction(whiteOut, MGUIInteraction.interactionPhase.all, doNothing);
		whiteOut.lz = 1;
		
		
		_OLFrame = createCustomObject<UIO_VariableWidthObject>("gEndLevelBG");
		_OLFrame.initObject("gEndScreenLeft", "gEndScreenMid", "", (_levelWon ? "MISSION COMPLETE" : "MISSION FAILED"), 500, uiColor,0,0, "font_OTTTD_heading");
		_OLFrame.centerText();
		_OLFrame.transform.parent = panelUnderLay.transform;
		_OLFrame.lz = -10;
		
		// new wincontent
		_endLevelContentHolder = createCustomObject<MGBaseObject>("winContentFrame");
		_endLevelContentHolder.transform.parent = _OLFrame.transform;
		_endLevelContentHolder.lz = -1;
		
		// PREMIUM GEMS
		MGBaseObject winGemSection = null;
		// winGemSection exists only on a win; every later use reads it only when _levelWon is
		// true.
		if(_levelWon == true)
		{
			winGemSection = createSpriteNamed("gWinSplitPanel");
			winGemSection.transform.parent = _endLevelContentHolder.transform;
			winGemSection.LPZ();
			winGemSection.lx = 0;
			winGemSection.y = 155;
			MGMeshUtil.setMeshColorOnGameObject(winGemSection.gameObject, uiColor, false);
			
			
			MGBaseObject coinIcon = createSpriteNamed("gCoinGoldIcon");
			coinIcon.transform.parent = winGemSection.transform;
			coinIcon.LPZ();
			MGSpriteString coinCell = createCustomObject<MGSpriteString>("CoinsAmount");
			coinCell.transform.parent = winGemSection.transform;
			coinCell.LPZ();
			coinCell.alignment = MGSpriteString.stringAlignment.left;
			coinCell.setString("+" + GE_GameMap.instance.CoinsToGive, "font_OTTTD_heading", Color.white, true);
			
			// Coins are centred as a group on the left quarter, icon then amount; gems likewise on
			// the right quarter with a 5 unit gap.
			coinIcon.lx = -(winGemSection.w * 0.25f) - (coinIcon.w2 + coinCell.stringWidth) * 0.5f;
			coinIcon.ly = 0;
			coinCell.lx = coinIcon.lBorderRight;
			coinCell.ly = 0;
			
			
			MGBaseObject gemIcon = createSpriteNamed("gGemIcon");
			gemIcon.transform.parent = winGemSection.transform;
			gemIcon.LPZ();
			 MGSpriteString gemCell = createCustomObject<MGSpriteString>("GemsAmount");
			gemCell.transform.parent = winGemSection.transform;
			gemCell.LPZ();
			gemCell.alignment = MGSpriteString.stringAlignment.left;
			gemCell.setString("+" + GE_GameMap.instance.GemsToGive, "font_OTTTD_heading", Color.white, true);
			gemIcon.lx = (winGemSection.w * 0.25f) - (gemIcon.w2 + gemCell.stringWidth + 5) * 0.5f;
			gemIcon.ly = 0;
			gemCell.lx = gemIcon.lBorderRight + 5;
			gemCell.ly = 0;

		}
		
		
		UIO_RatingFrame ratingBox = createCustomObject<UIO_RatingFrame>("ratingFrame");
		// Width follows the strip on a win and the frame less 40 on a loss; PlayEndLevelMusic is
		// handed over as the frame's callback.
		ratingBox.InitRatingFrame(_levelWon ? winGemSection.w : _OLFrame.w - 40, _winRating, uiColor, true, PlayEndLevelMusic);
		
		
		
		ratingBox.transform.parent = _endLevelContentHolder.transform;
		ratingBox.LPZ();
		ratingBox.lx = 0;
		ratingBox.ly = _levelWon ? winGemSection.borderBottom - ratingBox.h2 + 2 : 115;
		
		MGSpriteString STipMessage = createCustomObject<MGSpriteString>("tipMessage");
		STipMessage.transform.parent = _OLFrame.transform;
		STipMessage.LPZ();
		STipMessage.vertAlignment = MGSpriteString.stringVerticalAlignment.center;
		STipMessage.lineWidth = _OLFrame.w - 50;
		STipMessage.alignment = MGSpriteString.stringAlignment.center;
		STipMessage.setString((_levelWon ? GE_GameData.GetRandomBulletinPropaganda() : GE_GameData.GetRandomBulletinLoss()) , "font_OTTTD_body", uiColor, true);
		
		
		STipMessage.x = 0;   
		// The bulletin sits below the frame top by 0.725 of the frame width on a win and 0.65 on a
		// loss.
		STipMessage.y = _OLFrame.borderTop - _OLFrame.w * (_levelWon ? 0.725f : 0.65f);

		
			MGBaseObject btnCont = createFittedLabeledRectangularBtn("CONTINUE", OTTTDAssets.gcol_btnOrange, OTTTDAssets.gcol_btnTextLabelDarkBlue, _OLFrame );
			btnCont.LPZ();
			btnCont.lx = 0; 
			btnCont.ly = -_OLFrame.h2 + btnCont.h2 + 5;
			
			
			// Win and loss use different interstitials, both only when premiumUnlock is 0; the
			// level-up one is preloaded for setCharactersGainXP.
			if(_levelWon)
			{
				if(MGLocalStorage.getGlobalFloat("premiumUnlock", 0) == 0)
					CALVAVEX_Ads.ShowInterstitial("level_complete", GE_Main.adsShowInterstitialEverySec);
			}
			else
			{
				if(MGLocalStorage.getGlobalFloat("premiumUnlock", 0) == 0)
					CALVAVEX_Ads.ShowInterstitial("level_failed", GE_Main.adsShowInterstitialEverySec);
			}
			CALVAVEX_Ads.CacheInterstitial("level_up"); //the ad used when the user levels up
			
			setObjectInteraction(btnCont, MGUIInteraction.interactionPhase.up, setCharactersGainXP, OTTTDAssets.sfx.sfx_uiPositive, 1.1f);
		
		
		
		
		UI_Transition_Item.TemplatePanel(_OLFrame.gameObject);
		UI_Transition_Item.TemplateTextSlide(_OLFrame.objTitle.transform);
		UI_Transition_Item.TemplateButton(btnCont.gameObject);
		UI_Transition_Item.TemplatePanelContent(UI_Transition_Item.eDir.up, _endLevelContentHolder.gameObject);
		UI_Transition_Item.Trigger(_OLFrame.gameObject, UI_Transition_Item.eTriggerType.intro);
		
		
	}


	/// <summary>
	/// Callback for the rating frame; the int it receives is not read.
	/// </summary>
	void PlayEndLevelMusic(int nothing)
	{
		MGSoundManager.instance.setMusic("music_aftermath", true);
	}
	
	/// <summary>
	/// Experience panel: one row per active hero slot, then the team is saved. Continue returns to
	/// level select and Retry reloads the mission.
	/// </summary>
	private void createCharacterXPPanel()
	{
		destructObjects();
		
		UIO_VariableWidthObject panelUnderLay = createCustomObject<UIO_VariableWidthObject>("gEndLevelBGUnderlay");
		panelUnderLay.initObject("gEndScreenUnderlayMid", "gEndScreenUnderlayMid", "", "", 508, uiBgColor, 0, 0);
		panelUnderLay.transform.localScale = new Vector3(1, 2, 1);
		panelUnderLay.z = -10f;
		
		// gwhiteout
		MGBaseObject whiteOut = createSpriteNamed("gWhiteOut");
		MGMeshUtil.setMeshColorOnGameObject(whiteOut.gameObject, uiColor, false);
		whiteOut.transform.parent = panelUnderLay.transform;
		whiteOut.transform.localScale = Vector3.one * 10.5f * (MGDeviceData.ratioAdjustedBaseWidth()/MGDeviceData.BASE_WIDTH);
		setObjectInteraction(whiteOut, MGUIInteraction.interactionPhase.all, doNothing);
		whiteOut.lz = 1;
		
		
		_OLFrame = createCustomObject<UIO_VariableWidthObject>("gEndLevelBG");
		_OLFrame.initObject("gEndScreenLeft", "gEndScreenMid", "", "EXPERIENCE GAINED", 500, uiColor,0,0, "font_OTTTD_heading");
		_OLFrame.centerText();
		_OLFrame.transform.parent = panelUnderLay.transform;
		_OLFrame.lz = -10;
		
		_endLevelContentHolder = createCustomObject<MGBaseObject>("winContentFrame");
		_endLevelContentHolder.transform.parent = _OLFrame.transform;
		_endLevelContentHolder.lz = -1;
		
		float xpYPos = 127;
		List<GameObject> transitionBoard = new List<GameObject>();
		for(int i = 0; i < 3; i++)
		{
			// Tutorial missions only list the first slot; a slot index of -1 means the slot is
			// empty.
			if(GE_GameMap.instance.tutorialMode && i != 0) { continue; }
			int activeTeamIndex = -1;
			
			switch(i)
			{
				case 0:
					activeTeamIndex = GE_GameData.getActiveHeroSlot1();
					break;
				case 1:
					activeTeamIndex = GE_GameData.getActiveHeroSlot2();
					break;
				case 2:
					activeTeamIndex = GE_GameData.getActiveHeroSlot3();
					break;
			}
		
			if(activeTeamIndex != -1)
			{				
				GE_HeroDataFile heroTarget = GE_GameData.getHeroTeam()[activeTeamIndex];
				if(heroTarget != null)
				{
					// Living heroes and those who died during this mission get a row, but only
					// living ones receive XP; a hero already dead before the mission is left out.
					if(!heroTarget.IsDead || heroTarget._diedDuringMission)
					{
						UIO_HeroXpGainCell xpCell = createCustomObject<UIO_HeroXpGainCell>("Hero XP Cell");
						xpCell.initGridCell(heroTarget, uiColor, _OLFrame.w * 0.95f, GE_GameMap.instance.XpToGive);
						xpCell.transform.parent = _endLevelContentHolder.transform;
						xpCell.LPZ();
						xpCell.ly = xpYPos;
						
						
						// Rows run down from y 127, each its own height plus 7 below the last.
						xpYPos -= xpCell.h + 7;
						transitionBoard.Add(xpCell.gameObject);
						
						if(!heroTarget.IsDead)
						{
							// give xp
							heroTarget.giveXP(GE_GameMap.instance.XpToGive);
						}
					}
				}
			}
		}
		
		// Team data is saved and storage flushed once, after all XP is given.
		GE_GameData.dataSave_heroTeam();
		MGLocalStorage.saveAll();

		UI_Transition_Item.TemplatePanelContent(UI_Transition_Item.eDir.up,transitionBoard.ToArray());
		
		MGBaseObject btnCont = createFittedLabeledRectangularBtn("CONTINUE", OTTTDAssets.gcol_btnOrange, OTTTDAssets.gcol_btnTextLabelDarkBlue, _OLFrame , true);
		btnCont.LPZ();
		btnCont.lx = _OLFrame.w2 - btnCont.w2 - 5;
		btnCont.ly = -_OLFrame.h2 + btnCont.h2 + 5;
		
		MGBaseObject btnResume = createFittedLabeledRectangularBtn("RETRY", OTTTDAssets.gcol_btnBlue, OTTTDAssets.gcol_btnTextLabelDarkBlue, _OLFrame , true);
		btnResume.LPZ();
		// Retry mirrors Continue across the frame's centre.
		btnResume.lx = -btnCont.lx;
		btnResume.ly = btnCont.ly;
		setObjectInteraction(btnCont, MGUIInteraction.interactionPhase.all, endScreenContinue, OTTTDAssets.sfx.sfx_uiPositive, 1.1f);
		setObjectInteraction(btnResume, MGUIInteraction.interactionPhase.up, restartGame, OTTTDAssets.sfx.sfx_uiPositive, 1.1f);
		
		UI_Transition_Item.TemplatePanel(_OLFrame.gameObject);
		UI_Transition_Item.TemplateTextSlide(_OLFrame.objTitle.transform);
		UI_Transition_Item.TemplateButton(btnCont.gameObject);
		UI_Transition_Item.TemplateButton(btnResume.gameObject, false, 0.6f);

		
		UI_Transition_Item.Trigger(_OLFrame.gameObject, UI_Transition_Item.eTriggerType.intro);
	}
	
	/// <summary>
	/// Highlights the hero's portrait, if it has one.
	/// </summary>
	public void setSelectedHeroUI(GE_BaseHero inHero)
	{
		if(inHero.heroCard != null)
		{
			inHero.heroCard.setSelected();
		}
	}
	/// <summary>
	/// Continue on the rating panel: builds the experience panel, then may show the level-up
	/// interstitial.
	/// </summary>
	public void setCharactersGainXP(MGUIInteraction uiInteraction)
	{
		createCharacterXPPanel();
		
		if(MGLocalStorage.getGlobalFloat("premiumUnlock", 0) == 0)
			CALVAVEX_Ads.ShowInterstitial("level_up", GE_Main.adsShowInterstitialEverySec);
	}

	
	
	/// <summary>
	/// Revives the hero named in the interaction's string value if the gems cover the cost, then
	/// closes the popup with the same release interaction so its phase check passes.
	/// </summary>
	public override void reviveHero(MGUIInteraction uiInteraction)
	{
		if(uiInteraction.currentPhase == MGUIInteraction.interactionPhase.up)
		{
			GE_HeroDataFile hero = GE_GameData.getHeroByName(uiInteraction.stringVal);
			if(hero == null)
			{
				return;
			}
			if(GE_GameData.getNumGems() >= hero.GetReviveCost())
			{
				MGSoundManager.instance.playSoundObj(OTTTDAssets.sfx.sfx_uiSkillUp, false);
				GE_GameData.spendGems(hero.GetReviveCost());
				hero.ReviveHero() ;
				
				this.closeHeroDiedPopup(uiInteraction);
				
			}
		}
	}
	
	
		
	/// <summary>
	/// Acts on release only: destructs the underlay, which parents the frame and model, and
	/// restores the time multiplier to 1.
	/// </summary>
	public void closeHeroDiedPopup(MGUIInteraction uiInteraction)
	{
		if(uiInteraction.currentPhase == MGUIInteraction.interactionPhase.up)
		{
			_heroDeadBGUnderlay.destruct();
			_deadHero = null;
			GE_Main.instance.engineTimeScaleMultiplier = 1;
		}
	}
	
	private void endScreenContinue(MGUIInteraction uiInteraction)
	{
		if(uiInteraction.currentPhase == MGUIInteraction.interactionPhase.up)
		{
			// After winning level index 4, reported as 05, the review prompt appears once and the
			// asked flag is stored.
			if(_levelWon && GE_Main.instance.getLevelNum() == 4 && !GE_GameData.getAskedToReview())
			{
				CALVAVEX_Etc.AskForReview("GREAT VICTORY!", "Heroes love ratings (especially good ones), please take a moment to share your opinion and rate us. We value your contribution Soldier.");
				GE_GameData.setAskedToReview(true);
			}
			
			CALVAVEX_Tracking.Event("Game", "Continue", (GE_Main.instance.getLevelNum()+1).ToString("D2") + " - " + GE_Main.instance.getCurrentMap());
			
			GE_Main.instance.closeGame();
		
			UI_MenuSystem.instance.openUIScreen("levelSelect");
			
		}
	}
	
	/// <summary>
	/// Fires an untargeted ability only when the card's timerP is exactly 1 and the ability has a
	/// hero, passing the hero's position and the tap position.
	/// </summary>
	private void executeAbility(MGUIInteraction uiInteraction)
	{
		UIO_ActiveAbilityCard btn = (uiInteraction.parentObj as UIO_ActiveAbilityCard);
		if(btn != null)
		{
			if(btn.timerP == 1 && btn.ability != null && btn.ability.heroUnit != null)
			{
				btn.ability.executeActiveEffect(btn.ability.heroUnit.transform.position, uiInteraction.screenPosition);
			}
			return;
		}
	}
	
	
	private void hurryWave(MGUIInteraction uiInteraction)
	{
		GE_SubSys_MissionManager.instance.hurryWave();
		_btnBringIt.destruct();
		_btnBringIt = null;
		
	}
	
	/// <summary>
	/// Prepares a targeted ability. If the first selected unit is not the card's owner, all units
	/// are deselected first; HQ inventory cards take the second branch.
	/// </summary>
	private void prepAbility(MGUIInteraction uiInteraction)
	{
		
		UIO_ActiveAbilityCard card = uiInteraction.parentObj as UIO_ActiveAbilityCard;
		
		if(GE_SubSys_UnitManager.instance.getSelectedUnits().Count > 0)
		{
			if(card.cardOwner != GE_SubSys_UnitManager.instance.getSelectedUnits()[0])
			{
				GE_SubSys_UnitManager.instance.deselectUnits();
			}
		}
		
		if(card != null)
		{
			GE_SubSys_UnitManager.instance.prepAbility(card.ability);
			return;
		}
		
		UIO_HQInventoryCard cardHQ = (uiInteraction.parentObj as UIO_HQInventoryCard);
		if(cardHQ != null)
		{
			GE_SubSys_UnitManager.instance.prepAbility(cardHQ.ability);
			return;
		}
	}
	
	/// <summary>
	/// Tracks press and release on the popup's touch field for handleMoved.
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
	/// Per-frame driver: the base update and big head timer always run; while the screen is open it
	/// animates the ring, boss banner, HQ tint, wave button and end sequence, and while unpaused
	/// the message panel, unit panel, cards, cash and selection UI.
	/// </summary>
	public override void Update()
	{
		
		base.Update();
		
		// The big head window counts down even while the screen is closed.
		if(_bigHeadTimer >= 0)
		{
			_bigHeadTimer -= MGTime.deltaTime;
		}
		
		if(_screenOpen == false) { return; }
		if(_selRing != null)
		{
			// Each frame the ring scale closes a delta25 share of the gap to 1.
			_selRing.transform.localScale += (Vector3.one - _selRing.transform.localScale) * MGTime.delta25;
		}
		
		if(_youDefeatedBG != null)
		{
			if(_youDefeatedTimer > 0)
			{
				_youDefeatedTimer -= MGTime.deltaTime;
				
				// Alpha eases toward 0.33 while the timer runs, then toward 0; below 0.01 the
				// banner is destructed.
				_youDefeatedBGColor += (new Color(0, 0, 0, 1) * 0.33f - _youDefeatedBGColor) * MGTime.delta10;
				MGMeshUtil.setMeshColorOnGameObject(_youDefeatedBG.gameObject, _youDefeatedBGColor);
			}
			else
			{
				_youDefeatedBGColor += (new Color(0, 0, 0, 0) * 0.33f - _youDefeatedBGColor) *  MGTime.delta10;
				MGMeshUtil.setMeshColorOnGameObject(_youDefeatedBG.gameObject, _youDefeatedBGColor);
				if(_youDefeatedBGColor.a < 0.01f)
				{
					_youDefeatedBG.destruct();
					_youDefeatedBG = null;
				}
			}
		}
		
		if(_hqLogoOuter != null)
		{
			// Tint is deep blue plus timer times the step to health red: 1 is full red, 0.5
			// halfway, 0 deep blue.
			_hqDMGTimer -= MGTime.deltaP * 0.1f;
			if(_hqDMGTimer < 0)
			{
				_hqDMGTimer = 0;
			}
			MGMeshUtil.setMeshColorOnGameObject(_hqLogoOuter.gameObject, OTTTDAssets.gcol_deepBlue + (OTTTDAssets.gcol_healthRed - OTTTDAssets.gcol_deepBlue) * _hqDMGTimer, false);
		}
		
		
		if(_btnBringIt != null)
		{
			_prerollBringItFlashTimer += MGTime.deltaTime;
			
			if(_prerollBringItFlashTimer > 1)
			{
				_prerollBringItFlashTimer = 0;
				_flash = !_flash;
				
				// The countdown is refreshed only on each flip, once a second, with the rounded
				// wave delay.
				if(_nextWaveTimeDisplay != null)
					_nextWaveTimeDisplay.setString(((int)Mathf.Round(GE_SubSys_MissionManager.instance.currentWaveDelay)).ToString(), "font_OTTTD_subHeading", OTTTDAssets.gcol_btnTextLabelDarkBlue, true);
			}
			
			
			if(_flash)
			{
				if(!_prerollFlash)
				{
					MGMeshUtil.setMeshColorOnGameObject(_btnBringIt.gameObject, OTTTDAssets.gcol_btnBlue + Color.white * 0.4f, false);
					_prerollFlash = true;
				}
			}
			else
			{
				if(_prerollFlash)
				{
					MGMeshUtil.setMeshColorOnGameObject(_btnBringIt.gameObject, OTTTDAssets.gcol_btnBlue, false);
					_prerollFlash = false;
				}
			}
		}
		
		if(_endSequenceMode)
		{
			
			// While the timer is under 0.5 both this block and the next add the frame time, so it
			// advances twice per frame until it passes 0.5, when the win or fail music plays.
			if(_winSequenceTimer < 0.5f)
			{
				_winSequenceTimer += MGTime.deltaTime;
				if(_winSequenceTimer >= 0.5f)
				{ 
					if(_levelWon == true)
					{
						MGSoundManager.instance.playSoundByName("music_win", false, 1);
					}
					else
					{
						MGSoundManager.instance.playSoundByName("music_fail", false, 1);
					}
				}
			}
			
			// Crossing 1.5 plays a victory or defeat line from a random hero, falling back to the
			// first hero if the pick is dead.
			if(_winSequenceTimer < 1.5f)
			{
				_winSequenceTimer += MGTime.deltaTime;
				if(_winSequenceTimer >= 1.5f)
				{
					if(GE_SubSys_UnitManager.instance.getHeroes().Count > 0)
					{
						GE_BaseHero heroTarget = MGTools.getRandomElementFromList<GE_BaseUnit>(GE_SubSys_UnitManager.instance.getHeroes()) as GE_BaseHero;
						if(heroTarget == null || heroTarget.isDead)
						{
							heroTarget = GE_SubSys_UnitManager.instance.getHeroes()[0] as GE_BaseHero;
						}
						
						
						if(heroTarget != null)
						{
							if(_levelWon)
							{
								heroTarget.triggerVictorySound();
							}
							else
							{
								heroTarget.triggerDefeatSound();
							}
						}
					}
				}
			}
			else if(_winSequenceTimer < 3)
			{
				// Between 1.5 and 3 the timer advances normally; crossing 3 builds the rating
				// panel once, after which none of these blocks runs again.
				_winSequenceTimer += MGTime.deltaTime;
				if(_winSequenceTimer >= 3)
				{
					createWinRatingPanel();
				}
			}
		}
		
		GE_GameMap m = GE_GameMap.instance;
		

		// While the mission runs, a wave delay above zero with at least one wave keeps the wave
		// button and countdown alive, creating them if needed; otherwise both are removed. In
		// other mission states they are left as they are.
		if(GE_SubSys_MissionManager.instance.getWaves().Count > -1)
		{
			if(GE_SubSys_MissionManager.instance.getMissionState() == GE_SubSys_MissionManager.missionState.running)
			{
				if(GE_SubSys_MissionManager.instance.currentWaveDelay > 0 && GE_SubSys_MissionManager.instance.getWaves().Count > 0)
				{
					// create
					if(_btnBringIt == null)
					{
						// This copy calls hurryWave and is lined up with the cash frame the same
						// way createScreenArrangement does.
						_btnBringIt = createSpriteNamed("gBringIt");
						if(_cashWaveBG != null) { 
							_btnBringIt.lx = 0;
							_btnBringIt.y = _cashWaveBG.y;
							if(_btnBringIt.borderRight > _cashWaveBG.borderLeft)
							{
								_btnBringIt.x = _cashWaveBG.borderLeft - _btnBringIt.w2 - 20;
							}
						}
						
						setObjectInteraction(_btnBringIt, MGUIInteraction.interactionPhase.up, hurryWave, null, 1.25f);
					}
					
					
					if(_nextWaveTimeDisplay == null)
					{
						_nextWaveTimeDisplay = createCustomObject<MGSpriteString>("time display");
						_nextWaveTimeDisplay.alignment = MGSpriteString.stringAlignment.right;
						// Countdown is right aligned, placed 50 in from the button's left edge and
						// parented so it moves with the button.
						_nextWaveTimeDisplay.x = _btnBringIt.borderLeft + 50;
						_nextWaveTimeDisplay.y = _btnBringIt.y;
						_nextWaveTimeDisplay.transform.parent = _btnBringIt.transform;
						_nextWaveTimeDisplay.setString(((int)Mathf.Round(GE_SubSys_MissionManager.instance.currentWaveDelay)).ToString(), "font_OTTTD_subHeading", OTTTDAssets.gcol_btnTextLabelDarkBlue, true);
					}
				}
				else
				{
					// destruct
					if(_nextWaveTimeDisplay != null)
					{
						_nextWaveTimeDisplay.destruct();
						_nextWaveTimeDisplay = null;
					}
					
					if(_btnBringIt != null)
					{
						_btnBringIt.destruct();
						_btnBringIt = null;
					}
				}
			}
		}
		else
		{
			// destruct
			if(_nextWaveTimeDisplay != null)
			{
				_nextWaveTimeDisplay.destruct();
				_nextWaveTimeDisplay = null;
			}
			
			if(_btnBringIt != null)
			{
				_btnBringIt.destruct();
				_btnBringIt = null;
			}
		}
		
		
		if(!GE_Main.instance.isPaused())
		{
			// Double-tap timer only runs while unpaused.
			_timeSinceLastPortraitTap += MGTime.deltaTime;
			

			
			
			
			if(_HUDMSGSSObj != null && _hudMSGBG != null)
			{
				bool ShowHUDMSGBox = false;
				// Text is chosen each frame: a custom message wins, otherwise the prepared
				// ability's description; with neither, the panel fades out.
				if(_customHUDMSG != string.Empty)
				{
					ShowHUDMSGBox = true;
					_HUDMSGSSObj.setString(_customHUDMSG, OTTTDAssets.font_subHeading, Color.white, true);
				}
				else
				{
					GE_BaseActiveAbility preppedAb =GE_SubSys_UnitManager.instance.getPreppedAbility();
					if(preppedAb != null)
					{
						ShowHUDMSGBox = true;
						_HUDMSGSSObj.setString(preppedAb.preppedDescription, OTTTDAssets.font_subHeading, Color.white, true);
					}
				}
				
				// The timer keeps falling even with no message, so only a fresh value from
				// setCustomHUDMSG or the queue matters.
				_customHUDMSGTimer -= MGTime.deltaTime;
				
				
				if(_customHUDMSGTimer < 0)
				{
					_customHUDMSG = string.Empty;
				}
				
				
				if(ShowHUDMSGBox)
				{
					_hudMSGBG.gameObject.SetActive(true);
					_hudMSGBGFade += MGTime.deltaTime * 5;
					if(_hudMSGBGFade > 1)
					{
						_hudMSGBGFade = 1;
					}
				}
				else
				{
					_hudMSGBGFade -= MGTime.deltaTime * 5;
					if(_hudMSGBGFade < 0)
					{
						_hudMSGBGFade = 0;
						_hudMSGBG.gameObject.SetActive(false);
						
						// Once fully faded with no current message, the queued one is promoted
						// with its own time. A prepared ability keeps the panel up and so delays
						// this.
						if(_customHUDMSG.Length < 1 && _queuedHUDMSG.Length > 0)
						{
							_customHUDMSG  		 = _queuedHUDMSG;
							_customHUDMSGTimer	 = _queuedHUDMSGTimer;
							_queuedHUDMSG 	     = string.Empty;
						}
					}
				}
				
				// Colour is written only when the alpha changed; at 0 the panel is deactivated
				// instead.
				if(_hudMSGBGFade > 0)
				{
					if(_hudMSG_Color.a != _hudMSGBGFade)
					{
						_hudMSG_Color.a = _hudMSGBGFade;
						MGMeshUtil.setMeshColor(_hudMSGBG_mf,_hudMSG_Color);
					}
				}
				
				
			}
			
			
			if(_unitDisplayPanel != null)
			{
				GE_BaseUnit showUnitDataFor = null;
				
				// The unit panel waits until the message panel is fully faded, then shows the one
				// selected unit, else the selected enemy, if it has a weapon and displayUnitInfo
				// is set.
				if(_hudMSGBGFade <=0)
				{
					if(GE_SubSys_UnitManager.instance.getSelectedUnits().Count == 1) { showUnitDataFor = GE_SubSys_UnitManager.instance.getSelectedUnits()[0]; }
					if(showUnitDataFor == null) { showUnitDataFor = GE_SubSys_UnitManager.instance.getSelectedEnemy();}
					if(showUnitDataFor != null)
					{
						if(showUnitDataFor.getWPN() == null || showUnitDataFor.displayUnitInfo == false) { showUnitDataFor = null; }
					}
				}
						
				if(showUnitDataFor != null)
				{
					_unitDisplayPanel.gameObject.SetActive(true);
					_unitDisplayPanel.setUnit(showUnitDataFor);
				}
				else
				{
					_unitDisplayPanel.gameObject.SetActive(false);
				}
			}
			
			// Card style follows unit state every frame: selected over held down over idle.
			for(int i = 0; i < _heroCards.Count; i++)
			{
				UIO_HeroCard card = _heroCards[i];
				if(card.heroUnit.isSelected)
				{
					card.setSelected();
				}
				else if(card.isCurrentlyDown)
				{
					card.setDownState();
				}
				else
				{
					card.setDeselected();
				}
			}
			foreach(UIO_HQInventoryCard card in _hqInventoryCards)
			{
				// HQ cards ease toward x = rightBorder - w/2, keeping y and z.
				card.transform.position += (new Vector3(rightBorder - card.w / 2, card.transform.position.y, card.transform.position.z) - card.transform.position) * MGTime.delta25UI;
			}
			
			
			// Cash is clamped to 0..999999 and shown with thousands separators, 12345 as 12,345;
			// outside a running mission the old figure stays and the check repeats.
			if(_moneyDisplayVal != GE_GameMap.instance.buildMoney)
			{
				if(_moneyDisplayObj != null)
				{
					if(GE_Main.instance.missionRunning())
					{
						_moneyDisplayVal = GE_GameMap.instance.buildMoney;
						_moneyDisplayObj.setString(Mathf.Clamp(_moneyDisplayVal, 0, 999999).ToString("#,##0"), "font_OTTTD_subHeading", Color.white, true);
					}
				}
			}
			
			
			
			// Exactly one selected unit that differs from the last target rebuilds the selection
			// UI for it, and any other count clears it. The target is stored after
			// resetSelectionUI, which nulls it.
			List<GE_BaseUnit> selUnits = GE_SubSys_UnitManager.instance.getSelectedUnits();
			if(selUnits.Count == 1)
			{
				if(_unitTargetForSelectionUI != selUnits[0])
				{
					resetSelectionUI();
					_unitTargetForSelectionUI = selUnits[0];
					if(_unitTargetForSelectionUI is GE_BaseTower)
					{
						setTowerSelection(_unitTargetForSelectionUI as GE_BaseTower);
					}
					if(_unitTargetForSelectionUI is GE_BaseHero)
					{
						setSelectedHeroUI(_unitTargetForSelectionUI as GE_BaseHero);
					}
					if(_unitTargetForSelectionUI is GE_HeroCorpHQ)
					{
						setHQInventoryDisplay();
					}
				}
			}
			else
			{
				if(_unitTargetForSelectionUI != null)
				{
					_unitTargetForSelectionUI = null;
					resetSelectionUI();
				}
			}
			// Selection items follow their map targets at depth -50, using the same screen
			// conversion as updateHUDItemLocationOnMapItem.
			foreach(MGUILayoutItem tStuff in _selectionItems)
			{
				if(tStuff != null && tStuff.snapTarget != null && tStuff.layoutTarget != null)
				{
					Vector3 actualWorldPoint = m.mapCamera.WorldToScreenPoint(tStuff.snapTarget.transform.position);
					tStuff.layoutTarget.transform.position = new Vector3(actualWorldPoint.x / _viewPortScale - rightBorder, actualWorldPoint.y / _viewPortScale - topBorder, -50);
				}
			}
		}
		
		
		// Hides the low-health warning after its deadline; this runs while paused too.
		if(isHQDamageFlashAnimation && _hqWarning != null)
		{
			if(Time.time > timeHQDamageFlashAnimationUntil)
			{
				isHQDamageFlashAnimation = false;
				_hqWarning.visible = false;
			}
		}
		
		
	}
}
