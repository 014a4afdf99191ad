using UnityEngine;
using Xunit;

public class AbilityTests
{
	[Fact]
	public void abilityIsReadyThenCoolsOffAfterUseAndCancelledPrepDoesNotSpendIt()
	{
		Engine.Reset();
		GE_BaseActiveAbility ability = new GE_BaseActiveAbility();
		ability.init();
		Assert.Equal(1f, ability.timerP);

		ability.prepActiveEffect();
		ability.canclePrep();
		Assert.False(ability.activeEffectIsPrepped);
		Assert.Equal(1f, ability.timerP);

		ability.prepActiveEffect();
		ability.executeActiveEffect(Vector3.zero, Vector3.zero);
		Assert.False(ability.activeEffectIsPrepped);
		Assert.Equal(0f, ability.timerP);

		Engine.Step(ability.cooloffDuration / 2f);
		Assert.Equal(0.5f, ability.timerP, 3);
		Assert.Equal(0.5f, ability.timerP, 3);
		Engine.Step(ability.cooloffDuration / 2f + 1f);
		Assert.Equal(1f, ability.timerP);
	}

	[Fact]
	public void statLinesFollowTheRank()
	{
		GE_HeroSkill healWave = new GE_ActiveAbility_HealWave();
		healWave.skillRank = 2;
		Assert.Equal("heal 28%", healWave.getStatsListCurrent()[0]);
		Assert.Equal("heal 32%", healWave.getStatsListNext()[0]);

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
}
