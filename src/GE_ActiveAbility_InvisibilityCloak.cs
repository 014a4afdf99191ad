/*
 * Makes the casting hero invisible for a base duration plus an increment times skillRank, with a
 * fixed cooldown of 45. Both stats lists show that duration, one at the current rank and one at
 * the next.
 */
using UnityEngine;

public class GE_ActiveAbility_InvisibilityCloak : GE_BaseActiveAbility
{
	public GE_ActiveAbility_InvisibilityCloak()
	: base()
	{
	}
	
	public override string getSkillDescription()
	{
		return "Soldier becomes invisible and cannot be targeted by enemy units. Also helps keep solider regular.";
	}
	
	public override int getMaxRank()
	{
		return 10;
	}
	
	public override int getSkillCost(GE_HeroDataFile.ENUM_HeroClass heroClass)
	{
		return 2;
	}

	public override System.Collections.Generic.List<string> getStatsListCurrent()
	{
		float duration	= GE_GameConst.getSkillVal_cloakDuration() + GE_GameConst.getSkillVal_cloakDurationInc() * (skillRank);
		
		System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
		list.Add("duration: " + duration);
		
		return list;
	}
	/// <summary>
	/// Previews the next rank; for example, a base of 5 with an increment of 0.5 at rank 2 shows
	/// 6.5 here against 6 in the current list.
	/// </summary>
	public override System.Collections.Generic.List<string> getStatsListNext()
	{
		float duration	= GE_GameConst.getSkillVal_cloakDuration() + GE_GameConst.getSkillVal_cloakDurationInc() * (skillRank+1);
		
		System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
		list.Add("duration: " + duration);
		
		return list;
	}
	
	public override void init()
	{
		base.init();
		cooloffDuration = 45.0f;
	}
	
	public override void executeActiveEffect(Vector3 inLocation, Vector3 screenPosition)
	{
		base.executeActiveEffect(inLocation, screenPosition);
		
		// Only a GE_Hero_Recon can go invisible. For any other hero the cast yields null, and only
		// the base step has run.
		GE_Hero_Recon reconUnit = heroUnit as GE_Hero_Recon;
		if (reconUnit != null)
		{
			reconUnit.goInvisible(GE_GameConst.getSkillVal_cloakDuration() + GE_GameConst.getSkillVal_cloakDurationInc() * (skillRank));
		}
	}
}
