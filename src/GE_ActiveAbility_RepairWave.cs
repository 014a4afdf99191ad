/*
 * Sends a tower-repair blast wave out from the hero's own position, not from the picked location,
 * with a radius that grows with rank. The stats lists show the radius as base plus increment times
 * skillRank, and execution doubles it for the wave.
 */
using UnityEngine;

public class GE_ActiveAbility_RepairWave : GE_BaseActiveAbility
{
	public GE_ActiveAbility_RepairWave()
	: base()
	{
	}
	
	public override string getSkillDescription()
	{
		return "Repairs all surrounding towers instantly before you can say Mississippi.";
	}
	
	public override int getMaxRank()
	{
		return 10;
	}
	
	public override int getSkillCost(GE_HeroDataFile.ENUM_HeroClass heroClass)
	{
		return 3;
	}

	public override System.Collections.Generic.List<string> getStatsListCurrent()
	{
		float radius	= GE_GameConst.getSkillVal_repairWaveRadius() + GE_GameConst.getSkillVal_repairWaveRadiusInc() * (skillRank);
		
		System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
		list.Add("radius: " + radius);
		
		return list;
	}
	public override System.Collections.Generic.List<string> getStatsListNext()
	{
		float radius	= GE_GameConst.getSkillVal_repairWaveRadius() + GE_GameConst.getSkillVal_repairWaveRadiusInc() * (skillRank+1);
		
		System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
		list.Add("radius: " + radius);
		
		return list;
	}
	
	public override void init()
	{
		base.init();
		// Cooldown stays 100 at every rank.
		cooloffDuration = 100.0f;
	}
	
	public override void executeActiveEffect(Vector3 inLocation, Vector3 screenPosition)
	{
		base.executeActiveEffect(inLocation, screenPosition);
		
		GE_DynamicForce_BlastWave blastWave = GE_GameMap.instance.spawnBlastWave(heroUnit.transform.position, GE_DynamicForce_BlastWave.ENUM_WaveType.repairTowers);
		// blastRadiusMax is twice the shown radius; for example, 150 at the current rank gives a
		// wave maximum of 300.
		blastWave.blastRadiusMax = (GE_GameConst.getSkillVal_repairWaveRadius() + GE_GameConst.getSkillVal_repairWaveRadiusInc() * (skillRank)) * 2.0f;
	}
}
