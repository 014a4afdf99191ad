using UnityEngine;
using System.Collections;

/// <summary>
/// Application root that the scene starts. It brings up the assets, the menu system and the map,
/// opens the loading screen, and holds what lasts between screens: the selected level and map,
/// the mission state, pause and the game time scales that MGTime multiplies together.
/// </summary>
public class GE_Main : MonoBehaviour
{
	public enum performanceSetting { low, medium, high, extreme }
	
	/// <summary>
	/// Caps ground texture size, shrapnel and camera zoom; low is the cheapest.
	/// </summary>
	public static performanceSetting currentPerformanceSetting = performanceSetting.high;
	
	/// <summary>
	/// Shortest time in seconds between two interstitial ads.
	/// </summary>
	public static float adsShowInterstitialEverySec = 180f;
	
	private static GE_Main _instance;
	
	public OTTTDAssets assets;
	public UI_MenuSystem menuSystem;
	public GE_GameMap gameMap;
	
	/// <summary>
	/// Screen key the purchase screen returns to.
	/// </summary>
	public string iapBackScreen = "mainMenu";
	
	/// <summary>
	/// Prefab name of the level chosen in level select.
	/// </summary>
	public string selectedLevel = string.Empty;
	
	public float baseTimeScale = 1f;
	public float engineTimeScaleMultiplier = 1f;
	public float debugTimeScaleMultiplier = 1f;
	public float pauseTimeScaleMultiplyer = 1f;
	
	private string _currentMap = string.Empty;
	private int _levelNum = 0;
	private bool _paused = false;
	private bool _missionRunning = false;
	
	public static GE_Main instance
	{
		get { return _instance; }
	}
	
	/// <summary>
	/// initialInit comes first: the loading screen needs the instance, the shared sheet and the
	/// heading font. The map is inited in LoadData, once its pools' sprite sheets are loaded.
	/// </summary>
	void Start()
	{
		_instance = this;
		assets.initialInit();
		menuSystem.init();
		menuSystem.openUIScreen("preGameLoading");
	}
	
	/// <summary>
	/// The end of a running mission is checked every frame; missionPass or missionFail stops it.
	/// </summary>
	void Update()
	{
		if(_missionRunning)
		{
			gameMap.checkMissionParameters();
		}
	}
	
	/// <summary>
	/// Coroutine read by the loading screen: it yields int percentages up to 100. Assets take the
	/// first half and game data the second; then achievements load and the stored sound options
	/// are applied.
	/// </summary>
	public IEnumerator LoadData()
	{
		yield return 0;
		
		IEnumerator assetsLoading = assets.init();
		while(assetsLoading.MoveNext())
		{
			yield return (int)assetsLoading.Current / 2;
		}
		gameMap.init();
		
		IEnumerator dataLoading = GE_GameData.init();
		while(dataLoading.MoveNext())
		{
			yield return 50 + (int)dataLoading.Current * 45 / 100;
		}
		
		AchievementManager.InitAchievements();
		
		// The keys are written when the options pop-up closes.
		if(MGLocalStorage.getGlobalFloat("settingsStored", 0) == 1)
		{
			MGSoundManager.instance._audioSoundOn = MGLocalStorage.getGlobalFloat("soundOn", 1) == 1;
			MGSoundManager.instance._audioMusicVolume = MGLocalStorage.getGlobalFloat("musicVolume", 1);
			MGSoundManager.instance.ChangeMusicVolume();
		}
		
		yield return 100;
	}
	
	public string getCurrentMap()
	{
		return _currentMap;
	}
	
	public void setCurrentMap(string inMapName)
	{
		_currentMap = inMapName;
	}
	
	/// <summary>
	/// Zero-based index into GE_GameData.getGameLevels().
	/// </summary>
	public int getLevelNum()
	{
		return _levelNum;
	}
	
	public void setLevelNum(int inLevelNum)
	{
		_levelNum = inLevelNum;
	}
	
	public int getWorldNum()
	{
		return GE_GameData.getGameLevels()[_levelNum].worldNum;
	}
	
	/// <summary>
	/// Builds the current map with its mission (the mission file has the map's name) and opens the
	/// gameplay screen. The map is cleared first: loading expects it, and clearing also builds the
	/// effect meshes. The tutorial brings its HQ and heroes in through its own events, so only its
	/// spawn markers are hidden; other maps drop the squad at once.
	/// </summary>
	public void startMissionOnSelectedLevel(string inMode)
	{
		gameMap.clearMap();
		gameMap.tutorialMode = _currentMap == "tutorial";
		gameMap.loadMapAndMission(_currentMap, _currentMap);
		
		UI_Screen_Gameplay.instance.newTechlevel = _levelNum + 1 + (getWorldNum() - 1) * 10;
		UI_MenuSystem.instance.openUIScreen("gameplay");
		
		if(gameMap.tutorialMode)
		{
			gameMap.hideSpawnPlacements();
		}
		else
		{
			gameMap.spawnHerocorp();
		}
		_missionRunning = true;
	}
	
	public bool missionRunning()
	{
		return _missionRunning;
	}
	
	public void missionPass()
	{
		_missionRunning = false;
		MGLocalStorage.saveAll();
	}
	
	public void missionFail()
	{
		_missionRunning = false;
		MGLocalStorage.saveAll();
	}
	
	/// <summary>
	/// Quit from the pause overlay: the mission is torn down and level select opens.
	/// </summary>
	public void endLevel()
	{
		closeGame();
		UI_MenuSystem.instance.openUIScreen("levelSelect");
	}
	
	/// <summary>
	/// Tears the mission down and restores normal game time; the caller opens the next screen.
	/// </summary>
	public void closeGame()
	{
		_missionRunning = false;
		resumeGame();
		engineTimeScaleMultiplier = 1f;
		GE_SubSys_UnitManager.instance.reset();
		gameMap.clearMap();
		gameMap.tutorialMode = false;
	}
	
	public bool isPaused()
	{
		return _paused;
	}
	
	/// <summary>
	/// Stops game time; UI time runs on.
	/// </summary>
	public void pauseGame()
	{
		_paused = true;
		pauseTimeScaleMultiplyer = 0f;
	}
	
	public void resumeGame()
	{
		_paused = false;
		pauseTimeScaleMultiplyer = 1f;
	}
	
	/// <summary>
	/// Hidden cheat: every level of the current save slot is unlocked.
	/// </summary>
	public void handleConsoleCommand_unlocklevels(string[] inArgs)
	{
		MGLocalStorage.setInt("unlockOverride", 1);
		MGLocalStorage.saveAll();
	}
}
