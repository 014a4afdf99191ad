/*
 * Marks an enemy the player picks, for a base duration plus skillRank times an increment.
 * Execution hands both the world location and the screen position to GE_GameMap.markEnemy and
 * treats its bool result as success. On success the base step runs; otherwise the player sees NO
 * TARGET FOUND and the prep is cancelled.
 */
using UnityEngine;

public class GE_ActiveAbility_MarkEnemy : GE_BaseActiveAbility
{
	public GE_ActiveAbility_MarkEnemy()
	: base()
	{
	}
	
	public override string getSkillDescription()
	{
		return "Marked enemies can be targeted by any solider, or tower, with rockets.";
	}
	
	/// <summary>
	/// Max rank is 20, and cost is 1 for any hero class.
	/// </summary>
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
		float duration = GE_GameConst.getSkillVal_markDuration() + (skillRank) * GE_GameConst.getSkillVal_markDurationInc();
		
		System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
		list.Add("duration: " + duration);
		
		return list;
	}
	
	public override System.Collections.Generic.List<string> getStatsListNext()
	{
		float duration = GE_GameConst.getSkillVal_markDuration() + (skillRank+1) * GE_GameConst.getSkillVal_markDurationInc();
		
		System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
		list.Add("duration: " + duration);
		
		return list;
	}
	
	public override void init()
	{
		base.init();
		requiresTarget = true;
		preppedDescription = "Mark Enemy --- select enemy";
	}
	
	public override void executeActiveEffect(Vector3 inLocation, Vector3 screenPosition)
	{
		// The base step comes after the mark attempt, so it runs only when markEnemy reports a
		// hit.
		if (GE_GameMap.instance.markEnemy(inLocation, screenPosition, heroUnit, GE_GameConst.getSkillVal_markDuration() + (skillRank) * GE_GameConst.getSkillVal_markDurationInc()))
		{	
			base.executeActiveEffect(inLocation, screenPosition);
		}
		else
		{	
			UI_Screen_Gameplay.instance.setCustomHUDMSG("NO TARGET FOUND", 2.0f);
			base.cancelPrep();
		}
	}
}
