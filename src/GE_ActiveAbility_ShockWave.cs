/*
 * Sends a shock blast wave out from the hero's position that damages and slows, with damage and
 * slow duration both growing with rank. The stats lists show those two values; the wave radius is
 * not rank-scaled and is not listed. init adds nothing to base.init, so cooldown and targeting
 * keep their base values.
 */
using UnityEngine;

public class GE_ActiveAbility_ShockWave : GE_BaseActiveAbility
{
	public GE_ActiveAbility_ShockWave()
	: base()
	{
	}
	
	public override string getSkillDescription()
	{
		return "A wide blast of energy damages and slows all surrounding enemies.";
	}
	
	public override int getMaxRank()
	{
		return 20;
	}
	
	public override int getSkillCost(GE_HeroDataFile.ENUM_HeroClass heroClass)
	{
		return 1;
	}

	public override System.Collections.Generic.List<string> getStatsListCurrent()
	{
		float duration	= GE_GameConst.getSkillVal_shockWaveSlowDuration() + GE_GameConst.getSkillVal_shockWaveSlowDurationInc() * (skillRank);
		float dmg 		= GE_GameConst.getSkillVal_shockWaveDMG() + GE_GameConst.getSkillVal_shockWaveDMGInc() * (skillRank);
		
		System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
		list.Add("duration: " + duration);
		list.Add("damage: " + dmg);
		
		return list;
	}
	public override System.Collections.Generic.List<string> getStatsListNext()
	{
		float duration	= GE_GameConst.getSkillVal_shockWaveSlowDuration() + GE_GameConst.getSkillVal_shockWaveSlowDurationInc() * (skillRank+1);
		float dmg 		= GE_GameConst.getSkillVal_shockWaveDMG() + GE_GameConst.getSkillVal_shockWaveDMGInc() * (skillRank+1);
		
		System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
		list.Add("duration: " + duration);
		list.Add("damage: " + dmg);
		
		return list;
	}
	
	public override void init()
	{
		base.init();
	}
	
	public override void executeActiveEffect(Vector3 inLocation, Vector3 screenPosition)
	{
		base.executeActiveEffect(inLocation, screenPosition);
		
		GE_DynamicForce_BlastWave blastWave = GE_GameMap.instance.spawnBlastWave(heroUnit.transform.position, GE_DynamicForce_BlastWave.ENUM_WaveType.shock);
		// The radius constant is doubled with no rank term, so every rank gets the same wave size.
		blastWave.blastRadiusMax = GE_GameConst.getSkillVal_shockWaveRadius() * 2.0f;
		blastWave.effectDuration = GE_GameConst.getSkillVal_shockWaveSlowDuration() + GE_GameConst.getSkillVal_shockWaveSlowDurationInc() * (skillRank);
		// slowAmount is a fixed 0.01 at every rank.
		blastWave.slowAmount = 0.01f;
		// energyDMG uses the same sum the damage line shows; for example, a base of 20 with an
		// increment of 5 at rank 3 gives 35.
		blastWave.energyDMG = GE_GameConst.getSkillVal_shockWaveDMG() + GE_GameConst.getSkillVal_shockWaveDMGInc() * (skillRank);
		blastWave.sourceUnit = heroUnit;
	}
}
