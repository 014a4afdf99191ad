/*
 * Unit behaviour is tested in two ways. Some tests play from a fresh save through the menus into
 * level 2 with startSecondLevel and act on the live heroes, towers, enemies and HQ. Others reset
 * the engine, build a core holding only the unit manager, place bare units on the x axis with
 * newUnit, and then call damage and query methods or step frames with Engine.Step. Every test
 * starts from an engine reset, either directly or through TestStart, because the engine and the
 * unit manager's instance are static and shared.
 */
using UnityEngine;
using Xunit;

public class UnitTests
{
	private static GE_SubSys_UnitManager newUnitManager()
	{
		Engine.Reset();
		MGCoreSystem core = new GameObject("core").AddComponent<MGCoreSystem>();
		core.init();
		// The as cast gives null if the added subsystem is not a GE_SubSys_UnitManager.
		return core.addSubSystem("GE_SubSys_UnitManager") as GE_SubSys_UnitManager;
	}

	private static T newUnit<T>(float inX, float inHealth = 100f) where T : GE_BaseUnit
	{
		T u = new GameObject(typeof(T).Name).AddComponent<T>();
		u.transform.position = new Vector3(inX, 0f, 0f);
		// healthBase is set before init, and the tests read full health as inHealth afterwards
		// (1000 in the shield test), so this order matters.
		u.healthBase = inHealth;
		u.init();
		return u;
	}

	/// <summary>
	/// From a fresh save through the menus into level 2 (Second Contact) with its squad landed:
	/// the new game's tutorial is quit from the pause menu and the tutorial marked as won.
	/// </summary>
	private static GE_SubSys_UnitManager startSecondLevel()
	{
		TestStart.NewGameToTutorial();
		Player.Wait(1f);
		Player.Tap("gTRPause");
		Player.Tap("QUIT");
		Player.Wait(3f);
		GE_GameData.setLevelRecord("tutorial", 3);
		Player.Back();
		Player.Wait(2f);
		Player.Tap("START GAME");
		Player.Wait(2f);
		// These taps use fixed screen points, not labels, so they hold only for the host's screen
		// layout.
		Player.Tap(175, 257);
		Player.Wait(3f);
		Player.Tap(874, 532);
		Player.Wait(3f);
		Player.Tap("BEGIN");
		Player.Wait(8f);
		Player.Tap("CLOSE");
		GE_SubSys_UnitManager um = GE_SubSys_UnitManager.instance;
		// This waits up to 10 seconds for the first hero and its card to exist. The mourning test
		// reads heroCard.healthShards, so a null card there would fail.
		Assert.True(TestStart.WaitUntil(() => um.getHeroes().Count > 0 && (um.getHeroes()[0] as GE_BaseHero).heroCard != null, 10f));
		return um;
	}

	[Fact]
	public void heroesAreSelectedMovedByTapAndFightTheWave()
	{
		GE_SubSys_UnitManager um = startSecondLevel();
		GE_BaseHero hero = um.getHeroes()[0] as GE_BaseHero;
		TestStart.TapWorld(hero.transform.position);
		Assert.True(hero.isSelected);
		// Tapping the portrait of the selected hero deselects it, and tapping it again a second
		// later selects it.
		Assert.True(Player.Tap("gHeroCellPortraitEngineer"));
		Assert.False(hero.isSelected);
		Player.Wait(1f);
		Assert.True(Player.Tap("gHeroCellPortraitEngineer"));
		Assert.True(hero.isSelected);
		TestStart.TapWorld(new Vector3(-60f, 0f, 200f));
		Player.Wait(5f);
		// The hero ends within 20 of (-100, 0, 200), not at the tapped point (-60, 0, 200).
		Assert.True((hero.groundPosition - new Vector3(-100f, 0f, 200f)).magnitude < 20f);
		int money = GE_GameMap.instance.buildMoney;
		Assert.True(Player.Tap("gBringIt"));
		// Both must hold within 40 seconds: the hero has been hurt and kills have raised the
		// money.
		Assert.True(TestStart.WaitUntil(() => hero.getHealth() < hero.healthBase && GE_GameMap.instance.buildMoney > money, 40f));
	}

	[Fact]
	public void aPreppedAbilityTakesTheNextMapTapAsItsTarget()
	{
		GE_SubSys_UnitManager um = startSecondLevel();
		GE_BaseActiveAbility ultratower = (um.getHeroes()[0] as GE_BaseHero).getActiveAbilities()[0];
		// This takes the first active tower; the as cast gives null if it is not a GE_BaseTower.
		GE_BaseTower tower = um.getTowers().Find(t => t.gameObject.activeSelf) as GE_BaseTower;
		tower.installTurret(GE_GameConst.towerArchType.gatling, false, 1);
		um.prepAbility(ultratower);
		Assert.Same(ultratower, um.getPreppedAbility());
		TestStart.TapWorld(tower.transform.position);
		Assert.NotNull(tower.getAffectorNamed("dmgBoost"));
		Assert.Null(um.getPreppedAbility());
		// timerP below 1 shows the ability's timer started when it was used.
		Assert.True(ultratower.timerP < 1f);
	}

	[Fact]
	public void aHeroKilledInALevelIsMourned()
	{
		GE_SubSys_UnitManager um = startSecondLevel();
		GE_BaseHero hero = um.getHeroes()[0] as GE_BaseHero;
		hero.dealDamage(float.MaxValue, GE_GameConst.dmgType.energy, null);
		Assert.True(hero.datafile.IsDead);
		// The message is the hero's name in upper case followed by " WAS KILLED".
		Assert.True(TestStart.WaitUntil(() => TestStart.Shows(hero.datafile.heroName.ToUpper() + " WAS KILLED"), 6f));
		// The hero's card shows no shard of health left.
		Assert.DoesNotContain(hero.heroCard.healthShards, s => s.activeSelf);
		Assert.Empty(um.getHeroes());
		Assert.True(Player.Tap("CONTINUE"));
	}

	[Fact]
	public void killsPayTheirMoneyOnceAndLeaveTheList()
	{
		GE_SubSys_UnitManager um = startSecondLevel();
		GE_BaseEnemy cod = um.spawnEnemyFromPrefab(OTTTDAssets.instance.getEnemyTransformByLookup("deathCod"), 0);
		int money = GE_GameMap.instance.buildMoney;
		cod.dealDamage(float.MaxValue, GE_GameConst.dmgType.physical, null);
		// killUnit follows a lethal hit, yet the money must rise by exactly one killMoney, so a
		// second payment would fail the test.
		cod.killUnit();
		Assert.Equal(money + cod.killMoney, GE_GameMap.instance.buildMoney);
		// The dead enemy leaves the list only after a frame.
		Player.Frames(1);
		Assert.DoesNotContain(cod, um.getEnemies());
	}

	[Fact]
	public void enemiesAtTheEndOfThePathDamageTheHQUntilTheMissionFails()
	{
		GE_SubSys_UnitManager um = startSecondLevel();
		GE_HeroCorpHQ hq = um.getHQ();
		hq.dmgDampen = 0.5f;
		hq.dealDamage(hq.healthBase * 0.5f, GE_GameConst.dmgType.physical, null);
		hq.dealDamage(hq.healthBase * 0.2f, GE_GameConst.dmgType.physical, null);
		// With dmgDampen at 0.5, hits of 50% and 20% of healthBase must leave 40%: 0.5 is lost,
		// plus half of 0.2.
		Assert.Equal(0.4f, hq.getHealthP(), 3);
		GE_BaseEnemy cod = um.spawnEnemyFromPrefab(OTTTDAssets.instance.getEnemyTransformByLookup("ultraCod"), 0);
		// Jumping to the last waypoint puts the enemy at the HQ without walking the path.
		cod.jumptoWP(cod.waypoints.Count - 1);
		Assert.True(TestStart.WaitUntil(() => cod.isThreateningHQ && hq.getHealthP() < 0.4f, 20f));
		hq.dealDamage(float.MaxValue, GE_GameConst.dmgType.special, null);
		Player.Wait(2f);
		Assert.True(hq.isDead);
		// The dead HQ is still what getHQ returns.
		Assert.Same(hq, um.getHQ());
		Assert.False(GE_Main.instance.missionRunning());
	}

	[Fact]
	public void damageIsScaledByTypeResistanceAndSpecialIsNot()
	{
		newUnitManager();
		GE_BaseUnit u = newUnit<GE_BaseUnit>(0f);
		u.phys_dmg_multiplyer = 0.5f;
		u.fire_dmg_multiplyer = 2f;
		u.dealDamage(20f, GE_GameConst.dmgType.physical);
		u.dealDamage(10f, GE_GameConst.dmgType.energy);
		u.dealDamage(10f, GE_GameConst.dmgType.fire);
		u.dealDamage(10f, GE_GameConst.dmgType.special);
		// From 100 health the losses are 20×0.5 = 10 physical, 10 energy, 10×2 = 20 fire and 10
		// unscaled special, which is 50 in all.
		Assert.Equal(50f, u.getHealth(), 3);
		Assert.Equal(0.5f, u.getHealthP(), 3);
	}

	[Fact]
	public void lethalDamageKillsOnceAndImmortalsHoldAtOne()
	{
		newUnitManager();
		GE_BaseUnit u = newUnit<GE_BaseUnit>(0f);
		GE_BaseUnit tutorialHero = newUnit<GE_BaseUnit>(10f);
		tutorialHero.canDie = false;
		u.dealDamage(float.MaxValue, GE_GameConst.dmgType.fire);
		tutorialHero.dealDamage(500f, GE_GameConst.dmgType.physical);
		Assert.True(u.isDead);
		Assert.False(u.isValidAggressionTarget());
		Assert.False(tutorialHero.isDead);
		// With canDie false, 500 damage on 100 health stops at 1.
		Assert.Equal(1f, tutorialHero.getHealth());
	}

	[Fact]
	public void affectorsShieldAndRuinChangeDamageTaken()
	{
		newUnitManager();
		GE_BaseUnit shielded = newUnit<GE_BaseUnit>(0f, 1000f);
		GE_BaseUnit ruined = newUnit<GE_BaseUnit>(10f, 1000f);
		GE_UnitAffector_HCIBasicShield shield = new GE_UnitAffector_HCIBasicShield();
		shield.effectLifespan = 10f;
		shielded.addAffector(shield);
		ruined.ruin(5f, 0.5f);
		shielded.dealDamage(300f, GE_GameConst.dmgType.physical);
		ruined.dealDamage(100f, GE_GameConst.dmgType.physical);
		// 300 physical on the shielded unit costs only 100, while 100 on the ruined unit costs
		// 150.
		Assert.Equal(900f, shielded.getHealth(), 3);
		Assert.Equal(850f, ruined.getHealth(), 3);
		Assert.Same(shield, shielded.getAffectorNamed("basicShield"));
	}

	[Fact]
	public void unitTargetsTheClosestEnemyInRangeAndDropsItWhenDead()
	{
		GE_SubSys_UnitManager um = newUnitManager();
		GE_BaseUnit hero = newUnit<GE_BaseUnit>(0f);
		GE_BaseUnit near = newUnit<GE_BaseUnit>(150f);
		GE_BaseUnit farther = newUnit<GE_BaseUnit>(-200f);
		GE_BaseUnit outOfRange = newUnit<GE_BaseUnit>(400f);
		// The list is in reverse distance order, so picking the nearest unit (150 away, against
		// 200 and 400) doesn't come from list order.
		um.getEnemies().AddRange(new GE_BaseUnit[] { outOfRange, farther, near });
		Engine.Step(1f / 60f);
		Assert.Same(near, hero.aggressionTarget);
		Assert.False(hero.validateAggressionTarget(outOfRange));
		near.dealDamage(1000f, GE_GameConst.dmgType.physical);
		// Stepping one second of frames lets the hero drop the dead target and lets the manager
		// remove it from the enemies.
		for(int i = 0; i < 60; i++)
			Engine.Step(1f / 60f);
		Assert.Same(farther, hero.aggressionTarget);
		Assert.DoesNotContain(near, um.getEnemies());
	}

	[Fact]
	public void spatialQueriesHonourTheRadius()
	{
		GE_SubSys_UnitManager um = newUnitManager();
		GE_BaseUnit enemy = newUnit<GE_BaseUnit>(300f);
		um.getEnemies().Add(enemy);
		Assert.Null(um.getClosestEnemyToLocationWithMaxRadius(Vector3.zero, 250f));
		Assert.Same(enemy, um.getClosestEnemyToLocationWithMaxRadius(Vector3.zero, 310f));
		// The enemy is 100 from this point, and with these arguments it loses 40 of its 100
		// health.
		um.dealEnemySplashDamageAtLocation(new Vector3(300f, 0f, 100f), 0f, 0f, 40f, 150f, null, false, false);
		Assert.Equal(60f, enemy.getHealth(), 3);
	}
}
