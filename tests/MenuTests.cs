/*
 * Plays the menus from a freshly built program with Player taps, then checks GE_GameData and
 * MGLocalStorage. _prefs holds the folder of preferences the program was built on:
 * startProgram(true) makes a new temporary folder, startProgram(false) rebuilds on the same one,
 * and that restart is how the tests check what a slot keeps. newGameToLevelSelect is the usual
 * starting point; it records the folder NewGameToTutorial used and returns the first hero of the
 * team. tap asserts that its label is shown, while tapNth taps the n-th match without checking
 * Tap's result, and both wait a second afterwards.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Save slots, the intro, new heroes, level select, the briefing, team, skills,
/// weapons, revives, unlock notices and the shop, played from the start with the host's taps; and
/// the rules under them.
/// </summary>
public class MenuTests
{
	/// <summary>
	/// Static and shared across the class; only startProgram(true) and newGameToLevelSelect set it.
	/// </summary>
	private static string _prefs;

	private static void startProgram(bool inNewPrefs)
	{
		if (inNewPrefs)
			_prefs = Path.Combine(Path.GetTempPath(), "menuTests_" + Guid.NewGuid().ToString("N"));
		TestStart.BuildFresh(_prefs);
		Player.Wait(5f);
	}

	private static int count(string inLabel)
	{
		// Counts only shown items whose label matches exactly.
		return Player.Show().FindAll(i => i.label == inLabel).Count;
	}

	/// <summary>
	/// Taps the inIndex-th shown item with this label, in reading order.
	/// </summary>
	private static void tapNth(string inLabel, int inIndex = 0)
	{
		// Indexing past the matches throws, failing the test at this tap.
		Player.Item item = Player.Show().FindAll(i => i.label == inLabel)[inIndex];
		Player.Tap(item.position.x, item.position.y);
		Player.Wait(1f);
	}

	private static void tap(string inLabel)
	{
		Assert.True(Player.Tap(inLabel), inLabel + " is not shown");
		Player.Wait(1f);
	}

	/// <summary>
	/// A new program and a new game in slot A: intro skipped, the engineer accepted, the tutorial
	/// quit; ends on level select.
	/// </summary>
	private static GE_HeroDataFile newGameToLevelSelect()
	{
		TestStart.NewGameToTutorial();
		// Keeping the folder lets startProgram(false) restart on this game's saved data.
		_prefs = PlayerPrefs.folder;
		Player.Wait(3f);
		tap("gTRPause");
		tap("QUIT");
		Player.Wait(2f);
		Assert.Equal("levelSelect", Player.ScreenKey());
		return GE_GameData.getHeroTeam()[0];
	}

	private static void openHeroView()
	{
		tap("TEAM");
		tap("gHeroCellPortraitEngineer");
	}

	[Fact]
	public void aNewGameGivesTenGemsTheIntroAndANamedEngineerForTheTutorial()
	{
		startProgram(true);
		tap("START GAME");
		tapNth("EMPTY");
		Assert.Equal("storyIntro", Player.ScreenKey());
		Player.Tap(512, 384);
		tap("SKIP");
		Player.Wait(2f);
		Assert.Equal("newTeamMember", Player.ScreenKey());
		Assert.True(TestStart.Shows("ENGINEER"));
		// A new game shows 10 gems.
		Assert.True(TestStart.Shows("10"));

		// The name is the last text item with a larger y than the SHUFFLE NAME button.
		Func<string> shownName = () => { var all = Player.Show(); return all.FindLast(i => i.kind == "text" && i.position.y > all.Find(j => j.label == "SHUFFLE NAME").position.y).label; };
		string before = shownName();
		tap("SHUFFLE NAME");
		string name = shownName();
		Assert.NotEqual(before, name);

		tap("CONTINUE");
		Player.Wait(8f);
		Assert.Equal("gameplay", Player.ScreenKey());
		Assert.Single(GE_GameData.getHeroTeam());
		GE_HeroDataFile hero = GE_GameData.getHeroTeam()[0];
		// The stored name is compared upper-cased, as it is shown.
		Assert.Equal(name, hero.heroName.ToUpper());
		Assert.Equal(GE_HeroDataFile.ENUM_HeroClass.engineer, hero.heroClass);
		Assert.Equal("wpn_mgun_HCI_MG_MK1", hero.getWeaponPrefabName());
		Assert.Equal("ultratower", hero.getEquippedAbilityA().skillName);
		Assert.Equal(10, GE_GameData.getNumGems());
	}

	[Fact]
	public void aLevelOpensOnceThePreviousOneHasStarsAndLeadsToItsBriefing()
	{
		GE_HeroDataFile hero = newGameToLevelSelect();
		// Only the first level is playable; level 2 is locked and 0 of 60 stars are earned.
		Assert.Equal(1, count("PLAY"));
		Assert.True(TestStart.Shows("2 - LOCKED"));
		Assert.True(TestStart.Shows("0 / 60"));

		// Two stars on the tutorial open level 2; going back and into the slot again redraws level
		// select.
		GE_GameData.setLevelRecord("tutorial", 2);
		tapNth("gBtnBack");
		tapNth("gHeroViewFrameMid");
		Assert.Equal("levelSelect", Player.ScreenKey());
		Assert.True(TestStart.Shows("REPLAY"));
		Assert.True(TestStart.Shows("2 -SECOND CONTACT"));
		Assert.True(TestStart.Shows("3 - LOCKED"));
		// The star total now reads 2 of 60.
		Assert.True(TestStart.Shows("2 / 60"));

		tap("PLAY");
		Player.Wait(2f);
		Assert.Equal("missionView", Player.ScreenKey());
		Assert.Equal("secondContact", GE_Main.instance.getCurrentMap());
		Assert.True(TestStart.Shows(hero.heroName.ToUpper()));
	}

	[Fact]
	public void theThirdLevelBringsASecondHeroAndTheBriefingEditsAndSwapsTheSquad()
	{
		GE_HeroDataFile engineer = newGameToLevelSelect();
		GE_GameData.setLevelRecord("tutorial", 1);
		// One star on each of the first two levels is enough to open level 3.
		GE_GameData.setLevelRecord("secondContact", 1);
		tapNth("gBtnBack");
		tapNth("gHeroViewFrameMid");
		tapNth("PLAY");
		Player.Wait(1f);
		Assert.Equal("newTeamMember", Player.ScreenKey());
		Assert.True(TestStart.Shows("ASSAULT"));
		tap("CONTINUE");
		Player.Wait(1f);
		Assert.Equal("missionView", Player.ScreenKey());
		Assert.Equal(2, GE_GameData.getHeroTeam().Count);
		// The new assault hero takes team index 1 in the second active slot, with a heavy weapon.
		Assert.Equal(1, GE_GameData.getActiveHeroSlot2());
		Assert.Equal("heavy", GE_GameData.getWeaponByID(GE_GameData.getHeroTeam()[1].equippedWpnID).weaponClass.ToString());

		tapNth("EDIT");
		Assert.Equal("manageTeam", Player.ScreenKey());
		Assert.True(TestStart.Shows(engineer.heroName.ToUpper()));
		tapNth("gBtnBack");
		Assert.Equal("missionView", Player.ScreenKey());

		// With more than three heroes, SWAP picks a benched hero for the slot.
		for (int i = 0; i < 2; i++)
			GE_GameData.addHeroToTeam(GE_GameData.createNewHero(GE_HeroDataFile.ENUM_HeroClass.recon));
		GE_GameData.dataSave_heroTeam();
		// The scientist is added after dataSave_heroTeam, making a fourth hero.
		GE_GameData.addHeroToTeam(GE_GameData.createNewHero(GE_HeroDataFile.ENUM_HeroClass.scientist));
		tapNth("gBtnBack");
		tapNth("PLAY");
		tapNth("SWAP");
		tap("gHeroCellPortraitScientist");
		Assert.Equal("missionView", Player.ScreenKey());
		// The scientist now fills the first active slot.
		Assert.Equal(GE_HeroDataFile.ENUM_HeroClass.scientist, GE_GameData.getHeroTeam()[GE_GameData.getActiveHeroSlot1()].heroClass);
	}

	[Fact]
	public void theIntroReplaysFromLevelSelect()
	{
		newGameToLevelSelect();
		tap("INTRO");
		Assert.Equal("storyIntro", Player.ScreenKey());
		Player.Tap(512, 384);
		tap("SKIP");
		Player.Wait(2f);
		Assert.Equal("levelSelect", Player.ScreenKey());
	}

	[Fact]
	public void theSlotKeepsCoinsGemsTeamSkillsWeaponsAndRecordsAfterARestart()
	{
		GE_HeroDataFile hero = newGameToLevelSelect();
		// Coins, gems, a record, XP, a skill and a second weapon are set, and the weapons and team
		// are saved explicitly.
		GE_GameData.giveHeroCoins(1234);
		GE_GameData.giveGems(5);
		GE_GameData.setLevelRecord("tutorial", 3);
		hero.giveXP(5000);
		hero.addSkillBySkillName("endurance");
		GE_HeroWeapon weapon = GE_GameData.createHeroWeapon(2, ENUM_weaponClass.machineGun);
		GE_GameData.addWeaponToInventory(weapon);
		hero.equippedWpnID = weapon.uniqueID;
		GE_GameData.dataSave_wpnInventory();
		GE_GameData.dataSave_heroTeam();
		string name = hero.heroName;

		// Rebuilding on the same folder brings the program back as after a restart.
		startProgram(false);
		tap("START GAME");
		Assert.True(TestStart.Shows("GAME A"));
		// The slot shows its coins with a thousands separator.
		Assert.True(TestStart.Shows("1,234"));
		tapNth("gHeroViewFrameMid");
		Assert.Equal("levelSelect", Player.ScreenKey());
		Assert.Equal(1234, GE_GameData.getNumHeroCoins());
		// 15 is the 10 gems of a new game plus the 5 given.
		Assert.Equal(15, GE_GameData.getNumGems());
		Assert.Equal(3, GE_GameData.getLevelRecord("tutorial"));
		hero = GE_GameData.getHeroTeam()[0];
		Assert.Equal(name, hero.heroName);
		Assert.Equal(5000, hero.xp);
		Assert.Equal(1, hero.skillRanks["endurance"].skillRank);
		// The starting ability keeps its first rank.
		Assert.Equal(1, hero.skillRanks["ultratower"].skillRank);
		Assert.Equal("wpn_mgun_HCI_MG_MK2", hero.getWeaponPrefabName());
		// Two weapons: the starting MK1 and the MK2 created here.
		Assert.Equal(2, GE_GameData.getWeaponInventory().Count);
		// No armour was ever stored, so none is loaded.
		Assert.Empty(GE_GameData.getArmourInventory());
		// Two points per level past the first, minus one spent on endurance; at level 4 that is 6
		// - 1 = 5.
		Assert.Equal(hero.getNumUnspentSkillPoints(), 2 * (hero.HeroLevel - 1) - 1);
	}

	[Fact]
	public void deletingASlotWipesItBackToANewGame()
	{
		newGameToLevelSelect();
		GE_GameData.setLevelRecord("tutorial", 3);
		// Slot B holds a game of its own, which deleting slot A leaves.
		MGLocalStorage.setSaveSlot(1);
		MGLocalStorage.setInt("hasData", 1);
		MGLocalStorage.setInt("heroCoins", 4321);
		MGLocalStorage.setSaveSlot(0);
		tapNth("gBtnBack");
		Assert.True(TestStart.Shows("GAME A"));
		tapNth("gBtnTrashcan");
		Assert.True(TestStart.Shows("ALL COINS AND GEMS WILL BE LOST (INCLUDING ALL PURCHASES)"));
		tap("YES");
		// After A is wiped two slots show EMPTY, while B still shows its 4,321 coins.
		Assert.Equal(2, count("EMPTY"));
		Assert.True(TestStart.Shows("4,321"));

		tapNth("gHeroViewFrameMid");
		Assert.Equal("storyIntro", Player.ScreenKey());
		Assert.Empty(GE_GameData.getHeroTeam());
		Assert.Empty(GE_GameData.getWeaponInventory());
		Assert.Equal(0, GE_GameData.getLevelRecord("tutorial"));
		// Slot A starts again as a new game: empty team and weapons, no record, 10 gems.
		Assert.Equal(10, GE_GameData.getNumGems());
	}

	[Fact]
	public void trainingSpendsPointsInColumnOrderAndChosenAbilitiesAreKept()
	{
		GE_HeroDataFile hero = newGameToLevelSelect();
		openHeroView();
		tap("SKILLS");
		tap("gSkillIconEndurance");
		Assert.True(TestStart.Shows("NOT ENOUGH POINTS"));
		// Three backs return from the skill screen to level select.
		Player.Back();
		Player.Back();
		Player.Back();

		// Level 4: two points a level past the first.
		hero.giveXP(5000);
		Assert.Equal(4, hero.HeroLevel);
		openHeroView();
		tap("SKILLS");
		// Level 4 gives 2 × (4 - 1) = 6 points.
		Assert.Equal(6, hero.getNumUnspentSkillPoints());
		Assert.False(TestStart.Shows("SHIELD DEPLOY"));
		tap("gSkillIconEndurance");
		Assert.True(TestStart.Shows("COST: 1"));
		tap("TRAIN");
		Assert.Equal(5, hero.getNumUnspentSkillPoints());
		Assert.True(TestStart.Shows("1/10"));
		// Training endurance makes SHIELD DEPLOY appear in the tree.
		Assert.True(TestStart.Shows("SHIELD DEPLOY"));

		// A new ability goes into the empty slot B; SWAP then SELECT puts another into slot A.
		tap("gSkillIconRemoteRepair");
		tap("TRAIN");
		Assert.Equal("remoteRepair", hero.equippedAbilityID_B);
		// shieldDeploy is learnt directly, so it can be picked for slot A below.
		hero.addSkillBySkillName("shieldDeploy");
		Player.Back();
		tapNth("SWAP", 0);
		tap("SHIELD DEPLOY");
		tap("SELECT");
		Assert.Equal("shieldDeploy", hero.equippedAbilityID_A);
		// The serialized hero carries the new ability.
		Assert.Contains("shieldDeploy", GE_GameData.getHeroTeam()[0].serialize());
	}

	[Fact]
	public void aWeaponIsBoughtWhenAffordableElseThePurchaseOpensTheShopWhichChargesNothing()
	{
		GE_HeroDataFile hero = newGameToLevelSelect();
		CALVAVEX_ScoresAndAchievements.unlocked.Clear();
		openHeroView();
		// The third SWAP on the hero view is the weapon one.
		tapNth("SWAP", 2);
		tap("HCI MG MK2");
		Assert.Equal(1, count("PURCHASE"));
		// With no coins, PURCHASE opens the shop screen.
		string log = TestStart.ConsoleOf(() => tap("PURCHASE"));
		Player.Wait(1f);
		Assert.Equal("iAP", Player.ScreenKey());
		Assert.DoesNotContain("Exception", log);

		// The store answers every purchase unpaid, so nothing is granted.
		tap("COIN PACKS");
		tapNth("GET IT NOW");
		Assert.Equal(0, GE_GameData.getNumHeroCoins());
		// Neither coins nor the premiumUnlock global were granted by the unpaid answer.
		Assert.Equal(0f, MGLocalStorage.getGlobalFloat("premiumUnlock", 0));

		// The next purchase is answered as paid, so the pack grants 72000 coins.
		CALVAVEX_Iap.PayNextPurchaseForTest();
		tapNth("GET IT NOW");
		Assert.Equal(72000, GE_GameData.getNumHeroCoins());

		tapNth("gBtnBack");
		Player.Wait(1f);
		Assert.Equal("manageTeam", Player.ScreenKey());
		tap("HCI MG MK2");
		tap("PURCHASE");
		Assert.Equal("wpn_mgun_HCI_MG_MK2", hero.getWeaponPrefabName());
		// The MK2 costs 1500 coins, and buying it also equips it.
		Assert.Equal(72000 - 1500, GE_GameData.getNumHeroCoins());
		Assert.Equal(2, GE_GameData.getWeaponInventory().Count);
		Assert.Contains("first_buy_weapon", CALVAVEX_ScoresAndAchievements.unlocked);
	}

	[Fact]
	public void aDeadHeroWaitsOrIsRevivedForGemsAndComesBackFreeWhenThePlayerHasNone()
	{
		GE_HeroDataFile hero = newGameToLevelSelect();
		CALVAVEX_ScoresAndAchievements.unlocked.Clear();
		// Level 4: 20 minutes to wait, one gem per started 10 minutes.
		hero.giveXP(5000);
		hero.killHero();
		Assert.True(hero.IsDead);
		Assert.InRange(hero.TimeTillRevived.TotalMinutes, 19.9, 20);
		// 20 minutes give two started 10-minute blocks, so 2 gems.
		Assert.Equal(2, hero.GetReviveCost());
		tap("TEAM");
		Assert.True(hero.IsDead);
		Assert.True(TestStart.Shows("x2"));
		tap("REVIVE NOW");
		Assert.False(hero.IsDead);
		// The gem revive costs 10 - 2 = 8 gems left and uses no free revive.
		Assert.Equal(8, GE_GameData.getNumGems());
		Assert.Equal(0, GE_GameData.getFreeRevivesUsed());
		Assert.Contains("first_hero_died", CALVAVEX_ScoresAndAchievements.unlocked);
		Assert.Contains("revive_soldier", CALVAVEX_ScoresAndAchievements.unlocked);

		// With no gems and fewer than three living heroes, opening the team revives for free,
		// past the cap of three.
		GE_GameData.setGems(0);
		// The free-revive count starts at 3, and the revive below raises it to 4.
		GE_GameData.setFreeRevivesUsed(3);
		hero.killHero();
		tapNth("gBtnBack");
		// The skill points of the XP given are announced first, and the notice blocks the screen.
		tap("gBtnClose");
		tap("TEAM");
		Assert.False(hero.IsDead);
		Assert.Equal(4, GE_GameData.getFreeRevivesUsed());
	}

	[Fact]
	public void newSkillPointsAreAnnouncedAndTheirNoticeOpensTheSkillTree()
	{
		GE_HeroDataFile hero = newGameToLevelSelect();
		Assert.False(TestStart.Shows("NEW SKILL POINTS AVAILABLE!"));
		hero.giveXP(5000);
		GE_GameData.dataSave_heroTeam();
		tapNth("gBtnBack");
		tapNth("gHeroViewFrameMid");
		Assert.True(TestStart.Shows("NEW SKILL POINTS AVAILABLE!"));
		tap("VIEW");
		Player.Wait(1f);
		Assert.Equal("manageTeam", Player.ScreenKey());
		Assert.True(TestStart.Shows("SKILL TREE"));
		// The tree shows the hero's 6 unspent points at level 4.
		Assert.True(TestStart.Shows("6"));
	}

	[Fact]
	public void anAffordableWeaponIsAnnouncedBeforeSkillPointsAndItsNoticeOpensTheShop()
	{
		GE_HeroDataFile hero = newGameToLevelSelect();
		GE_GameData.giveHeroCoins(2000);
		// Skill points are due too: their notice waits until the weapon's is done with.
		hero.giveXP(5000);
		GE_GameData.dataSave_heroTeam();
		tapNth("gBtnBack");
		tapNth("gHeroViewFrameMid");
		Assert.True(TestStart.Shows("HCI MG MK2 AVAILABLE!"));
		Assert.False(TestStart.Shows("NEW SKILL POINTS AVAILABLE!"));
		tap("VIEW");
		Player.Wait(1f);
		Assert.Equal("manageTeam", Player.ScreenKey());
		Assert.True(TestStart.Shows("HCI MG MK2"));
		// The weapon counts as notified once its notice is viewed; its name comes from the
		// prefab's GE_BaseWeapon.
		Assert.True(GE_GameData.getWeaponNotified(OTTTDAssets.instance.getHeroWeaponByName("wpn_mgun_HCI_MG_MK2").GetComponent<GE_BaseWeapon>().weaponName));
		tapNth("gBtnBack");
		Assert.Equal("levelSelect", Player.ScreenKey());
		// Back on level select, the skill-point notice that was held back is shown.
		Assert.True(TestStart.Shows("NEW SKILL POINTS AVAILABLE!"));
	}
}
