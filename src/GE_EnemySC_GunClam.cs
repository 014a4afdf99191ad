/*
 * Runs a hopping clam enemy whose shell hinge sets both its damage intake and when it may fire.
 * While grounded it waits 0.6 seconds, then jumps, and it moves and turns only while airborne.
 * Facing a target within 10 degrees opens the hinge and halts hopping. Facing away closes it.
 * Damage from a hero makes that hero the target and interrupts movement.
 */
using System.Collections.Generic;
using UnityEngine;
public class GE_EnemySC_GunClam : GE_BaseEnemy
{
	public GameObject mainBody;
	public GameObject gcTop;
	private float _jumpY;
	private float _jumpVY;
	private float _jumpTimer;
	private float _turnSpeedBoost = 1f;
	private float _basePhysMultiplier;
	private float _baseEnMultiplier;
	private float _baseFireMultiplier;
	private float _hingeOpen;
	public override void init ()
	{
		base.init ();
		// The base multipliers are kept as ceilings for the hinge-driven values set in Update.
		_basePhysMultiplier = phys_dmg_multiplyer;
		_baseEnMultiplier = energy_dmg_multiplyer;
		_baseFireMultiplier = fire_dmg_multiplyer;
		_movementEaseThreshold = 75f;
		_wpDistThresh = 75f;
		_shrapList=OTTTDAssets.instance.shrap_steamCrust_fish;
	}
	public override void dealDamage (float dmg, GE_GameConst.dmgType dType, GE_BaseUnit inSourceUnit)
	{
		GE_BaseHero gbh = inSourceUnit as GE_BaseHero;
		if(gbh != null)
		{
			_interruptVal = 2f;
			movementProgressionInterrupt();
			_aggressionTarget = gbh;
		}
		base.dealDamage (dmg, dType, inSourceUnit);
	}
	protected override void setMovementDisplay ()
	{
		base.setMovementDisplay ();
		_hingeOpen+=(0f-_hingeOpen)*MGTime.deltaTime*5f;
	}
	protected override void setAttackDisplay (bool rewind)
	{
		base.setAttackDisplay (rewind);

		if(_aggressionTarget != null)
		{
			float ang = Quaternion.Angle(_currentTurnRotation, Quaternion.LookRotation(_aggressionTarget.transform.position - transform.position));
			if(ang < 10f)
			{
				// Resetting _jumpTimer keeps the clam grounded while it faces the target.
				_jumpTimer = 0f;
				_hingeOpen+=(1f-_hingeOpen)*MGTime.deltaTime*10f;
			}
			else
			{
				_hingeOpen+=(0f-_hingeOpen)*MGTime.deltaTime*10f;
			}
		}
	}
	protected override bool canAttack ()
	{
		// Expects _aggressionTarget to be set. Fires only when the hinge is at least 75% open and
		// the facing error is within 10 degrees.
		float ang = Quaternion.Angle(_currentTurnRotation, Quaternion.LookRotation(_aggressionTarget.transform.position - transform.position));
		if(_hingeOpen < 0.75f || ang > 10f)
		{
			return false;
		}

		return base.canAttack();
	}
	protected override void updateTotalTargets()
	{
		// Only heroes are considered as targets.
		_totalTargetUnitsArray.Clear();
		_totalTargetUnitsArray.AddRange(GE_SubSys_UnitManager.instance.getHeroes());
	}
	public override void setHQMode ()
	{
		base.setHQMode ();
		_movementEaseThreshold = 120f;
		_targetLocationThreshold = 900f;
		_turnSpeedBoost = 2f;
	}
	public override void Update ()
	{
		base.Update ();
		// Each multiplier runs from 0.1 when the hinge is closed to 1.0 when open, e.g. 0.55 at
		// hinge 0.5, and is capped at its init value.
		phys_dmg_multiplyer = 0.1f + _hingeOpen * (1f-0.1f);
		if(phys_dmg_multiplyer > _basePhysMultiplier)
		{
			phys_dmg_multiplyer = _basePhysMultiplier;
		}
		energy_dmg_multiplyer = 0.1f + _hingeOpen * (1f-0.1f);
		if(energy_dmg_multiplyer > _baseEnMultiplier)
		{
			energy_dmg_multiplyer = _baseEnMultiplier;
		}
		fire_dmg_multiplyer = 0.1f + _hingeOpen * (1f-0.1f);
		if(fire_dmg_multiplyer > _baseFireMultiplier)
		{
			fire_dmg_multiplyer = _baseFireMultiplier;
		}
		// The lid tilts from -8 degrees when shut to 37 degrees when fully open.
		gcTop.transform.localRotation = Quaternion.Euler(new Vector3(0,0,-8+_hingeOpen*45f));
		if(_jumpTimer > 0.6f)
		{
			_jumpTimer = 0;
			_jumpVY = 5f;
		}
		// The body is placed from the previous frame's height before the jump is integrated.
		mainBody.transform.localPosition = new Vector3(0,_jumpY,0);
		mainBody.transform.localRotation = Quaternion.Euler(new Vector3(0,-90f,_jumpY*0.75f));
		_jumpY+=_jumpVY*MGTime.deltaP;
		_jumpVY-=MGTime.deltaTime*20f;
		// The ground clamps the height but not the velocity, which keeps falling until the next
		// jump sets it to 5.
		if(_jumpY < 0 )
		{
			_jumpY = 0;
		}
		if(_jumpY > 0)
		{
			turnSpeed = 0.1f*_turnSpeedBoost*moveSpeedMultiplyer;
			moveSpeed = moveSpeedBase * moveSpeedMultiplyer;
		}
		else
		{
			_jumpTimer += MGTime.deltaTime;
			moveSpeed = 0f;
			turnSpeed = 0f;
			turnSpeed = 0;
		}
	}
}
