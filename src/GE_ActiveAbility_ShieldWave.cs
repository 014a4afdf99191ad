/*
 * Sends a shield blast wave out from the hero's position that covers a rank-scaled area for a
 * rank-scaled duration. Both values are a base plus an increment times skillRank. The stats lists
 * show them at the current and next rank, and execution doubles the radius for the wave while
 * passing the duration and rank unchanged.
 */
using UnityEngine;

public class GE_ActiveAbility_ShieldWave : GE_BaseActiveAbility
{
	public GE_ActiveAbility_ShieldWave()
	: base()
	{
	}
	
	public override string getSkillDescription()
	{
		return "Shields all surrounding soldiers & towers from enemy damage and 99.9% of household germs.";
	}
	
	public override int getMaxRank()
	{
		return 10;
	}
	
	public override int getSkillCost(GE_HeroDataFile.ENUM_HeroClass heroClass)
	{
		// Cost is 5 for any hero class; the argument is not read.
		return 5;
	}

	public override System.Collections.Generic.List<string> getStatsListCurrent()
	{
		float shieldDuration 	= GE_GameConst.getSkillVal_shieldWaveDuration() + GE_GameConst.getSkillVal_shieldWaveDurationInc() * (skillRank);
		float shieldRadius 		= GE_GameConst.getSkillVal_shieldWaveRadius() + GE_GameConst.getSkillVal_shieldWaveRadiusInc() * (skillRank);
		
		System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
		list.Add("duration: " + shieldDuration);
		list.Add("radius: " + shieldRadius);
		
		return list;
	}
	public override System.Collections.Generic.List<string> getStatsListNext()
	{
		float shieldDuration 	= GE_GameConst.getSkillVal_shieldWaveDuration() + GE_GameConst.getSkillVal_shieldWaveDurationInc() * (skillRank+1);
		float shieldRadius 		= GE_GameConst.getSkillVal_shieldWaveRadius() + GE_GameConst.getSkillVal_shieldWaveRadiusInc() * (skillRank+1);
		
		System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
		list.Add("duration: " + shieldDuration);
		list.Add("radius: " + shieldRadius);
		
		return list;
	}
	
	public override void init()
	{
		base.init();
		
		// Cooldown is 180 and does not change with rank.
		cooloffDuration = 180.0f;
	}
	
	public override void executeActiveEffect(Vector3 inLocation, Vector3 screenPosition)
	{
		base.executeActiveEffect(inLocation, screenPosition);
		
		GE_DynamicForce_BlastWave blastWave = GE_GameMap.instance.spawnBlastWave(heroUnit.transform.position, GE_DynamicForce_BlastWave.ENUM_WaveType.shield);
		// The radius is doubled here; for example, a shown radius of 120 gives a blastRadiusMax of
		// 240.
		blastWave.blastRadiusMax = (GE_GameConst.getSkillVal_shieldWaveRadius() + GE_GameConst.getSkillVal_shieldWaveRadiusInc() * (skillRank)) * 2.0f;
		blastWave.effectDuration = GE_GameConst.getSkillVal_shieldWaveDuration() + GE_GameConst.getSkillVal_shieldWaveDurationInc() * (skillRank);
		// The wave receives the rank in addition to the derived duration and radius.
		blastWave.effectRank = skillRank;
	}
}
