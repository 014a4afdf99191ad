using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class AbilityTests
{
	[Fact]
	public void statLinesFollowTheRank()
	{
		GE_HeroSkill berserk = new GE_ActiveAbility_Berserk();
		berserk.skillRank = 2;
		Assert.Equal("damage +60%", berserk.getStatsListCurrent()[0]);
		Assert.Equal("damage +65%", berserk.getStatsListNext()[0]);

		GE_HeroSkill endurance = new GE_PassiveSkill_Endurance();
		endurance.skillRank = 3;
		Assert.Equal("health +15%", endurance.getStatsListCurrent()[0]);
		Assert.Equal("health +20%", endurance.getStatsListNext()[0]);
	}

	[Fact]
	public void trainedPassivesChangeTheHerosStats()
	{
		Engine.Reset();
		GE_BaseHero hero = new GameObject("hero").AddComponent<GE_BaseHero>();
		hero.setUnitHealth(1000f);
		hero.moveSpeedBase = 10f;
		float phys = hero.phys_dmg_multiplyer;

		applySkill(new GE_PassiveSkill_Endurance(), 2, hero);
		applySkill(new GE_PassiveSkill_ThickSkin(), 2, hero);
		applySkill(new GE_PassiveSkill_QuickFoot(), 5, hero);

		Assert.Equal(1100f, hero.healthBase, 3);
		Assert.Equal(phys * 0.9f, hero.phys_dmg_multiplyer, 4);
		Assert.Equal(12f, hero.moveSpeedBase, 4);
	}

	private static void applySkill(GE_BasePassiveSkill inSkill, int inRank, GE_BaseHero inHero)
	{
		inSkill.skillRank = inRank;
		inSkill.applyInitialEffect(inHero);
	}

	[Fact]
	public void vengeanceCountsSquadmatesThatFellAndLeftTheHeroList()
	{
		Engine.Reset();
		MGCoreSystem core = new GameObject("core").AddComponent<MGCoreSystem>();
		core.init();
		GE_SubSys_UnitManager um = core.addSubSystem("GE_SubSys_UnitManager") as GE_SubSys_UnitManager;
		GE_BaseHero hero = new GameObject("hero").AddComponent<GE_BaseHero>();
		GE_BaseWeapon wpn = new GameObject("wpn").AddComponent<GE_BaseWeapon>();
		wpn.physicalDamage = 10f;
		wpn.init();
		hero.setWeapon(wpn, hero.transform);
		GE_PassiveSkill_Vengeance vengeance = new GE_PassiveSkill_Vengeance();
		applySkill(vengeance, 2, hero);
		um.getHeroes().Add(hero);
		for(int i = 0; i < 2; i++)
		{
			// Clones fall without a data file or a level.
			um.getHeroes().Add(new GameObject("mate").AddComponent<GE_BaseHero>());
			(um.getHeroes()[i + 1] as GE_BaseHero).isClone = true;
		}
		vengeance.applyOngoingEffect(hero);
		um.getHeroes()[1].killUnit();
		um.getHeroes()[2].killUnit();
		um.Update();
		vengeance.applyOngoingEffect(hero);
		Assert.Single(um.getHeroes());
		Assert.Equal(14f, wpn.physicalDamage, 3);
	}

	[Fact]
	public void pointBlankAddsUpToItsRankBonusAsTheEnemyIsCloser()
	{
		TestStart.BuildFresh();
		Player.Wait(5f);
		GE_SubSys_FXManager.instance.reset();
		GE_BaseHero hero = new GameObject("hero").AddComponent<GE_BaseHero>();
		GE_BaseWeapon wpn = GE_GameMap.instance.createTypedObjectFromPrefab<GE_BaseWeapon>(OTTTDAssets.instance.getHeroWeaponByName("wpn_mgun_tommy2000"));
		wpn.criticlChance = 0f;
		hero.setWeapon(wpn, hero.transform);
		applySkill(new GE_PassiveSkill_PointBlank(), 4, hero);
		float shot = wpn.physicalDamage + wpn.energyDamage + wpn.fireDamage;
		GE_BaseUnit near = GE_GameMap.instance.createCustomObject<GE_BaseUnit>("near");
		GE_BaseUnit edge = GE_GameMap.instance.createCustomObject<GE_BaseUnit>("edge");
		near.setUnitHealth(1000f);
		edge.setUnitHealth(1000f);
		edge.setPosition(new Vector3(wpn.range, 0f, 0f));
		wpn.manualDischarge(near);
		wpn.manualDischarge(edge);
		Assert.Equal(1000f - shot * 1.25f, near.getHealth(), 2);
		Assert.Equal(1000f - shot, edge.getHealth(), 2);
	}

	/// <summary>
	/// A fresh save whose squad, a new hero of each class given, each also trained in the skill
	/// beside it, has landed in the level of index inLevelNum; the squad in slot order.
	/// </summary>
	private static List<GE_BaseUnit> landSquad(int inLevelNum, params (GE_HeroDataFile.ENUM_HeroClass, string)[] inSquad)
	{
		TestStart.BuildFresh();
		Player.Wait(5f);
		MGLocalStorage.setSaveSlot(0);
		foreach ((GE_HeroDataFile.ENUM_HeroClass heroClass, string skill) in inSquad)
		{
			GE_HeroDataFile data = GE_GameData.createNewHero(heroClass);
			data.addSkillBySkillName(skill);
			GE_GameData.addHeroToTeam(data);
		}
		GE_LevelInfo level = GE_GameData.getGameLevels()[inLevelNum];
		GE_Main.instance.selectedLevel = level.prefabName;
		GE_Main.instance.setCurrentMap(level.prefabName);
		GE_Main.instance.setLevelNum(inLevelNum);
		UI_MenuSystem.instance.openUIScreen("loading", "game_normal");
		Player.Wait(5f);
		Player.Tap("CLOSE");
		Player.Wait(10f);
		return GE_SubSys_UnitManager.instance.getHeroes();
	}

	/// <summary>
	/// An assault hero trained in Heal Wave deploys in a level; a tap on the ability's
	/// card heals the hurt hero and starts the cooldown, so a second tap does nothing.
	/// </summary>
	[Fact]
	public void anAbilityCardTapInALevelHealsTheHeroAndCoolsOff()
	{
		GE_BaseHero hero = landSquad(1, (GE_HeroDataFile.ENUM_HeroClass.assault, "healWave"))[0] as GE_BaseHero;
		Assert.True(hero.hasAbilitiesInUI);
		// Prepping the ability again cancels it, and a cancelled prep does not spend it.
		GE_BaseActiveAbility healWave = hero.getActiveAbilities().Find(a => a.skillName == "healWave");
		GE_SubSys_UnitManager.instance.prepAbility(healWave);
		GE_SubSys_UnitManager.instance.prepAbility(healWave);
		Assert.False(healWave.activeEffectIsPrepped);
		Assert.Equal(1f, healWave.timerP);
		hero.dealDamage(hero.healthBase / 2f, GE_GameConst.dmgType.special);
		float hurt = hero.getHealth();
		Assert.True(Player.Tap("gSkillIconHealWave"));
		Assert.True(hero.getHealth() > hurt);
		Assert.True(healWave.timerP < 1f);

		float healed = hero.getHealth();
		hero.dealDamage(1f, GE_GameConst.dmgType.special);
		Player.Tap("gSkillIconHealWave");
		Assert.True(hero.getHealth() < healed);
	}

	/// <summary>
	/// In a squad of three heroes with two abilities each, the second hero's portrait and
	/// its second ability's icon, tapped where show gives them, act on that hero and ability only;
	/// and an enemy in view is listed by show.
	/// </summary>
	[Fact]
	public void theSecondHerosPortraitAndAbilityIconActOnThemOnly()
	{
		List<GE_BaseUnit> squad = landSquad(2, (GE_HeroDataFile.ENUM_HeroClass.engineer, "shieldWave"),
			(GE_HeroDataFile.ENUM_HeroClass.assault, "healWave"), (GE_HeroDataFile.ENUM_HeroClass.recon, "satCannon"));
		Assert.True(Player.Tap("gHeroCellPortraitAssault"));
		Assert.Same(squad[1], Assert.Single(squad.FindAll(h => h.isSelected)));
		Assert.True(Player.Tap("gSkillIconHealWave"));
		Assert.Null(GE_SubSys_UnitManager.instance.getPreppedAbility());
		foreach (GE_BaseUnit hero in squad)
			foreach (GE_BaseActiveAbility ability in (hero as GE_BaseHero).getActiveAbilities())
				Assert.Equal(ability.skillName == "healWave", ability.timerP < 1f);

		Assert.True(Player.Tap("gBringIt"));
		// The level's tower may kill a wave before it comes in view, so each next wave is called too.
		Assert.True(TestStart.WaitUntil(() =>
		{
			Player.Tap("gBringIt");
			return GE_SubSys_UnitManager.instance.getEnemies().Exists(e => TestStart.Shows(e.name));
		}, 60f));
	}
}
