using UnityEngine;

/// <summary>
/// Temporarily boosts one tower's damage. It activates only on a valid armed tower.
/// </summary>
public class GE_ActiveAbility_Ultratower : GE_BaseActiveAbility
{
	public GE_ActiveAbility_Ultratower()
	: base()
	{
	}
	
	public override string getSkillDescription()
	{
		return "Give a selected tower an adrenaline shot of power.";
	}
	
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
		// The boost is a fraction. The UI multiplies it by 100, so 0.25 shows as "25% boosted".
		float boost = GE_GameConst.getSkillVal_ultraTowerDMGBoost() + (skillRank) * GE_GameConst.getSkillVal_ultraTowerDMGBoostInc();
		
		System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
		list.Add(boost * 100.0f + "% boosted");
		
		return list;
	}
	public override System.Collections.Generic.List<string> getStatsListNext()
	{
		float boost = GE_GameConst.getSkillVal_ultraTowerDMGBoost() + (skillRank+1) * GE_GameConst.getSkillVal_ultraTowerDMGBoostInc();
		
		System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
		list.Add(boost * 100.0f + "% boosted");
		
		return list;
	}
	
	public override void init()
	{
		base.init();
		requiresTarget = true;
		cooloffDuration = 30.0f;
		preppedDescription = "Select a tower to boost its damage.";
	}
	
	public override void executeActiveEffect(Vector3 inLocation, Vector3 screenPosition)
	{
		bool found = false;
		// The closest tower within 310 units is tried first.
		GE_BaseUnit towerUnit = GE_SubSys_UnitManager.instance.getClosestTowerToLocationWithMaxRadius(inLocation, 310.0f, null);
		if (towerUnit == null)
			towerUnit = GE_SubSys_UnitManager.instance.findUnitAtScreenPosition(screenPosition);
		
		if( towerUnit != null)
		{	
			GE_BaseTower tower = towerUnit as GE_BaseTower;
			// The tower must have a weapon, be above level 0, and have an active weapon object.
			// Otherwise the tap counts as a miss.
			if(tower != null && tower.getWPN() != null && tower.getCurrentLevel() > 0 && tower.getWPN().gameObject.activeSelf)
			{
				found = true;
				
				GE_UnitAffector_DMGBoost affector = new GE_UnitAffector_DMGBoost();
				affector.boostAmount = GE_GameConst.getSkillVal_ultraTowerDMGBoost() + (skillRank) * GE_GameConst.getSkillVal_ultraTowerDMGBoostInc();
				// The boost lasts a fixed 30 seconds, and only its amount scales with rank.
				affector.effectLifespan = 30.0f;
				
				tower.addAffector(affector);
				
				GE_BaseWeapon wpn = tower.getWPN();
				// The weapon is reset and reloaded as soon as the boost is applied.
				wpn.resetAndReload();
				
			}
		}
		
		// ok to active
		if (found)
		{
			// base.executeActiveEffect is called only after a boost has been applied.
			base.executeActiveEffect(inLocation, screenPosition);
		}
		else	// cancel during prep
		{
			UI_Screen_Gameplay.instance.setCustomHUDMSG("NO TOWER FOUND", 2.0f);
			// On a miss the prep is cancelled, so the skill is not used.
			base.cancelPrep();
		}
	}
}
