using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A shot in flight. It homes on its target, or flies on to the target's last position once the
/// target is gone, and on arrival deals its damage: to the target, or with an AOERadius to every
/// opponent of its owner around the impact. The damage is read on impact, so callers may set it
/// after the launch.
/// </summary>
public class GE_BaseProjectile : MGBaseObject
{
	public float dmgPhysical;
	public float dmgEnergy;
	public float dmgFire;
	public float AOERadius;
	/// <summary>
	/// Units per frame step at launch, and the gain per frame step.
	/// </summary>
	public float speed = 20f;
	public float acceleration;
	/// <summary>
	/// Scale of the impact explosion; 0 shows none.
	/// </summary>
	public float explosionScale;
	[HideInInspector]
	public GE_BaseUnit projectileOwner;

	protected GE_BaseUnit _target;
	protected Vector3 _targetPosition;
	protected bool _launched;
	private Vector3 _targetOffset;
	private float _speed;
	private float _acceleration;

	/// <summary>
	/// Starts the flight at inPosition toward inTarget (plus inOffset); inSpeedScale and
	/// inAccelerationScale multiply the prefab's speed and acceleration.
	/// </summary>
	public virtual void launch(Vector3 inPosition, Quaternion inRotation, GE_BaseUnit inTarget, float inSpeedScale, float inAccelerationScale, GE_BaseUnit inOwner, Vector3 inOffset)
	{
		transform.position = inPosition;
		transform.rotation = inRotation;
		_target = inTarget;
		_targetOffset = inOffset;
		_targetPosition = inTarget != null ? inTarget.hitLoc.transform.position + inOffset : inPosition;
		_speed = speed * inSpeedScale;
		_acceleration = acceleration * inAccelerationScale;
		projectileOwner = inOwner;
		_launched = true;
	}

	/// <summary>
	/// One frame of homing flight; arrival calls impact.
	/// </summary>
	protected virtual void fly()
	{
		if(_target != null && !_target.isDead)
		{
			_targetPosition = _target.hitLoc.transform.position + _targetOffset;
		}
		_speed += _acceleration * MGTime.deltaP;
		Vector3 diff = _targetPosition - transform.position;
		float step = _speed * MGTime.deltaP;
		if(diff.magnitude <= step)
		{
			transform.position = _targetPosition;
			impact();
			return;
		}
		transform.rotation = Quaternion.LookRotation(diff);
		transform.position += diff.normalized * step;
	}

	protected virtual void impact()
	{
		dealDamageAt(_target, transform.position, dmgPhysical, dmgEnergy, dmgFire, AOERadius, projectileOwner);
		if(explosionScale > 0f)
		{
			GE_SubSys_FXManager.instance.createExplosionAtLocation(transform.position, explosionScale);
		}
		destruct();
	}

	public override void Update()
	{
		base.Update();
		if(_launched)
		{
			fly();
		}
	}

	/// <summary>
	/// With inRadius 0 deals the three damages to inTarget if it lives. Otherwise deals them to
	/// every targetable opponent of inSource within inRadius of inPosition on the ground plane:
	/// heroes, towers and the HQ for an enemy source, enemies for any other source or none.
	/// </summary>
	public static void dealDamageAt(GE_BaseUnit inTarget, Vector3 inPosition, float inPhysical, float inEnergy, float inFire, float inRadius, GE_BaseUnit inSource)
	{
		if(inRadius <= 0f)
		{
			if(inTarget != null && !inTarget.isDead)
			{
				inTarget.dealDamageOfEachType(inPhysical, inEnergy, inFire, inSource);
			}
			return;
		}
		GE_SubSys_UnitManager units = GE_SubSys_UnitManager.instance;
		List<GE_BaseUnit> victims = new List<GE_BaseUnit>();
		if(inSource is GE_BaseEnemy)
		{
			victims.AddRange(units.getHeroes());
			victims.AddRange(units.getTowers());
			if(units.getHQ() != null)
			{
				victims.Add(units.getHQ());
			}
		}
		else
		{
			victims.AddRange(units.getEnemies());
		}
		Vector3 ground = new Vector3(inPosition.x, 0f, inPosition.z);
		for(int i = 0; i < victims.Count; i++)
		{
			GE_BaseUnit u = victims[i];
			if(!u.isDead && u.isValidAggressionTarget() && (u.groundPosition - ground).sqrMagnitude < inRadius * inRadius)
			{
				u.dealDamageOfEachType(inPhysical, inEnergy, inFire, inSource);
			}
		}
	}
}
