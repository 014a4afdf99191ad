/*
 * Drops a rank-scaled number of bombs on a chosen ground location through the map's bomb-strike
 * spawner, using the "deathpocalypse" kind. The count is a base value plus an increment times
 * skillRank. Both stats lists show it at the current and next rank, and execution sends the same
 * count after the base step.
 */
using UnityEngine;

public class GE_ActiveAbility_Deathpocalypse : GE_BaseActiveAbility
{
	public GE_ActiveAbility_Deathpocalypse()
	: base()
	{
	}
	
	public override string getSkillDescription()
	{
		return "Show them you really care with a mixed gift basket of bombs delivered from the sky.";
	}
	
	public override int getMaxRank()
	{
		return 10;
	}
	
	public override int getSkillCost(GE_HeroDataFile.ENUM_HeroClass heroClass)
	{
		return 6;
	}

	public override System.Collections.Generic.List<string> getStatsListCurrent()
	{
		// The count is held in a float only for display, while execution stores the same sum in an
		// int, so it is a whole number; for example, a base of 5 with an increment of 1 at rank 2
		// shows 7 bombs.
		float numBombs = GE_GameConst.getSkillVal_deathpocalypseNumBombs() + GE_GameConst.getSkillVal_deathpocalypseNumBombsInc() * (skillRank);
		
		System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
		list.Add(numBombs + " bombs");
		
		return list;
	}
	public override System.Collections.Generic.List<string> getStatsListNext()
	{
		float numBombs = GE_GameConst.getSkillVal_deathpocalypseNumBombs() + GE_GameConst.getSkillVal_deathpocalypseNumBombsInc() * (skillRank+1);
		
		System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
		list.Add(numBombs + " bombs");
		
		return list;
	}
	
	public override void init()
	{
		base.init();
		requiresTarget = true;
		preppedDescription = "Deathpocalypse --- select ground target for unfriendly devastation";
		// Cooldown is a fixed 180, the same at every rank.
		cooloffDuration = 180.0f;
		requiresTarget = true;
	}
	
	public override void executeActiveEffect(Vector3 inLocation, Vector3 screenPosition)
	{
		base.executeActiveEffect(inLocation, screenPosition);
		
		int numBombs = GE_GameConst.getSkillVal_deathpocalypseNumBombs() + GE_GameConst.getSkillVal_deathpocalypseNumBombsInc() * (skillRank);
		GE_GameMap.instance.spawnBombStrikeAtLocation(inLocation, "deathpocalypse", numBombs);
	}
}
