using UnityEngine;
using Xunit;

/// <summary>
/// Defending with towers, played from the menus, and the tower and weapon rules: costs and
/// sell value, repair, the damage split and critical hits, range, and the shop's prices.
/// </summary>
public class TowerTests
{
	/// <summary>
	/// A new game up to the main menu: the assets and the game data are loaded.
	/// </summary>
	private static void startToMainMenu()
	{
		TestStart.BuildFresh();
		Player.Wait(5f);
	}

	private static GE_BaseTower newTower(string inType, int inLevel)
	{
		startToMainMenu();
		GE_SubSys_FXManager.instance.reset();
		GE_BaseTower tower = GE_SubSys_UnitManager.instance.spawnTowerFromPrefab(OTTTDAssets.instance.tower_installPoint);
		tower.installTurretByName(inType, false, inLevel);
		return tower;
	}

	private static GE_BaseUnit newTarget(float inX)
	{
		GE_BaseUnit u = GE_GameMap.instance.createCustomObject<GE_BaseUnit>("target");
		u.setPosition(new Vector3(inX, 0f, 0f));
		u.setUnitHealth(1000f);
		return u;
	}

	private static Vector3 onScreen(MonoBehaviour inObj)
	{
		return GE_GameMap.instance.mapCamera.WorldToScreenPoint(inObj.transform.position);
	}

	private static void tap(MonoBehaviour inObj)
	{
		Vector3 p = onScreen(inObj);
		Player.Tap(p.x, p.y);
		Player.Wait(0.5f);
	}

	/// <summary>
	/// A new game through the intro and the first hero into the tutorial, then as the tutorial
	/// asks: look around, select the hero, move it, and build a gatling on the build point from
	/// its radial menu. Returns that tower.
	/// </summary>
	private static GE_BaseTower playTutorialToFirstTower()
	{
		TestStart.NewGameToTutorial();
		Player.Wait(3f);
		for(int i = 0; i < 4; i++)
		{
			Player.Drag(300, 300, 700, 500);
			Player.Drag(700, 500, 300, 300);
		}
		Player.Wait(22f);
		tap(GE_SubSys_UnitManager.instance.getHeroes()[0]);
		Player.Wait(2f);
		Vector3 nodeA = GE_GameMap.instance.mapCamera.WorldToScreenPoint(GE_GameMap.instance.getPositionOfNamedNode("A"));
		Player.Tap(nodeA.x, nodeA.y);
		Player.Wait(10f);
		GE_BaseTower tower = (GE_BaseTower)GE_SubSys_UnitManager.instance.getTowers()[0];
		Assert.Equal(300, GE_GameMap.instance.buildMoney);
		tap(tower);
		Assert.True(Player.Tap("gTowerBtnGatlingLVL1"));
		return tower;
	}

	[Fact]
	public void aGatlingBuiltFromTheRadialMenuShootsAndKillsTheEnemies()
	{
		GE_BaseTower tower = playTutorialToFirstTower();
		Assert.Equal(200, GE_GameMap.instance.buildMoney);
		Player.Wait(4f);
		Assert.Equal(1, tower.getCurrentLevel());
		Player.Wait(6f);
		Assert.NotEmpty(GE_SubSys_UnitManager.instance.getEnemies());
		Player.Wait(20f);
		// All three fish are dead and their kill money is paid.
		Assert.Empty(GE_SubSys_UnitManager.instance.getEnemies());
		Assert.True(GE_GameMap.instance.buildMoney > 200);
	}

	[Fact]
	public void upgradeRepairSellAndSpecialiseChargeAndPayByTheRules()
	{
		GE_BaseTower tower = playTutorialToFirstTower();
		Player.Wait(30f);
		int money = GE_GameMap.instance.buildMoney;
		tap(tower);
		Assert.True(Player.Tap("gIconUpgrade"));
		Assert.Equal(money - 160, GE_GameMap.instance.buildMoney);
		Player.Wait(4f);
		Assert.Equal(2, tower.getCurrentLevel());
		Assert.Equal(12f, tower.getWPN().physicalDamage);

		// 600 of 750 lost costs 80 to repair; 30 money pays for 3/8 of it (the engineer standing
		// by repairs some more).
		tower.dealDamage(600f, GE_GameConst.dmgType.special);
		GE_GameMap.instance.spendAllBuildMoney();
		GE_GameMap.instance.giveBuildMoney(30);
		tap(tower);
		Assert.True(Player.Tap("gTowerBuildRepairIcon"));
		Assert.Equal(0, GE_GameMap.instance.buildMoney);
		Assert.InRange(tower.getHealth(), 375f, 749f);

		GE_GameMap.instance.tutorialMode = false;
		GE_SubSys_UnitManager.instance.deselectUnits();
		tap(tower);
		Assert.True(Player.Tap("gTowerBuildSellIcon"));
		Assert.Equal(130, GE_GameMap.instance.buildMoney);
		Assert.False(tower.hasInstallation());

		GE_GameMap.instance.giveBuildMoney(470);
		GE_GameData.setTechLevel(20);
		tap(tower);
		Assert.True(Player.Tap("gTowerBtnGatlingLVL1"));
		Player.Wait(4f);
		tap(tower);
		Assert.True(Player.Tap("gTowerBtnBlamwitzerLVL1"));
		Assert.Equal(200, GE_GameMap.instance.buildMoney);
		Player.Wait(4f);
		Assert.Equal(GE_GameConst.towerArchType.blamwitzer, tower.towerType);
		Assert.Equal(120f, tower.getWPN().physicalDamage);

		// Two upgrades (450 and 600) reach the game data's maxLevel 3, which ends the upgrades.
		GE_GameMap.instance.giveBuildMoney(1050);
		for(int i = 0; i < 2; i++)
		{
			tap(tower);
			Assert.True(Player.Tap("gIconUpgrade"));
			Player.Wait(4f);
		}
		Assert.Equal(3, tower.getCurrentLevel());
		Assert.Equal(200, GE_GameMap.instance.buildMoney);
		Assert.True(tower.atMaxLevel());
	}

	[Fact]
	public void repairRestoresTheShareOfMissingHealthPaidFor()
	{
		GE_BaseTower tower = newTower("pulseCannon", 1);
		tower.dealDamage(440f, GE_GameConst.dmgType.special);
		// 80% of health missing: 0.8 of the build cost 150.
		Assert.Equal(120f, tower.getRepairCost(), 3);
		tower.repair(30f / 120f, true);
		Assert.Equal(220f, tower.getHealth(), 3);
		tower.repair(1f, true);
		Assert.Equal(1f, tower.getHealthP(), 3);
	}

	[Fact]
	public void aShotSplitsItsDamageByTypeAndACriticalDoublesIt()
	{
		startToMainMenu();
		GE_BaseWeapon wpn = GE_GameMap.instance.createTypedObjectFromPrefab<GE_BaseWeapon>(OTTTDAssets.instance.getHeroWeaponByName("wpn_mgun_tommy2000"));
		GE_SubSys_FXManager.instance.reset();
		GE_BaseUnit target = newTarget(0f);
		target.phys_dmg_multiplyer = 0.5f;
		target.fire_dmg_multiplyer = 2f;
		float expected = wpn.physicalDamage * 0.5f + wpn.fireDamage * 2f;
		Assert.True(wpn.physicalDamage > 0f && wpn.fireDamage > 0f);
		wpn.criticlChance = 0f;
		wpn.manualDischarge(target);
		Assert.Equal(1000f - expected, target.getHealth(), 2);
		wpn.criticlChance = 1f;
		wpn.manualDischarge(target);
		Assert.Equal(1000f - 3f * expected, target.getHealth(), 2);
	}

	[Fact]
	public void aTowerFiresOnlyAtEnemiesWithinItsRange()
	{
		GE_BaseTower tower = newTower("gatling", 1);
		GE_BaseUnit near = newTarget(260f);
		GE_BaseUnit far = newTarget(-300f);
		GE_SubSys_UnitManager.instance.getEnemies().Add(far);
		GE_SubSys_UnitManager.instance.getEnemies().Add(near);
		Player.Wait(3f);
		Assert.True(near.getHealth() < 1000f);
		Assert.Equal(1000f, far.getHealth());
	}

	/// <summary>
	/// The shop's weapons: each class has a weapon for every tier, priced higher tier by tier.
	/// </summary>
	[Fact]
	public void theShopListsEachClassByTierWithRisingPrices()
	{
		startToMainMenu();
		foreach(ENUM_weaponClass c in new ENUM_weaponClass[] { ENUM_weaponClass.machineGun, ENUM_weaponClass.pistol, ENUM_weaponClass.rocketLauncher, ENUM_weaponClass.mortar, ENUM_weaponClass.heavy, ENUM_weaponClass.sniper })
		{
			int lastCoins = -1;
			for(int tier = 1; tier <= GE_GameData.GetBestWeaponTier(c); tier++)
			{
				GE_BaseWeapon w = OTTTDAssets.instance.getHeroWeaponByName(GE_GameData.createHeroWeapon(tier, c).prefabName).GetComponent<GE_BaseWeapon>();
				Assert.Equal(c, w.weaponClass);
				Assert.Equal(tier, w.qualityTier);
				Assert.True(w.calculateCoinCost() > lastCoins && w.dps > 0f);
				lastCoins = w.calculateCoinCost();
			}
		}
	}
}
