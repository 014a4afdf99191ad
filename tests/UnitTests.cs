using UnityEngine;
using Xunit;

public class UnitTests
{
	private static GE_SubSys_UnitManager newUnitManager()
	{
		Engine.Reset();
		MGCoreSystem core = new GameObject("core").AddComponent<MGCoreSystem>();
		core.init();
		return core.addSubSystem("GE_SubSys_UnitManager") as GE_SubSys_UnitManager;
	}

	private static T newUnit<T>(float inX, float inHealth = 100f) where T : GE_BaseUnit
	{
		T u = new GameObject(typeof(T).Name).AddComponent<T>();
		u.transform.position = new Vector3(inX, 0f, 0f);
		u.healthBase = inHealth;
		u.init();
		return u;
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
		um.getEnemies().AddRange(new GE_BaseUnit[] { outOfRange, farther, near });
		Engine.Step(1f / 60f);
		Assert.Same(near, hero.aggressionTarget);
		Assert.False(hero.validateAggressionTarget(outOfRange));
		near.dealDamage(1000f, GE_GameConst.dmgType.physical);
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
		um.dealEnemySplashDamageAtLocation(new Vector3(300f, 0f, 100f), 0f, 0f, 40f, 150f, null, false, false);
		Assert.Equal(60f, enemy.getHealth(), 3);
	}
}
