/*
 * Gives the hero a timed auto-mark effect whose lifespan grows with rank. The stats lists and
 * executeActiveEffect share one formula, base plus increment times skillRank, so the shown
 * duration matches the lifespan given to the affector.
 */
using UnityEngine;

public class GE_ActiveAbility_AutoMark : GE_BaseActiveAbility
{
	public GE_ActiveAbility_AutoMark()
	: base()
	{
	}
	
	public override string getSkillDescription()
	{
		return "Attacking an enemy causes it to be marked automatically.";
	}
	
	public override int getMaxRank()
	{
		return 3;
	}
	
	public override int getSkillCost(GE_HeroDataFile.ENUM_HeroClass heroClass)
	{
		return 9;
	}

	public override System.Collections.Generic.List<string> getStatsListCurrent()
	{
		float duration = GE_GameConst.getSkillVal_autoMarkDuration() + GE_GameConst.getSkillVal_autoMarkDurationInc() * (skillRank);
		
		System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
		list.Add("duration: " + duration);
		
		return list;
	}
	
	public override System.Collections.Generic.List<string> getStatsListNext()
	{
		float duration	= GE_GameConst.getSkillVal_autoMarkDuration() + GE_GameConst.getSkillVal_autoMarkDurationInc() * (skillRank+1);
		
		System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
		list.Add("duration: " + duration);
		
		return list;
	}
	
	public override void init()
	{
		base.init();
		// Cooldown is fixed at 100 and does not scale with rank.
		cooloffDuration = 100.0f;
	}
	
	public override void executeActiveEffect(Vector3 inLocation, Vector3 screenPosition)
	{
		base.executeActiveEffect(inLocation, screenPosition);
		
		// The affector is attached to the casting hero itself, not to a target, and it also
		// carries skillRank as effectRank.
		GE_UnitAffector_AutoMark affector = new GE_UnitAffector_AutoMark();
		affector.effectLifespan	= GE_GameConst.getSkillVal_autoMarkDuration() + GE_GameConst.getSkillVal_autoMarkDurationInc() * (skillRank);
		affector.effectRank = skillRank;
		
		heroUnit.addAffector(affector);
	}
}
