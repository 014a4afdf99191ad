/*
 * Calls in air support at a chosen location for a duration that grows with rank. The duration is a
 * base value plus an increment times skillRank. Both stats lists show it, one at the current rank
 * and one at the next, and executeActiveEffect passes the same value to the map after the base
 * step runs.
 */
using UnityEngine;

public class GE_ActiveAbility_AirSupport : GE_BaseActiveAbility
{
	public GE_ActiveAbility_AirSupport()
	: base()
	{
	}
	
	public override string getSkillDescription()
	{
		return "It's a little robot friend that hates everyone you do!";
	}
	
	public override int getMaxRank()
	{
		return 5;
	}
	
	/// <summary>
	/// Cost is 5 for whatever heroClass is passed, since the argument is not read.
	/// </summary>
	public override int getSkillCost(GE_HeroDataFile.ENUM_HeroClass heroClass)
	{
		return 5;
	}

	public override System.Collections.Generic.List<string> getStatsListCurrent()
	{
		float duration	= GE_GameConst.getSkillVal_airSupportDuration() + GE_GameConst.getSkillVal_airSupportDurationInc() * (skillRank);
		
		System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
		list.Add("duration: " + duration);

		return list;
	}
	/// <summary>
	/// Previews the next rank with skillRank+1; for example, a base of 10 and an increment of 2 at
	/// rank 3 show 18 here against 16 in the current list.
	/// </summary>
	public override System.Collections.Generic.List<string> getStatsListNext()
	{
		float duration	= GE_GameConst.getSkillVal_airSupportDuration() + GE_GameConst.getSkillVal_airSupportDurationInc() * (skillRank+1);
		
		System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
		list.Add("duration: " + duration);
		
		return list;
	}
	
	public override void init()
	{
		base.init();
		// Fixed 240-second cooldown, the same at every rank.
		cooloffDuration = 240.0f;
	}
	
	public override void executeActiveEffect(Vector3 inLocation, Vector3 screenPosition)
	{
		base.executeActiveEffect(inLocation, screenPosition);
		
		GE_GameMap.instance.spawnAirSupportAtLocation(inLocation, heroUnit, GE_GameConst.getSkillVal_airSupportDuration() + GE_GameConst.getSkillVal_airSupportDurationInc() * (skillRank));
	}
}
