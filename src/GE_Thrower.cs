/*
 * Runs an enemy that plays an attack animation and releases its weapon after a delay. A rewind
 * during the attack state arms a launch and starts a recovery window. Update counts down
 * launchDelay, then discharges the weapon at the target once. On death it spawns every listed
 * transformation unit at its position on its path.
 */
using System.Collections.Generic;
using UnityEngine;

public class GE_Thrower : GE_BaseEnemy
{
	public Animator anim;
	public bool useAltMove;
	private int idleHash = -1;
	private int moveHash = -1;
	private int moveAltHash = -1;
	private int attackHash = -1;
	private float _aimTimer;
	public float moveAnimSpeed = 1f;
	private bool _recovering;
	private float _recoverTimer;
	public float postThrowAnimationRecoverDuration = 3f;
	private float _launchTimer;
	private bool _launchedArmed = true;
	public float launchDelay = 0.5f;
	public List<Transform> transformationUnits;
	public string moveAltName = string.Empty;
	public override void init()
	{
		base.init();
		_shrapList = new List<Transform>();
		_shrapList.AddRange(OTTTDAssets.instance.shrap_horror_meaty);
		idleHash = Animator.StringToHash("base.idle");
		moveHash = Animator.StringToHash("base.move");
		// moveAltName selects a second move state, which also counts as moving for the speed ramp.
		moveAltHash = Animator.StringToHash("base." + moveAltName);
		attackHash = Animator.StringToHash("base.attack");
		if(useAltMove)
		{
			anim.SetBool("altmove",true);
		}
	}
	protected override void conformAimToTurn()
	{
		if(_aggressionTarget == null)
		{
			base.conformAimToTurn();
		}
	}
	public override void killUnit(GE_BaseUnit inKilledBy = null )
	{

		// The dead check plus clearing the list keep the transformation units from spawning twice.
		if(_isDead)
		{
			return;
		}
		if(transformationUnits.Count > 0)
		{
			for(int a = 0;a < transformationUnits.Count;a++)
			{
				if(transformationUnits[a] != null)
				{
					GE_BaseEnemy newUnit = GE_SubSys_UnitManager.instance.spawnEnemyFromPrefab(transformationUnits[a],pathID);
					if(newUnit != null)
					{
						newUnit.waypointIndex = waypointIndex;
						newUnit.setPosition(transform.position);
						if(isThreateningHQ)
						{
							newUnit.setHQMode();
						}
					}
				}
			}
		}
		transformationUnits.Clear ();
		base.killUnit(inKilledBy);
	}
	protected override void setMovementDisplay ()
	{
		base.setMovementDisplay ();
		AnimatorStateInfo asi = anim.GetCurrentAnimatorStateInfo(0);
		// While still blending into a move state, speed ramps with transition progress, e.g. at
		// normalizedTime 0.5 it is 0.33 + 0.335 = 0.665 of full speed.
		if(asi.nameHash != moveHash && asi.nameHash != moveAltHash)
		{
			AnimatorTransitionInfo ati =  anim.GetAnimatorTransitionInfo(0);
			moveSpeed = (0.33f + ati.normalizedTime * 0.67f) * moveSpeedBase * moveSpeedMultiplyer;
		}
		else
		{
			moveSpeed = moveSpeedBase * moveSpeedMultiplyer;
		}
		anim.SetBool("moving",true);
		anim.SetBool("attacking",false);
		float mod = 1f + (moveSpeedMultiplyer-1f) * 0.5f;
		// mod halves the multiplier's effect: at moveSpeedMultiplyer 2 the animation runs at 1.5 ×
		// moveAnimSpeed.
		anim.speed = moveAnimSpeed * mod;
	}
	protected override void setAttackDisplay (bool rewind)
	{
		_aimTimer+=MGTime.deltaTime;
		AnimatorStateInfo asi = anim.GetCurrentAnimatorStateInfo(0);
		base.setAttackDisplay (rewind);
		// Once recovery has run out, the unit returns to the move animation for one call, then
		// attacks again.
		if(_recovering && _recoverTimer < 0f)
		{
			anim.SetBool("moving",true);
			anim.SetBool("attacking",false);
			_recovering = false;
		}
		else
		{
			anim.SetBool("attacking",true);
			anim.SetBool("moving",false);
		}
		anim.speed = 1f;
		// A new throw can start only after the previous recovery time has gone negative.
		if(asi.nameHash == attackHash && rewind && _recoverTimer < 0)
		{
			_launchedArmed = true;
			_recoverTimer = postThrowAnimationRecoverDuration;
			_recovering = true;
			_launchTimer = 0f;
		}
	}
	protected override void setIdleDisplay ()
	{
		base.setIdleDisplay ();
		anim.SetBool("moving",false);
		anim.SetBool("attacking",false);
		anim.speed = 0.6f * moveSpeedMultiplyer;
	}
	public override void Update ()
	{
		base.Update ();
		// _launchedArmed starts true, so the first discharge can happen launchDelay seconds after
		// a target is acquired.
		if(_launchedArmed && _aggressionTarget != null)
		{
			_launchTimer+=MGTime.deltaTime;
			if(_launchTimer > launchDelay)
			{
				if(_wpn != null)
				{
					_wpn.manualDischarge(_aggressionTarget);
					_launchedArmed = false;
				}
			}
		}
		// The recovery timer keeps decreasing below zero, so "< 0" checks mean recovery has ended.
		_recoverTimer-=MGTime.deltaTime;
	}
}
