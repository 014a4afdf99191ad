using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A ring that grows from its centre to blastRadiusMax at expansionSpeed and acts once on each
/// unit it reaches: enemies for shock, energy, fire, cripple, hack and enemyBerserk; heroes and
/// towers for heroBerserk, healHeroes (heroes), repairTowers (towers) and shield; both for
/// antiReality. Timed effects last effectDuration after the ring is full, then the wave ends.
/// </summary>
public class GE_DynamicForce_BlastWave : MGBaseObject
{
	public enum ENUM_WaveType { antiReality, cripple, enemyBerserk, energy, fire, hack, healHeroes, heroBerserk, repairTowers, shield, shock }

	public float blastRadiusMax = 300f;
	/// <summary>
	/// Units per frame step.
	/// </summary>
	public float expansionSpeed = 15f;
	public float effectDuration = 3f;
	public int effectRank;
	/// <summary>
	/// Damage to each enemy reached by a shock or energy wave, fire damage for a fire wave.
	/// </summary>
	public float energyDMG;
	/// <summary>
	/// Move speed multiplier of enemies slowed by a shock wave.
	/// </summary>
	public float slowAmount = 0.5f;
	[HideInInspector]
	public GE_BaseUnit sourceUnit;

	private ENUM_WaveType _waveType;
	private float _radius;
	private float _effectTimer;
	private float _hackShotTimer;
	private List<GE_BaseUnit> _reached = new List<GE_BaseUnit>();
	private List<GE_BaseUnit> _slowed = new List<GE_BaseUnit>();
	private List<GE_BaseUnit> _hacked = new List<GE_BaseUnit>();

	public void setWaveType(ENUM_WaveType inType)
	{
		_waveType = inType;
	}

	public override void Update()
	{
		base.Update();
		if(_radius < blastRadiusMax)
		{
			_radius = Mathf.Min(blastRadiusMax, _radius + expansionSpeed * MGTime.deltaP);
			transform.localScale = Vector3.one * (_radius / 50f);
			reachUnits();
			_effectTimer = effectDuration;
			return;
		}
		_effectTimer -= MGTime.deltaTime;
		updateHacked();
		if(_effectTimer <= 0f)
		{
			for(int i = 0; i < _slowed.Count; i++)
			{
				_slowed[i].moveSpeedMultiplyer = 1f;
			}
			destruct();
		}
	}

	private void reachUnits()
	{
		GE_SubSys_UnitManager units = GE_SubSys_UnitManager.instance;
		List<GE_BaseUnit> candidates = new List<GE_BaseUnit>();
		bool onEnemies = _waveType != ENUM_WaveType.heroBerserk && _waveType != ENUM_WaveType.healHeroes && _waveType != ENUM_WaveType.repairTowers && _waveType != ENUM_WaveType.shield;
		bool onAllies = !onEnemies || _waveType == ENUM_WaveType.antiReality;
		if(onEnemies)
		{
			candidates.AddRange(units.getEnemies());
		}
		if(onAllies)
		{
			candidates.AddRange(units.getHeroes());
			candidates.AddRange(units.getTowers());
		}
		Vector3 centre = new Vector3(transform.position.x, 0f, transform.position.z);
		for(int i = 0; i < candidates.Count; i++)
		{
			GE_BaseUnit u = candidates[i];
			if(!_reached.Contains(u) && !u.isDead && u.isValidAggressionTarget() && (u.groundPosition - centre).sqrMagnitude < _radius * _radius)
			{
				_reached.Add(u);
				affect(u, u is GE_BaseEnemy);
			}
		}
	}

	private void affect(GE_BaseUnit inUnit, bool inIsEnemy)
	{
		switch(_waveType)
		{
			case ENUM_WaveType.shock:
				inUnit.dealDamage(energyDMG, GE_GameConst.dmgType.energy, sourceUnit);
				inUnit.moveSpeedMultiplyer = slowAmount;
				_slowed.Add(inUnit);
				break;
			case ENUM_WaveType.energy:
				inUnit.dealDamage(energyDMG, GE_GameConst.dmgType.energy, sourceUnit);
				break;
			case ENUM_WaveType.fire:
				inUnit.dealDamage(energyDMG, GE_GameConst.dmgType.fire, sourceUnit);
				break;
			case ENUM_WaveType.cripple:
				inUnit.ruin(effectDuration, 0.25f);
				break;
			case ENUM_WaveType.hack:
				inUnit.ruin(effectDuration, 0f);
				_hacked.Add(inUnit);
				break;
			case ENUM_WaveType.heroBerserk:
			case ENUM_WaveType.enemyBerserk:
				GE_UnitAffector_DMGBoost boost = new GE_UnitAffector_DMGBoost();
				boost.boostAmount = 0.5f;
				boost.effectLifespan = effectDuration;
				inUnit.addAffector(boost);
				break;
			case ENUM_WaveType.healHeroes:
				if(inUnit is GE_BaseHero)
				{
					inUnit.heal(1f);
				}
				break;
			case ENUM_WaveType.repairTowers:
				GE_BaseTower tower = inUnit as GE_BaseTower;
				if(tower != null)
				{
					tower.repair(1f, true);
				}
				break;
			case ENUM_WaveType.shield:
				shield(inUnit);
				break;
			case ENUM_WaveType.antiReality:
				// A coin toss picks the effect: enemies are ruined or take 100 energy damage a
				// rank step; friends are healed by a quarter or shielded.
				bool heads = Random.value < 0.5f;
				if(inIsEnemy && heads)
				{
					inUnit.ruin(effectDuration, 0.5f);
				}
				else if(inIsEnemy)
				{
					inUnit.dealDamage(100f * (1 + effectRank), GE_GameConst.dmgType.energy, sourceUnit);
				}
				else if(heads)
				{
					inUnit.heal(0.25f);
				}
				else
				{
					shield(inUnit);
				}
				break;
		}
	}

	private void shield(GE_BaseUnit inUnit)
	{
		GE_UnitAffector_HCIBasicShield s = new GE_UnitAffector_HCIBasicShield();
		s.effectLifespan = effectDuration;
		s.effectRank = effectRank;
		inUnit.addAffector(s);
	}

	/// <summary>
	/// Hacked enemies cannot fire at heroes; once a second each fires at its nearest fellow
	/// enemy within its reach instead.
	/// </summary>
	private void updateHacked()
	{
		_hackShotTimer -= MGTime.deltaTime;
		bool shoot = _hackShotTimer <= 0f;
		if(shoot)
		{
			_hackShotTimer = 1f;
		}
		for(int i = 0; i < _hacked.Count; i++)
		{
			GE_BaseUnit u = _hacked[i];
			if(u.isDead || !u.hasWeapon())
			{
				continue;
			}
			u.getWPN().jam(0.1f);
			GE_BaseUnit other = GE_SubSys_UnitManager.instance.getClosestEnemyToLocationWithMaxRadius(u.groundPosition, u.attackRadius, u);
			if(shoot && other != null)
			{
				u.getWPN().manualDischarge(other);
			}
		}
	}
}
