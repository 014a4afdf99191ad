/*
 * Fully repairs the tower nearest a chosen location. The only stat shown is the cooldown in
 * seconds rather than an effect size. The cooldown, base plus increment times skillRank, is
 * computed in init, so it uses the rank in effect when init runs. executeActiveEffect calls the
 * base step only when a repair happened; otherwise it shows a HUD message and cancels the prep.
 */
using UnityEngine;

public class GE_ActiveAbility_InstaRepair : GE_BaseActiveAbility
{
	public GE_ActiveAbility_InstaRepair()
	: base()
	{
	}
	
	public override string getSkillDescription()
	{
		return "Repairs a selected tower instantly or your money back.";
	}
	
	public override int getMaxRank()
	{
		return 10;
	}
	
	public override int getSkillCost(GE_HeroDataFile.ENUM_HeroClass heroClass)
	{
		return 1;
	}

	public override System.Collections.Generic.List<string> getStatsListCurrent()
	{
		float coolOff = GE_GameConst.getSkillVal_remoteRepairCooloff() + GE_GameConst.getSkillVal_remoteRepairCooloffInc() * (skillRank);
		
		System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
		list.Add("cooloff: " + coolOff + " sec");
		
		return list;
	}
	public override System.Collections.Generic.List<string> getStatsListNext()
	{
		float coolOff = GE_GameConst.getSkillVal_remoteRepairCooloff() + GE_GameConst.getSkillVal_remoteRepairCooloffInc() * (skillRank+1);
		
		System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
		list.Add("cooloff: " + coolOff + " sec");
		
		return list;
	}
	
	public override void init()
	{
		base.init();
		requiresTarget = true;
		cooloffDuration = GE_GameConst.getSkillVal_remoteRepairCooloff() + GE_GameConst.getSkillVal_remoteRepairCooloffInc() * (skillRank);
		preppedDescription = "select a tower to repair.";
	}
	
	public override void executeActiveEffect(Vector3 inLocation, Vector3 screenPosition)
	{
		bool found = false;
		// Searches within a radius of 310 around the pick, passing null as the last argument. The
		// result counts only if it is also a GE_BaseTower that has an installation.
		GE_BaseUnit towerUnit = GE_SubSys_UnitManager.instance.getClosestTowerToLocationWithMaxRadius(inLocation, 310.0f, null);
		
		if( towerUnit != null)
		{	
			GE_BaseTower tower = towerUnit as GE_BaseTower;
			if(tower != null && tower.hasInstallation())
			{
				tower.repair(1.0f, true);
				found = true;
			}
		}

		// ok to active
		if (found)
		{
			base.executeActiveEffect(inLocation, screenPosition);
		}
		else	// cancel during prep
		{
			UI_Screen_Gameplay.instance.setCustomHUDMSG("NO TOWER FOUND", 2.0f);
			// On a miss, cancelPrep runs instead of base.executeActiveEffect, so the base step is
			// skipped entirely.
			base.cancelPrep();
		}
	}
}
