using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Weapon of a hero, a tower turret or an enemy. It carries its shop data (name, class, tier,
/// icon, prices) and its stats: the damage of one shot split into physical, energy and fire, the
/// rounds per second, the magazine and its reload, range, critical chance and splash radius.
/// With an owner it fires: one shot every 1/RPS seconds until the magazine is empty, then a
/// reload. A shot hits at once, or launches projectilePrefab when one is set.
/// </summary>
public class GE_BaseWeapon : MGBaseObject
{
	public string weaponName = string.Empty;
	public string weaponDescription = string.Empty;
	public ENUM_weaponClass weaponClass;
	public int qualityTier = 1;
	public string weaponIcon = string.Empty;

	public float physicalDamage;
	public float energyDamage;
	public float fireDamage;
	public float RPS = 1f;
	public int magSize = 1;
	public float reloadTime = 1f;
	public float range = 250f;
	public float AOERadius;
	public float criticlChance;
	public float criticlChanceBonus;
	public float criticalMultiplier = 2f;
	public float explosiveGibs;
	public Transform projectilePrefab;
	public Transform barrelExit;

	/// <summary>
	/// The unit that carries the weapon; it is credited with the damage. Null in the menus.
	/// </summary>
	[HideInInspector]
	public GE_BaseUnit ownerUnit;

	private int _roundsLeft;
	private float _shotTimer;
	private float _reloadTimer;
	private float _jamTimer;
	private Material _material;
	private Dictionary<string, float> _bonus = new Dictionary<string, float>();
	private float _basePhysical;
	private float _baseEnergy;
	private float _baseFire;
	private float _baseRPS;
	private int _baseMagSize;
	private float _baseReloadTime;
	private float _baseRange;
	private float _baseAOERadius;
	private float _baseExplosiveGibs;

	public override void init()
	{
		base.init();
		storeBaseStats();
		if(renderer != null)
		{
			_material = renderer.sharedMaterial;
		}
	}

	public string getWeaponIcon()
	{
		return weaponIcon;
	}

	/// <summary>
	/// Tier 1 is free; tier n costs 750 × n × (n-1) coins, 3000 at tier 3.
	/// </summary>
	public int calculateCoinCost()
	{
		return 750 * qualityTier * (qualityTier - 1);
	}

	/// <summary>
	/// Gems are asked from tier 4 on: 5 a tier, 10 at tier 5.
	/// </summary>
	public int calculateGemCost()
	{
		return System.Math.Max(0, qualityTier - 3) * 5;
	}

	/// <summary>
	/// Damage per second over a whole magazine and its reload, with the current bonus, rounded.
	/// 10 a shot at 5 RPS from a magazine of 10 with a 2 s reload gives 100 / 4 s = 25.
	/// </summary>
	public float dps
	{
		get
		{
			float cycle = magSize / RPS + reloadTime;
			return Mathf.Round((physicalDamage + energyDamage + fireDamage) * magSize / cycle * getCurrentDMGBonusMultiplier());
		}
	}

	/// <summary>
	/// 1 plus the owner's "dmgBoost" affector amount: a boost of 0.25 gives 1.25.
	/// </summary>
	public float getCurrentDMGBonusMultiplier()
	{
		if(ownerUnit == null)
		{
			return 1f;
		}
		GE_UnitAffector_DMGBoost boost = ownerUnit.getAffectorNamed("dmgBoost") as GE_UnitAffector_DMGBoost;
		return boost != null ? 1f + boost.boostAmount : 1f;
	}

	/// <summary>
	/// Nothing is sampled: dps is worked out from the stats and the current boost.
	/// </summary>
	public void resetLastBoostedTimePForDPSCalc()
	{
	}

	public Vector3 barrelExitPosition
	{
		get { return barrelExit != null ? barrelExit.position : transform.position; }
	}

	/// <summary>
	/// Shows the weapon in its own material again, ending a preview tint.
	/// </summary>
	public void showDamage()
	{
		if(renderer != null && _material != null)
		{
			renderer.material = _material;
		}
	}

	/// <summary>
	/// Sets a turret's stats for its level, all its damage in the one type; the magazine is
	/// refilled.
	/// </summary>
	public void setStats(float inDMG, GE_GameConst.dmgType inType, float inRPS, int inMagSize, float inReloadTime, float inRange)
	{
		physicalDamage = inType == GE_GameConst.dmgType.physical ? inDMG : 0f;
		energyDamage = inType == GE_GameConst.dmgType.energy ? inDMG : 0f;
		fireDamage = inType == GE_GameConst.dmgType.fire ? inDMG : 0f;
		RPS = inRPS;
		magSize = inMagSize;
		reloadTime = inReloadTime;
		range = inRange;
		storeBaseStats();
	}

	/// <summary>
	/// Adds inAmount to a skill bonus and applies them all to the base stats. Fractions: dmg (all
	/// damage), physical, energy, fire, rof (rounds per second), reload (reload speed), magSize,
	/// range, aoe; crit is the critical chance bonus; explosiveGibs a count; chanceSlow and
	/// chanceCripple the chance a hit holds the target for 1 s or cripples it for 2 s; pointBlank a
	/// damage fraction by target proximity (see manualDischarge).
	/// </summary>
	public void addSkillBonus(string inBonusID, float inAmount)
	{
		_bonus[inBonusID] = getBonus(inBonusID) + inAmount;
		physicalDamage = _basePhysical * (1f + getBonus("dmg") + getBonus("physical"));
		energyDamage = _baseEnergy * (1f + getBonus("dmg") + getBonus("energy"));
		fireDamage = _baseFire * (1f + getBonus("dmg") + getBonus("fire"));
		RPS = _baseRPS * (1f + getBonus("rof"));
		magSize = Mathf.RoundToInt(_baseMagSize * (1f + getBonus("magSize")));
		reloadTime = _baseReloadTime / (1f + getBonus("reload"));
		range = _baseRange * (1f + getBonus("range"));
		AOERadius = _baseAOERadius * (1f + getBonus("aoe"));
		criticlChanceBonus = getBonus("crit");
		explosiveGibs = _baseExplosiveGibs + getBonus("explosiveGibs");
	}

	private float getBonus(string inBonusID)
	{
		float amount;
		return _bonus.TryGetValue(inBonusID, out amount) ? amount : 0f;
	}

	private void storeBaseStats()
	{
		_basePhysical = physicalDamage;
		_baseEnergy = energyDamage;
		_baseFire = fireDamage;
		_baseRPS = RPS;
		_baseMagSize = magSize;
		_baseReloadTime = reloadTime;
		_baseRange = range;
		_baseAOERadius = AOERadius;
		_baseExplosiveGibs = explosiveGibs;
		_bonus.Clear();
		resetAndReload();
	}

	/// <summary>
	/// True when the rate, the magazine and no jam allow a shot now.
	/// </summary>
	public bool readyToFire()
	{
		return _roundsLeft > 0 && _shotTimer <= 0f && _jamTimer <= 0f;
	}

	/// <summary>
	/// Keeps the weapon from firing for inSeconds.
	/// </summary>
	public void jam(float inSeconds)
	{
		_jamTimer = System.Math.Max(_jamTimer, inSeconds);
	}

	public void resetAndReload()
	{
		_roundsLeft = magSize;
		_shotTimer = 0f;
		_reloadTimer = 0f;
	}

	/// <summary>
	/// Uses up one round (an empty magazine starts the reload) and returns the damage factor of
	/// this shot: the bonus multiplier, times criticalMultiplier on a critical hit.
	/// </summary>
	public float consumeShot()
	{
		_shotTimer = 1f / RPS;
		_roundsLeft--;
		if(_roundsLeft <= 0)
		{
			_reloadTimer = reloadTime;
		}
		float factor = getCurrentDMGBonusMultiplier();
		if(Random.value < criticlChance + criticlChanceBonus)
		{
			factor *= criticalMultiplier;
		}
		return factor;
	}

	/// <summary>
	/// Fires one shot at inTarget now, whatever the rate allows. With an owner, the "pointBlank"
	/// bonus adds its whole fraction at the owner's spot, falling to none at its attackRadius.
	/// </summary>
	public void manualDischarge(GE_BaseUnit inTarget)
	{
		float factor = consumeShot();
		if(ownerUnit != null)
		{
			factor *= 1f + getBonus("pointBlank") * Mathf.Clamp01(1f - (inTarget.groundPosition - ownerUnit.groundPosition).magnitude / ownerUnit.attackRadius);
		}
		if(Random.value < getBonus("chanceCripple"))
		{
			inTarget.ruin(2f, 0.1f);
		}
		else if(Random.value < getBonus("chanceSlow"))
		{
			inTarget.ruin(1f, 0f);
		}
		if(projectilePrefab != null)
		{
			GE_BaseProjectile shot = GE_GameMap.instance.createObjectFromPrefab(projectilePrefab) as GE_BaseProjectile;
			shot.dmgPhysical = physicalDamage * factor;
			shot.dmgEnergy = energyDamage * factor;
			shot.dmgFire = fireDamage * factor;
			shot.AOERadius = AOERadius;
			shot.launch(barrelExitPosition, transform.rotation, inTarget, 1f, 1f, ownerUnit, Vector3.zero);
			return;
		}
		Vector3 hitPosition = inTarget.hitLoc.transform.position;
		GE_BaseProjectile.dealDamageAt(inTarget, hitPosition, physicalDamage * factor, energyDamage * factor, fireDamage * factor, AOERadius, ownerUnit);
		Color tracer = fireDamage > 0f ? OTTTDAssets.gcol_dmgFire : (energyDamage > 0f ? OTTTDAssets.gcol_dmgEnergy : OTTTDAssets.gcol_dmgImpact);
		GE_SubSys_FXManager.instance.addGradientGeometryLine(GE_SubSys_FXManager.blendMode.addMode, barrelExitPosition, hitPosition, 3f, tracer, tracer * 0.5f, 2f, 0.8f, true);
	}

	public override void Update()
	{
		base.Update();
		float dt = MGTime.deltaTime;
		_shotTimer -= dt;
		_jamTimer -= dt;
		if(_roundsLeft <= 0)
		{
			_reloadTimer -= dt;
			if(_reloadTimer <= 0f)
			{
				_roundsLeft = magSize;
			}
		}
	}
}
