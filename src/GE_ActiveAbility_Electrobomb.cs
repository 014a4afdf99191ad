/*
 * Drops a rank-scaled number of "electro" bombs on a chosen ground location. The count formula,
 * base plus increment times skillRank, is shared by both stats lists and by executeActiveEffect,
 * which passes it to spawnBombStrikeAtLocation after the base step.
 */
using UnityEngine;

public class GE_ActiveAbility_Electrobomb : GE_BaseActiveAbility
{
	public GE_ActiveAbility_Electrobomb()
	: base()
	{
	}
	
	public override string getSkillDescription()
	{
		return "Nothing says I love you more than dropping an energy bomb on enemies.";
	}
	
	public override int getMaxRank()
	{
		return 15;
	}
	
	/// <summary>
	/// Cost is 1 for any hero class.
	/// </summary>
	public override int getSkillCost(GE_HeroDataFile.ENUM_HeroClass heroClass)
	{
		return 1;
	}

	public override System.Collections.Generic.List<string> getStatsListCurrent()
	{
		float numBombs = GE_GameConst.getSkillVal_electroBombNumBombs() + GE_GameConst.getSkillVal_electroBombNumBombsInc() * (skillRank);
		
		System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
		list.Add(numBombs + " bombs");
		
		return list;
	}
	/// <summary>
	/// Previews the next rank using skillRank+1; with an increment of 2 it reads two bombs more
	/// than the current list.
	/// </summary>
	public override System.Collections.Generic.List<string> getStatsListNext()
	{
		float numBombs = GE_GameConst.getSkillVal_electroBombNumBombs() + GE_GameConst.getSkillVal_electroBombNumBombsInc() * (skillRank+1);
		
		System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
		list.Add(numBombs + " bombs");
		
		return list;
	}
	
	public override void init()
	{
		base.init();
		requiresTarget = true;
		// Cooldown stays 120 at every rank; only the bomb count grows.
		cooloffDuration = 120.0f;
		preppedDescription = "Electrobomb --- select ground location";
	}
	
	public override void executeActiveEffect(Vector3 inLocation, Vector3 screenPosition)
	{
		base.executeActiveEffect(inLocation, screenPosition);
		
		int numBombs = GE_GameConst.getSkillVal_electroBombNumBombs() + GE_GameConst.getSkillVal_electroBombNumBombsInc() * (skillRank);
		GE_GameMap.instance.spawnBombStrikeAtLocation(inLocation, "electro", numBombs);
	}
}
