/*
 * Menu system that registers each UI screen under a key and opens screens after a short delay.
 * While a new screen is pending, the current screen is hidden and Loading is true. The switch
 * happens on the second Update, after the background sprite is destroyed. Screen opens are sent to
 * tracking, with gameplay pages named by level and map.
 */
using UnityEngine;

public class UI_MenuSystem : MGCoreSystem {
	public Camera uiCam;
	public Camera uiCam_maskLayers;
	
	private MGBaseObject testSprite;
	private bool showCursorTest = false;
	
	private string _delayedScreenOpenDest;
	private string _delayedScreenInputVal;
	private int _delayedScreenCounter = 0;
	private MGBaseObject _bg;
	
	public static bool fDown = false;
	public static bool rDown = false;
	
	private static UI_MenuSystem _instance = null;
	
	private bool _loading = false;
	public bool Loading
	{
		get { return _loading; }
		set { _loading = value; }
		
	}
	
	public static UI_MenuSystem instance {
		get {
			return _instance;
		}
	}
	
	public override void init(){
		// The instance is set before base.init, so instance is available during base setup.
		_instance = this;
		
		base.init();
		currentCam = uiCam;
		
		// A disabled system keeps its camera but registers no screens.
		if(!enabled){
			return;
		}
		
		// The UI camera sits at z equal to minus its far clip plane. The mask camera copies its
		// position and orthographic size.
		uiCam.transform.position = new Vector3(0, 0, -(uiCam.farClipPlane));
				
		uiCam.orthographicSize = MGUIScreenBase.SCREEN_HEIGHT_HALF;
		
		uiCam_maskLayers.transform.position = uiCam.transform.position;
		uiCam_maskLayers.orthographicSize = uiCam.orthographicSize;
		
		addUIScreen< UI_Screen_PreGameLoading >("preGameLoading");
		addUIScreen< UI_Screen_MainMenu >("mainMenu");
		addUIScreen< UI_Screen_SaveSlot >("saveSlot");  
		addUIScreen< UI_Screen_NewTeamMember >("newTeamMember");  		 
		addUIScreen< UI_Screen_LoadingInterstitial >("loading");		
		addUIScreen< UI_Screen_StoryIntro >("storyIntro");	
		addUIScreen< UI_Screen_ManageTeam >("manageTeam");		
		addUIScreen< UI_Screen_LevelSelect >("levelSelect");	
		addUIScreen< UI_Screen_MissionView >("missionView");
		addUIScreen< UI_Screen_Options >("options");
		addUIScreen< UI_Screen_Credits >("credits");
		addUIScreen< UI_Screen_Gameplay >("gameplay");
		addUIScreen< UI_Screen_IAP >("iAP");
	}
	
	public override void openUIScreen(string dKey, string customInputVal = ""){
		_delayedScreenOpenDest = dKey; 
		_delayedScreenInputVal = customInputVal;
		// Setting the counter to 2 means the base open runs on the second Update after this call.
		// A repeat call before then replaces the destination and restarts the count.
		_delayedScreenCounter = 2;
		
		if(_currentScreen != null){
			_loading = true; 
			_currentScreen.gameObject.SetActive(false);
		}
	}
	
	protected override void trackUIScreen(string screenName){
		if(screenName == "gameplay"){
			// The level index is shown plus one in two digits: index 0 gives "Game - 01 - "
			// followed by the map name.
			CALVAVEX_Tracking.Page("Game - " + (GE_Main.instance.getLevelNum()+1).ToString("D2") + " - " + GE_Main.instance.getCurrentMap());
		}
		else{
			
			CALVAVEX_Tracking.SetDimension(2, string.Empty);
			CALVAVEX_Tracking.Page ("UI " + screenName);
		}
	}
	
	public void CreateBG(){
		if(_bg == null){
			_bg = createSpriteNamed("gBG");
			_bg.transform.parent = transform;
			_bg.z = -1f;
			// The background is scaled to 1.1 times the ratio-adjusted base width, so it overfills
			// the screen.
			_bg.transform.localScale = (Vector3.one*MGDeviceData.ratioAdjustedBaseWidth())/_bg.w*1.1f;
			
			MGMeshUtil.setMeshColorOnGameObject(_bg.gameObject, OTTTDAssets.gcol_bgDarken, false);
		}else if(!_bg.visible){
			_bg.visible = true;
		}
	}
	
	/// <summary>
	/// This only hides the background. The sprite is destroyed in Update when a delayed screen
	/// opens.
	/// </summary>
	public void DestructBG(){
		if(_bg != null && _bg.visible){
			_bg.visible = false;
		}
	}
	
	public override void Update(){
		if(!enabled){
			return;
		}
		
		// When the countdown reaches zero, the background is destroyed and Loading cleared before
		// the base opens the screen.
		if(_delayedScreenCounter > 0){
			_delayedScreenCounter--;
			if(_delayedScreenCounter <= 0){
				if(_bg != null){
					_bg.destruct();
					_bg = null;
				}
				_loading = false;
				base.openUIScreen(_delayedScreenOpenDest, _delayedScreenInputVal);
			}
		}
		
		// Both flags are cleared every enabled Update, just before base.Update runs.
		fDown = false; rDown = false;
		
		base.Update();
	}
}
