/*
 * Gives the hero a timed damage-reflect shield affector whose rank is skillRank. The stats lists
 * show a fixed 50% reduction line and a reflect share, base plus skillRank times increment, scaled
 * to a percentage.
 */
using UnityEngine;

public class GE_ActiveAbility_Rebounder : GE_BaseActiveAbility
{
	public GE_ActiveAbility_Rebounder()
	: base()
	{
	}

	public override string getSkillDescription()
	{
		return "absorb a portion of incoming damage and return a whole lot more to the sender.";
	}

	public override int getMaxRank()
	{
		return 5;
	}

	public override int getSkillCost(GE_HeroDataFile.ENUM_HeroClass heroClass)
	{
		return 3;
	}

	public override System.Collections.Generic.List<string> getStatsListCurrent()
	{
		float reflectPercent = GE_GameConst.getSkillVal_rebounderPercent() + (skillRank) * GE_GameConst.getSkillVal_rebounderPercentInc();

		System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
		list.Add("50% dmg reduction");
		// The share is a fraction, so 0.75 is shown as 75% dmg returned.
		list.Add(reflectPercent * 100.0f + "% dmg returned");
		
		return list;
	}
	public override System.Collections.Generic.List<string> getStatsListNext()
	{
		float reflectPercent = GE_GameConst.getSkillVal_rebounderPercent() + (skillRank+1) * GE_GameConst.getSkillVal_rebounderPercentInc();
		
		System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
		list.Add("50% dmg reduction");
		list.Add(reflectPercent * 100.0f + "% dmg returned");
		
		return list;
	}
	
	public override void init()
	{
		base.init();
		cooloffDuration = 90.0f;
	}
	
	public override void executeActiveEffect(Vector3 inLocation, Vector3 screenPosition)
	{
		base.executeActiveEffect(inLocation, screenPosition);
		
		GE_UnitAffector_FluxReversalShield affector = new GE_UnitAffector_FluxReversalShield();
		// Lifespan is fixed at 30 at every rank; rank reaches the affector only through
		// effectRank.
		affector.effectLifespan = 30.0f;
		affector.effectRank = skillRank;
		
		heroUnit.addAffector(affector);
	}
}
