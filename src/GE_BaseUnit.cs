using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Every combat unit: health and typed damage, death, targeting, turning and moving toward a
/// target position, weapon aim and fire, affectors and selection. Each frame it refreshes its
/// target lists, picks a target, moves, turns, aims and fires, then runs the display hooks.
/// </summary>
public class GE_BaseUnit : MGBaseObject
{
	//Inspector values
	public string UnitName = string.Empty;
	public float healthBase = 100f;
	public float phys_dmg_multiplyer = 1f;
	public float energy_dmg_multiplyer = 1f;
	public float fire_dmg_multiplyer = 1f;
	public float moveSpeedBase = 1f;
	public float turnSpeed = 0.1f;
	public bool canMove;
	public bool canMoveAndShoot = true;
	public bool canOnlyMoveForwards;
	public bool canFireAtAnyAngle;
	public bool canDie = true;
	public bool explodeOnDeath;
	public bool displayUnitInfo = true;
	public bool showSelectionRing = true;
	public float selectionRingScale = 1f;
	// Squared screen distance in pixels for tap picking.
	public float hitSelectionRadius = 900f;
	public Vector3 hitSelectionOffset;
	public GameObject hitLoc;
	public Transform defaultWeapon;
	public Transform weaponLoc;
	[SerializeField]
	protected float _attackRadius = 250f;

	//Run-time values
	public float moveSpeed;
	public float moveSpeedMultiplyer = 1f;
	public float additionalDamage;
	public float genericSortingMetric;
	public Vector3 groundPosition;

	protected bool _isDead;
	protected float _health;
	protected float _healthDisplayed;
	protected MGBaseObject _healthBar;
	protected Vector3 _healthBarOffset;
	protected float _healthBarScale = 1f;
	protected bool _healthBarUpdateOverride;
	protected GameObject _shadow;

	protected GE_BaseWeapon _wpn;
	protected GE_BaseUnit _aggressionTarget;
	protected List<GE_BaseUnit> _totalTargetUnitsArray;
	protected List<GE_BaseUnit> _nearbyTargetUnitsArray;
	protected float _nearTargetsUpdateInterval = 0.5f;
	protected float _seekTargetInterval = 0.25f;
	protected bool _pickFirstAggressionTargetInSortedList;
	private float _nearTargetsTimer;
	private float _seekTargetTimer;

	protected Vector3 _targetPosition;
	protected bool _isAtTargetPosition = true;
	// Squared distance at which the target position counts as reached.
	protected float _targetLocationThreshold = 100f;
	// Distance inside which the speed eases down toward the target position.
	protected float _movementEaseThreshold = 50f;
	protected Quaternion _currentTurnRotation = Quaternion.identity;
	protected Quaternion _currentAimRotation = Quaternion.identity;
	protected float _turnDiffAngle;
	protected float _aimDiffAngle;

	private List<GE_UnitAffector> _affectors = new List<GE_UnitAffector>();
	private float _ruinTimer;
	private float _ruinDMGBonus;
	private bool _isSelected;
	private bool _isMoving;
	private bool _isRemoved;
	private GE_DefenderMine _defenderMine;

	public override void init()
	{
		base.init();
		_health = healthBase;
		_healthDisplayed = _health;
		if(hitLoc == null)
			hitLoc = gameObject;
		_totalTargetUnitsArray = new List<GE_BaseUnit>();
		_nearbyTargetUnitsArray = new List<GE_BaseUnit>();
		_currentTurnRotation = transform.rotation;
		_currentAimRotation = _currentTurnRotation;
		_targetPosition = transform.position;
		groundPosition = new Vector3(transform.position.x, 0f, transform.position.z);
		moveSpeed = moveSpeedBase * moveSpeedMultiplyer;
		installDefaultWeapon();
	}

	#region identity and health
	public bool isDead { get { return _isDead; } }
	public bool isSelected { get { return _isSelected; } }
	public bool isRemoved { get { return _isRemoved; } }
	public GE_BaseUnit aggressionTarget { get { return _aggressionTarget; } }
	public float getHealth() { return _health; }
	public float getHealthP() { return healthBase > 0f ? _health / healthBase : 0f; }

	/// <summary>
	/// Sets maximum and current health.
	/// </summary>
	public void setUnitHealth(float inHealth)
	{
		healthBase = inHealth;
		_health = inHealth;
	}

	/// <summary>
	/// Heals a fraction of maximum health, up to the maximum.
	/// </summary>
	public void heal(float inAmount)
	{
		if(_isDead)
			return;
		_health = Mathf.Min(healthBase, _health + inAmount * healthBase);
	}

	public void setSelected(bool inSelected)
	{
		_isSelected = inSelected;
	}

	/// <summary>
	/// Immobilises the unit for inDuration seconds; it takes (1 + inDMG) times damage meanwhile.
	/// </summary>
	public void ruin(float inDuration, float inDMG)
	{
		_ruinTimer = inDuration;
		_ruinDMGBonus = inDMG;
	}

	/// <summary>
	/// Applies the multiplier for the damage type (special is unmodified), the ruin bonus and the
	/// affectors, then lowers health; at 0 a unit that can die is killed, others hold at 1.
	/// </summary>
	public virtual void dealDamage(float dmg, GE_GameConst.dmgType dType, GE_BaseUnit inSourceUnit = null)
	{
		if(_isDead)
			return;
		switch(dType)
		{
			case GE_GameConst.dmgType.physical: dmg *= phys_dmg_multiplyer; break;
			case GE_GameConst.dmgType.energy: dmg *= energy_dmg_multiplyer; break;
			case GE_GameConst.dmgType.fire: dmg *= fire_dmg_multiplyer; break;
		}
		if(_ruinTimer > 0f)
			dmg *= 1f + _ruinDMGBonus;
		for(int i = 0; i < _affectors.Count; i++)
			dmg = _affectors[i].modifyIncomingDamage(dmg, dType, inSourceUnit);
		if(_defenderMine != null && inSourceUnit != null)
			_defenderMine.activateDefense(inSourceUnit);
		_health -= dmg;
		if(_health <= 0f)
		{
			if(canDie)
			{
				_health = 0f;
				killUnit(inSourceUnit);
			}
			else
				_health = 1f;
		}
	}

	/// <summary>
	/// Deals each of the three damage types whose amount is above zero.
	/// </summary>
	public void dealDamageOfEachType(float inPhysical, float inEnergy, float inFire, GE_BaseUnit inSourceUnit)
	{
		if(inPhysical > 0f)
			dealDamage(inPhysical, GE_GameConst.dmgType.physical, inSourceUnit);
		if(inEnergy > 0f)
			dealDamage(inEnergy, GE_GameConst.dmgType.energy, inSourceUnit);
		if(inFire > 0f)
			dealDamage(inFire, GE_GameConst.dmgType.fire, inSourceUnit);
	}

	/// <summary>
	/// Marks the unit dead and hides it; the unit manager drops it from its lists on its next
	/// update, so this is safe inside a loop over those lists. Repeated calls do nothing more.
	/// </summary>
	public virtual void killUnit(GE_BaseUnit inKilledBy = null)
	{
		if(_isDead)
			return;
		_isDead = true;
		_isSelected = false;
		gameObject.SetActive(false);
		if(_wpn != null)
			_wpn.gameObject.SetActive(false);
	}

	public override void destruct()
	{
		_isRemoved = true;
		if(_healthBar != null)
			_healthBar.destruct();
		base.destruct();
	}

	public Vector3 getGibForceBias(GE_BaseEnemy inEnemy)
	{
		return (inEnemy.transform.position - transform.position).normalized * 2f;
	}

	public float getGibExplosiveBonus()
	{
		return 0f;
	}

	public virtual void findAndLinkHitStateMaterials(Material baseMaterialOverride = null)
	{
	}

	protected virtual void createHealthBar()
	{
	}

	protected virtual void updateHealthBar()
	{
	}

	protected virtual void updateShadowPosition()
	{
		_shadow.transform.position = new Vector3(transform.position.x, 0.1f, transform.position.z);
	}
	#endregion

	#region affectors
	/// <summary>
	/// Attaches an affector; one with the same name is replaced.
	/// </summary>
	public void addAffector(GE_UnitAffector inAffector)
	{
		GE_UnitAffector old = getAffectorNamed(inAffector.affectorName);
		if(old != null)
		{
			old.remove();
			_affectors.Remove(old);
		}
		_affectors.Add(inAffector);
		inAffector.apply(this);
	}

	public GE_UnitAffector getAffectorNamed(string inName)
	{
		for(int i = 0; i < _affectors.Count; i++)
		{
			if(_affectors[i].affectorName == inName)
				return _affectors[i];
		}
		return null;
	}

	public void setDefenderMine(GE_DefenderMine inMine)
	{
		_defenderMine = inMine;
	}
	#endregion

	#region weapon
	public GE_BaseWeapon getWPN() { return _wpn; }
	public bool hasWeapon() { return _wpn != null; }
	public float unitDPS { get { return _wpn != null ? _wpn.dps : 0f; } }

	/// <summary>
	/// Weapon reach: the weapon's range when it has one, else the inspector value.
	/// </summary>
	public float attackRadius { get { return _wpn != null && _wpn.range > 0f ? _wpn.range : _attackRadius; } }

	/// <summary>
	/// Builds the inspector's default weapon, if any, at weaponLoc.
	/// </summary>
	public virtual void installDefaultWeapon()
	{
		if(defaultWeapon != null)
			installWeapon(_parentSystem.createTypedObjectFromPrefab<GE_BaseWeapon>(defaultWeapon), weaponLoc != null ? weaponLoc : transform);
	}

	/// <summary>
	/// Mounts inWeapon at inMount and makes it this unit's weapon.
	/// </summary>
	protected void installWeapon(GE_BaseWeapon inWeapon, Transform inMount)
	{
		_wpn = inWeapon;
		if(_wpn == null)
			return;
		_wpn.ownerUnit = this;
		_wpn.transform.parent = inMount;
		_wpn.transform.localPosition = Vector3.zero;
		_wpn.transform.rotation = _currentAimRotation;
	}

	public void setCurrentWeaponRotation(Quaternion inRotation)
	{
		_currentAimRotation = inRotation;
		if(_wpn != null)
			_wpn.transform.rotation = inRotation;
	}

	public void setCurrentTurnRotation(Quaternion inRotation)
	{
		_currentTurnRotation = inRotation;
		transform.rotation = inRotation;
	}

	public Quaternion getCurrentTurnRotation()
	{
		return _currentTurnRotation;
	}

	/// <summary>
	/// With no target the weapon points where the body faces.
	/// </summary>
	protected virtual void conformAimToTurn()
	{
		_currentAimRotation = _currentTurnRotation;
		_aimDiffAngle = 0f;
	}

	protected virtual bool canAttack()
	{
		return canFireAtAnyAngle || _aimDiffAngle < 20f;
	}

	/// <summary>
	/// Fires one shot when the weapon is ready; the attack display rewinds on each shot.
	/// </summary>
	protected virtual void attackTarget(GE_BaseUnit inTarget)
	{
		bool fired = false;
		if(inTarget != null && _wpn.readyToFire())
		{
			_wpn.manualDischarge(inTarget);
			fired = true;
			for(int i = 0; i < _affectors.Count; i++)
				_affectors[i].onAttack(inTarget);
		}
		setAttackDisplay(fired);
	}
	#endregion

	#region targeting
	/// <summary>
	/// Whether other units may target this one.
	/// </summary>
	public virtual bool isValidAggressionTarget()
	{
		return !_isDead && !_isRemoved && gameObject.activeSelf;
	}

	/// <summary>
	/// A target is valid when it is alive, may be targeted and is within attackRadius on the
	/// ground plane.
	/// </summary>
	public bool validateAggressionTarget(GE_BaseUnit inTarget)
	{
		if(inTarget == null || inTarget.isDead || !inTarget.isValidAggressionTarget())
			return false;
		return (inTarget.groundPosition - groundPosition).sqrMagnitude < attackRadius * attackRadius;
	}

	/// <summary>
	/// Heroes and towers fight the enemies; enemies and vehicles override this.
	/// </summary>
	protected virtual void updateTotalTargets()
	{
		_totalTargetUnitsArray = GE_SubSys_UnitManager.instance.getEnemies();
	}

	/// <summary>
	/// Keeps the living candidates within twice attackRadius (at least 500).
	/// </summary>
	protected virtual void updateNearTargets()
	{
		_nearbyTargetUnitsArray.Clear();
		float reach = System.Math.Max(attackRadius * 2f, 500f);
		for(int i = 0; i < _totalTargetUnitsArray.Count; i++)
		{
			GE_BaseUnit u = _totalTargetUnitsArray[i];
			if(u != null && u != this && !u.isDead && (u.groundPosition - groundPosition).sqrMagnitude < reach * reach)
				_nearbyTargetUnitsArray.Add(u);
		}
	}

	/// <summary>
	/// Closest first.
	/// </summary>
	protected virtual void sortNearbyTargetsList()
	{
		Vector3 p = groundPosition;
		_nearbyTargetUnitsArray.Sort((GE_BaseUnit a, GE_BaseUnit b) => (a.groundPosition - p).sqrMagnitude.CompareTo((b.groundPosition - p).sqrMagnitude));
	}

	/// <summary>
	/// Keeps a valid target; otherwise takes the head of the sorted list (if that option is on
	/// and it is valid) or the first valid unit in it.
	/// </summary>
	protected virtual void findAggressionTarget()
	{
		if(validateAggressionTarget(_aggressionTarget))
			return;
		_aggressionTarget = null;
		if(_pickFirstAggressionTargetInSortedList)
		{
			if(_nearbyTargetUnitsArray.Count > 0 && validateAggressionTarget(_nearbyTargetUnitsArray[0]))
				_aggressionTarget = _nearbyTargetUnitsArray[0];
			return;
		}
		for(int i = 0; i < _nearbyTargetUnitsArray.Count; i++)
		{
			if(validateAggressionTarget(_nearbyTargetUnitsArray[i]))
			{
				_aggressionTarget = _nearbyTargetUnitsArray[i];
				return;
			}
		}
	}
	#endregion

	#region movement
	public Vector3 targetPosition
	{
		get { return _targetPosition; }
		set { _targetPosition = value; }
	}

	public void setPosition(Vector3 inPosition)
	{
		transform.position = inPosition;
		_targetPosition = inPosition;
		groundPosition = new Vector3(inPosition.x, 0f, inPosition.z);
	}
	#endregion

	#region display
	/// <summary>
	/// Turns a mobile unit at turnSpeed toward where it goes, or toward its target while it stands.
	/// </summary>
	protected virtual void setBaseDisplay()
	{
		if(!canMove)
			return;
		Vector3 look = _targetPosition - transform.position;
		if(!_isMoving && _aggressionTarget != null && _wpn != null)
			look = _aggressionTarget.transform.position - transform.position;
		look.y = 0f;
		if(look.sqrMagnitude > 1f)
			_currentTurnRotation = Quaternion.Slerp(_currentTurnRotation, Quaternion.LookRotation(look), Mathf.Clamp01(turnSpeed * MGTime.deltaP));
		transform.rotation = _currentTurnRotation;
	}

	protected virtual void setMovementDisplay()
	{
	}

	protected virtual void setAttackDisplay(bool rewind)
	{
	}

	protected virtual void setIdleDisplay()
	{
	}
	#endregion

	public override void Update()
	{
		base.Update();
		if(_isDead || _isRemoved)
			return;
		float dt = MGTime.deltaTime;
		for(int i = _affectors.Count - 1; i >= 0; i--)
		{
			if(!_affectors[i].update())
			{
				_affectors[i].remove();
				_affectors.RemoveAt(i);
			}
		}
		_ruinTimer -= dt;
		groundPosition = new Vector3(transform.position.x, 0f, transform.position.z);

		_nearTargetsTimer -= dt;
		if(_nearTargetsTimer <= 0f)
		{
			_nearTargetsTimer = _nearTargetsUpdateInterval;
			updateTotalTargets();
			updateNearTargets();
			sortNearbyTargetsList();
		}
		_seekTargetTimer -= dt;
		if(_seekTargetTimer <= 0f)
		{
			_seekTargetTimer = _seekTargetInterval;
			findAggressionTarget();
		}

		bool attacking = _wpn != null && validateAggressionTarget(_aggressionTarget);

		// Movement on the ground plane, eased inside _movementEaseThreshold.
		Vector3 diff = _targetPosition - transform.position;
		diff.y = 0f;
		_isMoving = false;
		if(diff.sqrMagnitude > _targetLocationThreshold && canMove && _ruinTimer <= 0f && (canMoveAndShoot || !attacking))
		{
			_isAtTargetPosition = false;
			setMovementDisplay();
			float dist = diff.magnitude;
			float step = moveSpeed * MGTime.deltaP;
			if(dist < _movementEaseThreshold)
				step *= System.Math.Max(dist / _movementEaseThreshold, 0.1f);
			Vector3 dir = canOnlyMoveForwards ? transform.forward : diff / dist;
			dir.y = 0f;
			transform.position += dir * Mathf.Min(step, dist);
			_isMoving = step > 0f;
		}
		else if(diff.sqrMagnitude <= _targetLocationThreshold)
			_isAtTargetPosition = true;
		groundPosition = new Vector3(transform.position.x, 0f, transform.position.z);

		setBaseDisplay();

		if(attacking)
		{
			Vector3 toTarget = _aggressionTarget.transform.position - transform.position;
			toTarget.y = 0f;
			if(toTarget.sqrMagnitude > 0.01f)
			{
				Quaternion want = Quaternion.LookRotation(toTarget);
				_turnDiffAngle = Quaternion.Angle(_currentTurnRotation, want);
				_currentAimRotation = Quaternion.Slerp(_currentAimRotation, want, Mathf.Clamp01(0.2f * MGTime.deltaP));
				_aimDiffAngle = Quaternion.Angle(_currentAimRotation, want);
			}
			if(canAttack())
				attackTarget(_aggressionTarget);
			else
				setAttackDisplay(false);
		}
		else
		{
			conformAimToTurn();
			if(!_isMoving)
				setIdleDisplay();
		}
		if(_wpn != null)
			_wpn.transform.rotation = _currentAimRotation;

		if(_healthBar != null && !_healthBarUpdateOverride)
			updateHealthBar();
		_healthDisplayed = _health;
		if(_shadow != null)
			updateShadowPosition();
		moveSpeed = moveSpeedBase * moveSpeedMultiplyer;
	}
}
