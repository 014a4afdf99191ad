/*
 * Shields an ally the player taps, for a base duration plus an increment times skillRank.
 * GE_GameMap.shieldHCAllyLocation receives the pick's world and screen positions, the hero, the
 * rank and the duration. Its bool result decides whether the base step runs or the prep is
 * cancelled with a NO TARGET FOUND message.
 */
using UnityEngine;

public class GE_ActiveAbility_ShieldDeploy : GE_BaseActiveAbility
{
	public GE_ActiveAbility_ShieldDeploy()
	: base()
	{
	}
	
	public override string getSkillDescription()
	{
		return "Places a floral scented, protective shield on a selected soldier or tower.";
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
		float shieldDuration 	= GE_GameConst.getSkillVal_shieldDeployDuration() + GE_GameConst.getSkillVal_shieldDeployDurationInc() * (skillRank);
		
		System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
		list.Add("duration: " + shieldDuration);
		
		return list;
	}
	public override System.Collections.Generic.List<string> getStatsListNext()
	{
		float shieldDuration 	= GE_GameConst.getSkillVal_shieldDeployDuration() + GE_GameConst.getSkillVal_shieldDeployDurationInc() * (skillRank+1);
		
		System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
		list.Add("duration: " + shieldDuration);
		
		return list;
	}
	
	public override void init()
	{
		base.init();
		// init sets no cooloffDuration, so whatever value base.init leaves stays in place.
		requiresTarget = true;
		preppedDescription = "Shield Deploy --- tap an ally to apply shield";
	}
	
	public override void executeActiveEffect(Vector3 inLocation, Vector3 screenPosition)
	{
		// The same duration sum feeds the stats lists, so the shown and applied durations agree.
		if (GE_GameMap.instance.shieldHCAllyLocation(inLocation, screenPosition, heroUnit, skillRank, GE_GameConst.getSkillVal_shieldDeployDuration() + GE_GameConst.getSkillVal_shieldDeployDurationInc() * (skillRank)))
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
