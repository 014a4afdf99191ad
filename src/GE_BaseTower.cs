using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// A build point with its turret. Empty (level 0) it shows markerObj and is no target. A turret
/// is installed by tower type name from the towerPrefabs at turretloc; its stats for level n are
/// the game data values plus (n-1) times their Inc values. Build, upgrade and conversion costs
/// come from the game data; selling pays half the build and upgrade costs of the type and level;
/// repairing costs the build cost times the missing health fraction. A turret that is destroyed
/// is lost and the point is empty again.
/// </summary>
public class GE_BaseTower : GE_BaseUnit
{
	public GameObject turretloc;
	public GameObject markerObj;
	public GameObject baseObj;
	public bool isHQTower;
	[HideInInspector]
	public GE_DelayedDeployment pendingDeployment;

	private GE_GameConst.towerArchType _towerType = GE_GameConst.towerArchType.unused_empty;
	private string _towerIDName = string.Empty;
	private int _level;
	private int _pendingLevel;
	private Dictionary<string, int> _levelByType = new Dictionary<string, int>();

	public GE_GameConst.towerArchType towerType { get { return _towerType; } }
	public string towerIDName { get { return _towerIDName; } }
	public string buildName { get { return GE_GameData.getStringValForTower(_towerIDName, "buildName"); } }
	public string buildDescription { get { return GE_GameData.getStringValForTower(_towerIDName, "description"); } }

	public bool hasInstallation()
	{
		return _level > 0;
	}

	public int getCurrentLevel()
	{
		return _level;
	}

	/// <summary>
	/// The level the tower last had as inType, 0 if never.
	/// </summary>
	public int getCurrentLevelByType(string inType)
	{
		int level;
		return _levelByType.TryGetValue(inType, out level) ? level : 0;
	}

	/// <summary>
	/// At max level once the installed level, or the level of an upgrade on its way, reaches the
	/// game data maxLevel.
	/// </summary>
	public bool atMaxLevel()
	{
		return System.Math.Max(_level, _pendingLevel) >= (int)GE_GameData.getFloatValForTower(_towerIDName, "maxLevel");
	}

	/// <summary>
	/// Records that an upgrade to the next level is on its way.
	/// </summary>
	public void setUpgradeNum()
	{
		_pendingLevel = _level + 1;
	}

	/// <summary>
	/// A tower is disabled while an install is on its way.
	/// </summary>
	public bool isDisabled()
	{
		return pendingDeployment != null;
	}

	/// <summary>
	/// Path 1 and 2 give the game data transformLinkB and transformLinkC of the current type.
	/// </summary>
	public string getTransformationIDByPathNum(int inPathNum)
	{
		return GE_GameData.getStringValForTower(_towerIDName, "transformLink" + "ABC"[inPathNum]);
	}

	public float getBuildCostForTowerName(string inName)
	{
		return GE_GameData.getFloatValForTower(inName, "cost");
	}

	/// <summary>
	/// -1: the next level, cost + costInc × current level (100 + 60 × 1 = 160 from gatling level
	/// 1). 1 or 2: the conversionCost of that path's type.
	/// </summary>
	public float getUpgradeCost(int inPathNum)
	{
		if(inPathNum == -1)
		{
			return getStepCost(_level);
		}
		return GE_GameData.getFloatValForTower(getTransformationIDByPathNum(inPathNum), "conversionCost");
	}

	/// <summary>
	/// What going from level inLevel to the next costs the current type: cost + costInc × inLevel
	/// (level 0 is the build).
	/// </summary>
	private float getStepCost(int inLevel)
	{
		return getBuildCostForTowerName(_towerIDName) + GE_GameData.getFloatValForTower(_towerIDName, "costInc") * inLevel;
	}

	/// <summary>
	/// Half of what building the type and upgrading it to its level costs: gatling (100, +60)
	/// at level 2 sells for (100 + 160) / 2 = 130.
	/// </summary>
	public float getSellValue()
	{
		float value = 0f;
		for(int i = 0; i < _level; i++)
		{
			value += getStepCost(i);
		}
		return value * 0.5f;
	}

	/// <summary>
	/// The build cost times the missing health fraction: 150 at no health, 75 at half.
	/// </summary>
	public float getRepairCost()
	{
		return getBuildCostForTowerName(_towerIDName) * (1f - getHealthP());
	}

	/// <summary>
	/// Restores inAmount of the missing health (1 is a full repair), with a puff when inShowFX.
	/// </summary>
	public void repair(float inAmount, bool inShowFX)
	{
		_health += (healthBase - _health) * inAmount;
		if(inShowFX)
		{
			GE_SubSys_FXManager.instance.createToonPuffAtLocation(hitLoc.transform.position);
		}
	}

	/// <summary>
	/// Takes the type inTowerIDName at once, before any install lands; the unit name is
	/// inUnitName, or the game data buildName when null.
	/// </summary>
	public void setTowerIdentity(string inUnitName, string inTowerIDName)
	{
		_towerIDName = inTowerIDName;
		_towerType = (GE_GameConst.towerArchType)Enum.Parse(typeof(GE_GameConst.towerArchType), inTowerIDName);
		UnitName = inUnitName != null ? inUnitName : buildName;
	}

	public void installTurret(GE_GameConst.towerArchType inType, bool inPreview, int inLevel)
	{
		installTurretByName(inType.ToString(), inPreview, inLevel);
	}

	/// <summary>
	/// Installs the turret of type inName at inLevel (at least 1), keeping the health fraction of
	/// a turret already there. A preview (the default) shows the turret with its level 1 stats but
	/// leaves the point empty and unarmed.
	/// </summary>
	public void installTurretByName(string inName, bool inPreview = true, int inLevel = 1)
	{
		float healthP = hasInstallation() ? getHealthP() : 1f;
		int level = System.Math.Max(1, inLevel);
		setTowerIdentity(null, inName);
		if(_wpn != null)
		{
			_wpn.destruct();
		}
		_wpn = _parentSystem.createTypedObjectFromPrefab<GE_BaseWeapon>(OTTTDAssets.instance.getTowerTransformByLookup(inName));
		_wpn.ownerUnit = this;
		_wpn.transform.parent = turretloc.transform;
		_wpn.transform.localPosition = Vector3.zero;
		_wpn.transform.rotation = _currentTurnRotation;
		GE_GameConst.dmgType dType = (GE_GameConst.dmgType)Enum.Parse(typeof(GE_GameConst.dmgType), GE_GameData.getStringValForTower(inName, "dmgType"));
		_wpn.setStats(getStat("dmg", level), dType, getStat("RPS", level), (int)getStat("magSize", level), getStat("reloadTime", level), getStat("range", level));
		setUnitHealth(getStat("health", level));
		_health = healthBase * healthP;
		phys_dmg_multiplyer = 1f - getStat("resP", level);
		energy_dmg_multiplyer = 1f - getStat("resE", level);
		fire_dmg_multiplyer = 1f - getStat("resF", level);
		_pendingLevel = 0;
		_level = inPreview ? 0 : level;
		if(!inPreview)
		{
			_levelByType[inName] = level;
			markerObj.SetActive(false);
		}
	}

	/// <summary>
	/// Installs inName at inLevel for an upgrade that has landed.
	/// </summary>
	public void upgrade(string inName, int inLevel)
	{
		installTurretByName(inName, false, inLevel);
	}

	/// <summary>
	/// Removes the turret: the point is empty again, with its marker.
	/// </summary>
	public void sell()
	{
		if(_wpn != null)
		{
			_wpn.destruct();
		}
		_wpn = null;
		_aggressionTarget = null;
		_level = 0;
		_pendingLevel = 0;
		_levelByType.Clear();
		_towerType = GE_GameConst.towerArchType.unused_empty;
		_towerIDName = string.Empty;
		UnitName = string.Empty;
		_health = healthBase;
		markerObj.SetActive(true);
	}

	/// <summary>
	/// A destroyed turret is lost with an explosion; the point stays in play, empty.
	/// </summary>
	public override void killUnit(GE_BaseUnit inKilledBy = null)
	{
		GE_SubSys_FXManager.instance.createExplosionAtLocation(transform.position, 1f);
		sell();
	}

	public override bool isValidAggressionTarget()
	{
		return hasInstallation() && base.isValidAggressionTarget();
	}

	/// <summary>
	/// Shield emitters and health guns look after damaged or unshielded heroes and towers; other
	/// turrets fight the enemies.
	/// </summary>
	protected override void updateTotalTargets()
	{
		if(!isSupportTower())
		{
			base.updateTotalTargets();
			return;
		}
		_totalTargetUnitsArray = new List<GE_BaseUnit>();
		List<GE_BaseUnit> allies = new List<GE_BaseUnit>(GE_SubSys_UnitManager.instance.getHeroes());
		allies.AddRange(GE_SubSys_UnitManager.instance.getTowers());
		for(int i = 0; i < allies.Count; i++)
		{
			bool needsHelp = _towerType == GE_GameConst.towerArchType.healthGun ? allies[i].getHealthP() < 1f : allies[i].getAffectorNamed("basicShield") == null;
			if(needsHelp && allies[i].isValidAggressionTarget())
			{
				_totalTargetUnitsArray.Add(allies[i]);
			}
		}
	}

	/// <summary>
	/// A support turret's shot heals its damage in health, or shields for as many seconds, with
	/// the tower level as shield rank.
	/// </summary>
	protected override void attackTarget(GE_BaseUnit inTarget)
	{
		if(!isSupportTower())
		{
			base.attackTarget(inTarget);
			return;
		}
		if(!_wpn.readyToFire())
		{
			return;
		}
		float amount = (_wpn.physicalDamage + _wpn.energyDamage + _wpn.fireDamage) * _wpn.consumeShot();
		if(_towerType == GE_GameConst.towerArchType.healthGun)
		{
			inTarget.heal(amount / inTarget.healthBase);
		}
		else
		{
			GE_UnitAffector_HCIBasicShield shield = new GE_UnitAffector_HCIBasicShield();
			shield.effectLifespan = amount;
			shield.effectRank = _level;
			inTarget.addAffector(shield);
		}
		GE_SubSys_FXManager.instance.createXZLightningRay(_wpn.barrelExitPosition, inTarget.hitLoc.transform.position, OTTTDAssets.gcol_healthGreen, 1, 10, 8f, MathLib.R22);
	}

	/// <summary>
	/// Only an installed turret fires.
	/// </summary>
	protected override bool canAttack()
	{
		return hasInstallation() && base.canAttack();
	}

	/// <summary>
	/// The build point never turns; only its weapon aims.
	/// </summary>
	protected override void setBaseDisplay()
	{
	}

	private bool isSupportTower()
	{
		return _towerType == GE_GameConst.towerArchType.shieldEmitter || _towerType == GE_GameConst.towerArchType.healthGun;
	}

	private float getStat(string inKey, int inLevel)
	{
		return GE_GameData.getFloatValForTower(_towerIDName, inKey) + GE_GameData.getFloatValForTower(_towerIDName, inKey + "Inc") * (inLevel - 1);
	}
}
