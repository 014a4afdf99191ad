/*
 * Places a cloak-type constant field at a chosen location, lasting a base value plus an increment
 * times skillRank. init marks the ability as needing a target, so the location comes from the
 * player's pick. init leaves cooloffDuration as base.init sets it.
 */
using UnityEngine;

public class GE_ActiveAbility_CloakingField : GE_BaseActiveAbility
{
	public GE_ActiveAbility_CloakingField()
	: base()
	{
	}
	
	public override string getSkillDescription()
	{
		return "The enemy won't know who hit them, thanks to this cloaking field.";
	}
	
	public override int getMaxRank()
	{
		return 10;
	}
	
	/// <summary>
	/// Cost is 3 for every hero class; the argument is not read.
	/// </summary>
	public override int getSkillCost(GE_HeroDataFile.ENUM_HeroClass heroClass)
	{
		return 3;
	}

	public override System.Collections.Generic.List<string> getStatsListCurrent()
	{
		// The displayed duration reads the same cloakingField constants as the lifespan in
		// executeActiveEffect.
		float fieldDuration	= GE_GameConst.getSkillVal_cloakingFieldDuration() + GE_GameConst.getSkillVal_cloakingFieldDurationInc() * (skillRank);
		
		System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
		list.Add("duration: " + fieldDuration);
		
		return list;
	}
	public override System.Collections.Generic.List<string> getStatsListNext()
	{
		float fieldDuration	= GE_GameConst.getSkillVal_cloakingFieldDuration() + GE_GameConst.getSkillVal_cloakingFieldDurationInc() * (skillRank+1);
		
		System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
		list.Add("duration: " + fieldDuration);
		
		return list;
	}
	
	public override void init()
	{
		base.init();
		requiresTarget = true;
		preppedDescription = "Cloaking Field --- select location";
	}
	
	public override void executeActiveEffect(Vector3 inLocation, Vector3 screenPosition)
	{
		base.executeActiveEffect(inLocation, screenPosition);
		
		// The field is spawned first, and its rank and lifespan are then set on the object that
		// spawnConstantFieldAtLocation returns.
		GE_DynamicForce_ConstantField forceField 	= GE_GameMap.instance.spawnConstantFieldAtLocation(inLocation, heroUnit, GE_DynamicForce_ConstantField.ENUM_FieldType.cloak);
		forceField.fieldRank 			= skillRank;
		forceField.lifeSpan				= GE_GameConst.getSkillVal_cloakingFieldDuration() + GE_GameConst.getSkillVal_cloakingFieldDurationInc() * (skillRank);
	}
}
