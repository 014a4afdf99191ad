/*
 * Drops a rank-scaled number of "frag" bombs on a chosen ground location. The count is a base
 * value plus an increment times skillRank, computed the same way in both stats lists and in
 * executeActiveEffect. executeActiveEffect sends it to spawnBombStrikeAtLocation with the "frag"
 * kind after the base step.
 */
using UnityEngine;

public class GE_ActiveAbility_Fragbomb : GE_BaseActiveAbility
{
	public GE_ActiveAbility_Fragbomb()
	: base()
	{
	}
	
	public override string getSkillDescription()
	{
		return "Make an impact with bombs from the sky. Flowers not included.";
	}
	
	public override int getMaxRank()
	{
		return 15;
	}
	
	public override int getSkillCost(GE_HeroDataFile.ENUM_HeroClass heroClass)
	{
		return 1;
	}

	public override System.Collections.Generic.List<string> getStatsListCurrent()
	{
		float numBombs = GE_GameConst.getSkillVal_fireBombNumBombs() + GE_GameConst.getSkillVal_fireBombNumBombsInc() * (skillRank);
		
		System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
		list.Add(numBombs + " bombs");
		
		return list;
	}
	/// <summary>
	/// The preview uses skillRank+1, so at rank 0 it shows the count a first rank-up would give:
	/// the base plus one increment.
	/// </summary>
	public override System.Collections.Generic.List<string> getStatsListNext()
	{
		float numBombs = GE_GameConst.getSkillVal_fireBombNumBombs() + GE_GameConst.getSkillVal_fireBombNumBombsInc() * (skillRank+1);
		
		System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
		list.Add(numBombs + " bombs");
		
		return list;
	}
	
	public override void init()
	{
		base.init();
		requiresTarget = true;
		// Cooldown is a fixed 120 and is not scaled by rank.
		cooloffDuration = 120.0f;
		preppedDescription = "Fragbomb --- select ground location";
	}
	
	public override void executeActiveEffect(Vector3 inLocation, Vector3 screenPosition)
	{
		base.executeActiveEffect(inLocation, screenPosition);
		
		int numBombs = GE_GameConst.getSkillVal_fireBombNumBombs() + GE_GameConst.getSkillVal_fireBombNumBombsInc() * (skillRank);
		GE_GameMap.instance.spawnBombStrikeAtLocation(inLocation, "frag", numBombs);
	}
}
