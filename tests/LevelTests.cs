/*
 * Drives whole levels through the game's own screens with Player taps and waits, then checks the
 * mission, unit and map managers. beginLevel is the shared entry: it starts a new game into the
 * tutorial, closes it, points GE_Main at the chosen level and presses BEGIN on its briefing.
 * bringItOn also closes the tech tip and starts the waves. killAllEnemies and clearAllWaves push a
 * level to its end by killing enemies and hurrying waves. Time passes only through Player.Wait and
 * TestStart.WaitUntil, so each assertion follows the wait that lets screens, waves and units
 * update.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Levels and the tutorial: launching a mission, pacing its waves, finishing it; and
/// the wave and win/lose rules, played through the game's own classes.
/// </summary>
public class LevelTests
{
	/// <summary>
	/// From a new game, the briefing of inLevelNum is opened and BEGIN pressed.
	/// </summary>
	private static void beginLevel(int inLevelNum)
	{
		TestStart.NewGameToTutorial();
		// Closing the tutorial game that NewGameToTutorial started lets the chosen map take its
		// place.
		GE_Main.instance.closeGame();
		// inLevelNum indexes getGameLevels; index 1 is the level the win test finds recorded as
		// secondContact.
		GE_LevelInfo level = GE_GameData.getGameLevels()[inLevelNum];
		// Map and level number are set before the briefing opens.
		GE_Main.instance.setCurrentMap(level.prefabName);
		GE_Main.instance.setLevelNum(inLevelNum);
		UI_MenuSystem.instance.openUIScreen("missionView");
		Player.Wait(1f);
		// Later levels first grant the heroes their squad slots need.
		while (Player.ScreenKey() == "newTeamMember")
		{
			Assert.True(Player.Tap("CONTINUE"));
			Player.Wait(1f);
		}
		// Player.Tap returns false when no item with that label is shown, so the assert fails at
		// the missing control.
		Assert.True(Player.Tap("BEGIN"));
		// Five seconds cover the switch from the briefing to the gameplay screen.
		Player.Wait(5f);
		Assert.Equal("gameplay", Player.ScreenKey());
	}
	
	private static void killAllEnemies()
	{
		// ToArray iterates over a snapshot, so the loop is unaffected if dealDamage removes
		// enemies from the manager's list.
		foreach (GE_BaseUnit enemy in GE_SubSys_UnitManager.instance.getEnemies().ToArray())
		{
			// MaxValue damage exceeds any finite health value.
			enemy.dealDamage(float.MaxValue, GE_GameConst.dmgType.special);
		}
	}
	
	/// <summary>
	/// The briefing's BEGIN, the tech tip closed, and BRING IT pressed.
	/// </summary>
	private static void bringItOn(int inLevelNum)
	{
		beginLevel(inLevelNum);
		// Unlike BEGIN and gBringIt, CLOSE's result is not checked, so the helper goes on when no
		// tip is shown.
		Player.Tap("CLOSE");
		Assert.True(Player.Tap("gBringIt"));
	}
	
	/// <summary>
	/// Kills every enemy each second and calls every wave early, until the level ends or time runs
	/// out.
	/// </summary>
	private static void clearAllWaves(float inSeconds)
	{
		// One round per simulated second, ending early once the mission stops; 120 s allows at
		// most 120 rounds.
		for (float t = 0; t < inSeconds && GE_Main.instance.missionRunning(); t += 1f)
		{
			killAllEnemies();
			// hurryWave calls the next wave without waiting out its delay.
			GE_SubSys_MissionManager.instance.hurryWave();
			Player.Wait(1f);
		}
	}
	
	[Fact]
	public void theBriefingLaunchesTheLevelWithItsMission()
	{
		beginLevel(1);
		// Level 1 starts with 480 build money and four waves, shown as "Wave 01/04".
		Assert.Equal(480, GE_GameMap.instance.buildMoney);
		Assert.Equal(4, GE_SubSys_MissionManager.instance.totalWaves);
		Assert.True(TestStart.Shows("Wave 01/04"));
		Assert.NotNull(GE_SubSys_UnitManager.instance.getHQ());
		Assert.Empty(GE_SubSys_UnitManager.instance.getEnemies());
	}
	
	[Fact]
	public void bringItStartsTheWavesAndPaysForTheSkippedDelay()
	{
		bringItOn(1);
		// The first wave's 30 s delay pays 30 × 5.
		Assert.Equal(480 + 150, GE_GameMap.instance.buildMoney);
		Assert.True(GE_SubSys_MissionManager.instance.missionIsRunning);
		// Two seconds let the first wave spawn.
		Player.Wait(2f);
		Assert.NotEmpty(GE_SubSys_UnitManager.instance.getEnemies());
		Assert.False(TestStart.Shows("gBringIt"));
	}
	
	[Fact]
	public void enemiesWalkTheirPathToTheHQ()
	{
		bringItOn(1);
		Player.Wait(1f);
		GE_BaseEnemy enemy = (GE_BaseEnemy)GE_SubSys_UnitManager.instance.getEnemies()[0];
		Vector3 hq = GE_SubSys_UnitManager.instance.getHQ().transform.position;
		// After 8 s the enemy must have passed its first waypoint and be at least 200 units nearer
		// the HQ.
		float start = (enemy.transform.position - hq).magnitude;
		Player.Wait(8f);
		Assert.True(enemy.waypointIndex > 0);
		Assert.True((enemy.transform.position - hq).magnitude < start - 200f);
	}
	
	[Fact]
	public void pauseStopsTheGameUntilResumeAndQuitLeavesForLevelSelect()
	{
		bringItOn(1);
		Assert.True(Player.Tap("gTRPause"));
		Assert.True(GE_Main.instance.isPaused());
		Assert.True(Player.Tap("RESUME"));
		Assert.False(GE_Main.instance.isPaused());
		
		Assert.True(Player.Tap("gTRPause"));
		Assert.True(Player.Tap("QUIT"));
		Player.Wait(1f);
		Assert.Equal("levelSelect", Player.ScreenKey());
		// Quitting ends the mission as well as changing the screen.
		Assert.False(GE_Main.instance.missionRunning());
	}
	
	[Fact]
	public void theTechTipAndThePauseOverlayBlockTapsOnTheScreenBehindThem()
	{
		beginLevel(1);
		// The tap finds gBringIt but the open tech tip takes it, so the mission does not start.
		Assert.True(Player.Tap("gBringIt"));
		Assert.False(GE_SubSys_MissionManager.instance.missionIsRunning);
		Assert.True(Player.Tap("CLOSE"));
		
		Assert.True(Player.Tap("gTRPause"));
		// The pause overlay blocks the same tap; only after RESUME does gBringIt start the
		// mission.
		Assert.True(Player.Tap("gBringIt"));
		Assert.False(GE_SubSys_MissionManager.instance.missionIsRunning);
		Assert.True(Player.Tap("RESUME"));
		Assert.True(Player.Tap("gBringIt"));
		Assert.True(GE_SubSys_MissionManager.instance.missionIsRunning);
	}
	
	[Fact]
	public void quitLeavesNoDebrisOfTheLevelBehindAndThrowsNothing()
	{
		bringItOn(1);
		Player.Wait(4f);
		// Killing the first enemies leaves shrapnel debris, which the next assert requires before
		// quitting.
		killAllEnemies();
		Player.Wait(0.5f);
		Assert.NotEmpty(GameObject.FindObjectsOfType<GE_ExplodedShrap>());
		// ConsoleOf collects the console output of the action, checked afterwards for any
		// exception.
		string log = TestStart.ConsoleOf(() =>
		{
			Assert.True(Player.Tap("gTRPause"));
			Assert.True(Player.Tap("QUIT"));
			// Debris left would be queued for baking after its five seconds.
			Player.Wait(8f);
		});
		// Eight seconds after quitting outlasts the debris's five-second timer, and none may
		// remain.
		Assert.Empty(GameObject.FindObjectsOfType<GE_ExplodedShrap>());
		Assert.DoesNotContain("Exception", log);
	}
	
	[Fact]
	public void theWaveCounterShowsTheWaveInPlayAndAdvancesWhenItIsCleared()
	{
		bringItOn(1);
		Player.Wait(1f);
		Assert.True(TestStart.Shows("Wave 01/04"));
		// Once the wave's enemies are dead its lead-out is skipped and wave 2's delay begins; the
		// counter holds at 1 until that delay ends.
		Player.Wait(3f);
		killAllEnemies();
		Player.Wait(1f);
		Assert.Equal(1, GE_SubSys_MissionManager.instance.currentWave);
		// One second into wave 2's delay it reads 18 to 20 s.
		Assert.InRange(GE_SubSys_MissionManager.instance.currentWaveDelay, 18f, 20f);
		Assert.True(TestStart.Shows("Wave 01/04"));
		Assert.True(TestStart.Shows("gBringIt"));
		int money = GE_GameMap.instance.buildMoney;
		Assert.True(Player.Tap("gBringIt"));
		// Bring-it pays 5 per skipped second, so 18 to 20 s pays 90 to 100; for example 19 s pays
		// 95.
		Assert.InRange(GE_GameMap.instance.buildMoney - money, 90, 100);
		Player.Wait(0.5f);
		Assert.True(TestStart.Shows("Wave 02/04"));
	}
	
	[Fact]
	public void theLevelIsWonOnlyWhenEveryWaveIsCleared()
	{
		bringItOn(1);
		Player.Wait(4f);
		killAllEnemies();
		Player.Wait(2f);
		// Clearing only the first wave does not end the level.
		Assert.True(GE_Main.instance.missionRunning());
		
		int coins = GE_GameData.getNumHeroCoins();
		// The hero's datafile is kept before the clear, to compare its XP after the XP panel.
		GE_HeroDataFile hero = ((GE_BaseHero)GE_SubSys_UnitManager.instance.getHeroes()[0]).datafile;
		int xp = hero.xp;
		clearAllWaves(120f);
		Assert.False(GE_Main.instance.missionRunning());
		// The clear rates 3, which is also stored as secondContact's record; coins are added when
		// the mission ends, before any tap.
		Assert.Equal(3, GE_GameMap.instance.Rating);
		Assert.Equal(3, GE_GameData.getLevelRecord("secondContact"));
		Assert.Equal(coins + GE_GameMap.instance.CoinsToGive, GE_GameData.getNumHeroCoins());
		
		// Eight seconds let the results screen open before CONTINUE is pressed.
		Player.Wait(8f);
		Assert.True(Player.Tap("CONTINUE"));
		Player.Wait(3f);
		// The XP panel gives the level's XP to each living squad hero.
		Assert.Equal(xp + GE_GameMap.instance.XpToGive, hero.xp);
		Assert.True(Player.Tap("CONTINUE"));
		Player.Wait(1f);
		Assert.Equal("levelSelect", Player.ScreenKey());
	}
	
	[Fact]
	public void theLevelIsLostWhenTheHQFallsAndRetryStartsItAgain()
	{
		bringItOn(1);
		Player.Wait(2f);
		((GE_BaseUnit)GE_SubSys_UnitManager.instance.getHQ()).dealDamage(float.MaxValue, GE_GameConst.dmgType.special);
		Player.Wait(1f);
		Assert.False(GE_Main.instance.missionRunning());
		// Losing through the HQ rates 0.
		Assert.Equal(0, GE_GameMap.instance.Rating);
		
		Player.Wait(8f);
		Assert.True(TestStart.Shows("MISSION FAILED"));
		Assert.True(Player.Tap("CONTINUE"));
		Player.Wait(3f);
		Assert.True(Player.Tap("RETRY"));
		Player.Wait(6f);
		Assert.Equal("gameplay", Player.ScreenKey());
		Assert.True(GE_Main.instance.missionRunning());
		Assert.Equal(4, GE_SubSys_MissionManager.instance.totalWaves);
		// The retried level starts again with its four waves and 480 money.
		Assert.Equal(480, GE_GameMap.instance.buildMoney);
	}
	
	[Fact]
	public void aWonLevelReplaysWithoutItsMessages()
	{
		// GE_GameData.TM is appended as the game builds the text, so the expected message matches
		// the shown one.
		string message = "HEROCORP" + GE_GameData.TM + " sensors show hostiles closing in. Hold the line!";
		bringItOn(1);
		Player.Wait(0.5f);
		Assert.True(TestStart.Shows(message));
		clearAllWaves(120f);
		Player.Wait(8f);
		Assert.True(Player.Tap("CONTINUE"));
		Player.Wait(3f);
		Assert.True(Player.Tap("RETRY"));
		Player.Wait(6f);
		Player.Tap("CLOSE");
		Assert.True(Player.Tap("gBringIt"));
		Player.Wait(2f);
		Assert.NotEmpty(GE_SubSys_UnitManager.instance.getEnemies());
		// On the replay the enemies come as before, but the message is not shown.
		Assert.False(TestStart.Shows(message));
	}
	
	/// <summary>
	/// The tower standing on the tutorial layout's build point of this name.
	/// </summary>
	private static GE_BaseTower tutorialTower(string inName)
	{
		// The build point is looked up by name under the tutorial layout's towerPlacements.
		Vector3 spot = OTTTDAssets.instance.getLevelByName("tutorial").Find("towerPlacements/" + inName).position;
		// The tower within 1 unit of the point matches; Find gives null when none does.
		return (GE_BaseTower)GE_SubSys_UnitManager.instance.getTowers().Find(t => (t.transform.position - spot).magnitude < 1f);
	}
	
	[Fact]
	public void theTutorialStepsWaitForThePlayerAndEndInAWin()
	{
		TestStart.NewGameToTutorial();
		Assert.True(TestStart.Shows("Welcome to HEROCORP" + GE_GameData.TM + ", grunt. Drag the map to look around."));
		Player.Wait(3f);
		// The HQ does not exist until the drag step is done.
		Assert.Null(GE_SubSys_UnitManager.instance.getHQ());
		
		Player.Drag(200f, 400f, 900f, 300f);
		Player.Drag(200f, 400f, 900f, 300f);
		Player.Wait(9f);
		Assert.NotNull(GE_SubSys_UnitManager.instance.getHQ());
		Assert.True(TestStart.Shows("TAP UNIT TO SELECT"));
		GE_BaseHero hero = (GE_BaseHero)GE_SubSys_UnitManager.instance.getHeroes()[0];
		TestStart.TapWorld(hero.transform.position);
		Assert.True(TestStart.Shows("MOVE UNIT TO THIS LOCATION"));
		TestStart.TapWorld(GE_GameMap.instance.getPositionOfNamedNode("A"));
		Player.Wait(6f);
		Assert.True(TestStart.Shows("BUILD A GATLING TOWER HERE"));
		
		TestStart.TapWorld(tutorialTower("deploy_A").transform.position);
		Assert.True(Player.Tap("gTowerBtnGatlingLVL1"));
		// The first enemies meet the new tower; then the damaged tower must be repaired.
		TestStart.WaitUntil(() => GE_SubSys_MissionManager.instance.currentWave == 1, 40f);
		Player.Wait(8f);
		Assert.True(TestStart.Shows("STAND NEAR TOWER TO REPAIR IT"));
		GE_BaseTower damaged = tutorialTower("tutorialTower_B");
		TestStart.TapWorld(hero.transform.position);
		TestStart.TapWorld(GE_GameMap.instance.getPositionOfNamedNode("B"));
		// The repair step counts as done once the tower's health passes 96 %.
		TestStart.WaitUntil(() => damaged.getHealthP() > 0.96f, 40f);
		Player.Wait(1f);
		Assert.False(TestStart.Shows("TARGET THE ABILITY ON THIS TOWER"));
		// The ability card lives on the UI camera, so its position is projected with uiCam to get
		// tap pixels.
		Vector3 card = UI_MenuSystem.instance.uiCam.WorldToScreenPoint(hero.heroCard.abilityCardA.transform.position);
		Player.Tap(card.x, card.y);
		Player.Wait(1f);
		Assert.True(TestStart.Shows("TARGET THE ABILITY ON THIS TOWER"));
		TestStart.TapWorld(damaged.transform.position);
		Player.Wait(1f);
		Assert.True(Player.Tap("CLOSE"));
		clearAllWaves(90f);
		// A rating above 0 means the tutorial was won.
		Assert.True(GE_GameMap.instance.Rating > 0);
	}
	
	[Theory]
	[InlineData(7, "GE_SharkBoss", "defeat_shark_boss")]
	[InlineData(17, "GE_KaiserCrab", "defeat_kraken")]
	public void aBossLevelEndsWithItsBoss(int inLevelNum, string inBossClass, string inAchievement)
	{
		bringItOn(inLevelNum);
		GE_BaseUnit boss = null;
		// Up to 600 rounds of one second, stopping as soon as an enemy's class name matches
		// inBossClass.
		for (float t = 0; t < 600f && boss == null; t += 1f)
		{
			killAllEnemies();
			GE_SubSys_MissionManager.instance.hurryWave();
			Player.Wait(1f);
			boss = GE_SubSys_UnitManager.instance.getEnemies().Find(e => e.GetType().Name == inBossClass);
		}
		Assert.NotNull(boss);
		// When the boss is on the field exactly one wave is left.
		Assert.Single(GE_SubSys_MissionManager.instance.getWaves());
		Assert.True(GE_Main.instance.missionRunning());
		
		// Clearing the list first means the assert below sees only what this kill unlocks.
		CALVAVEX_ScoresAndAchievements.unlocked.Clear();
		boss.dealDamage(float.MaxValue, GE_GameConst.dmgType.special);
		Player.Wait(1f);
		Player.Wait(1f);
		Assert.Contains(inAchievement, CALVAVEX_ScoresAndAchievements.unlocked);
		Assert.False(GE_Main.instance.missionRunning());
		Assert.True(GE_GameMap.instance.Rating > 0);
	}
	
	[Fact]
	public void twentyTapsOnTheTutorialsHiddenSpotUnlockEveryLevel()
	{
		TestStart.NewGameToTutorial();
		for (int i = 0; i < 20; i++)
		{
			// The hidden spot is projected with the map camera on every pass, so each tap lands on
			// that world point.
			Vector3 spot = GE_GameMap.instance.mapCamera.WorldToScreenPoint(new Vector3(-54f, 0f, 251f));
			Player.Tap(spot.x, spot.y);
		}
		// The unlock is stored as unlockOverride = 1 in local storage.
		Assert.Equal(1, MGLocalStorage.getInt("unlockOverride", 0));
	}
}
