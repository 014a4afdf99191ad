/*
 * Drives a six-legged crab enemy's Animator from the base enemy's display callbacks. Movement,
 * idle and attack callbacks each set the "moving", "aiming" and "firing" bools and the playback
 * speed. An attack only proceeds once the body and aim are both within 10 degrees of the target
 * and the aim state has mostly played. A fire then restarts the fire state and starts a
 * three-second recovery window, which Update counts down.
 */
using System.Collections.Generic;
using UnityEngine;

public class GE_Crabtaur : GE_BaseEnemy
{
	public Animator anim;
	public Transform legL_f;
	public Transform legL_m;
	public Transform legL_r;
	public Transform legR_f;
	public Transform legR_m;
	public Transform legR_r;
	public Transform body;
	private int idleHash = -1;
	private int moveHash = -1;
	private int aimHash = -1;
	private int fireHash = -1;
	private float _aimTimer;
	private float _recoverTimer;
	public float moveAnimSpeed = 1f;
	public override void init()
	{
		base.init();
		_shrapList = new List<Transform>();
		_shrapList.AddRange(OTTTDAssets.instance.shrap_steamCrust_crustacean);
		idleHash = Animator.StringToHash("base.idle");
		moveHash = Animator.StringToHash("base.walk");
		aimHash = Animator.StringToHash("base.aim");
		fireHash = Animator.StringToHash("base.fire");
	}
	/// <summary>
	/// Aim follows the body's turn only when there is no target, so a locked target keeps the aim
	/// independent of turning.
	/// </summary>
	protected override void conformAimToTurn()
	{
		if(_aggressionTarget == null)
		{
			base.conformAimToTurn();
		}
	}
	protected override void setMovementDisplay ()
	{
		base.setMovementDisplay ();
		AnimatorStateInfo asi = anim.GetCurrentAnimatorStateInfo(0);
		// Outside the walk state, speed scales with transition progress, from a third of full
		// speed at normalizedTime 0 up to full speed at 1.
		if(asi.nameHash != moveHash)
		{
			AnimatorTransitionInfo ati =  anim.GetAnimatorTransitionInfo(0);
			moveSpeed = (0.33f + ati.normalizedTime * 0.67f) * moveSpeedBase * moveSpeedMultiplyer;
		}
		else
		{
			moveSpeed = moveSpeedBase * moveSpeedMultiplyer;
		}
		anim.SetBool("moving",true);
		anim.SetBool("firing",false);
		anim.SetBool("aiming",false);
		float mod = 1f + (moveSpeedMultiplyer-1f) * 0.5f;
		// Playback speed grows faster than linearly with the multiplier: at moveSpeedMultiplyer 2,
		// mod is 1.5 and speed is moveAnimSpeed × 1.5 × 1.2 × 2 = 3.6 × moveAnimSpeed.
		anim.speed = moveAnimSpeed * mod * 1.2f * moveSpeedMultiplyer;
	}
	protected override void attackTarget (GE_BaseUnit inTarget)
	{
		anim.SetBool("aiming",true);
		anim.SetBool("moving",false);
		// During the recovery window the firing bool is held off so the fire state is not
		// re-entered.
		if(_recoverTimer > 0)
		{
			anim.SetBool("firing",false);
		}
		base.attackTarget (inTarget);
	}
	protected override bool canAttack ()
	{
		if(_aimDiffAngle > 10f || _turnDiffAngle > 10)
		{
			return false;
		}
		AnimatorStateInfo asi = anim.GetCurrentAnimatorStateInfo(0);
		anim.SetBool("aiming",true);
		anim.SetBool("moving",false);
		// Attacks wait until the aim state is past 75% of its playback.
		if(asi.nameHash == aimHash && asi.normalizedTime > 0.75f)
		{
			return base.canAttack();
		}
		return false;

	}
	protected override void setAttackDisplay (bool rewind)
	{
		_aimTimer+=MGTime.deltaTime;
		AnimatorStateInfo asi = anim.GetCurrentAnimatorStateInfo(0);
		base.setAttackDisplay (rewind);
		anim.SetBool("aiming",true);
		anim.SetBool("moving",false);
		anim.speed = 1f;
		// A rewind while aiming starts a shot: the fire state plays from its start and recovery
		// lasts 3 seconds.
		if(asi.nameHash == aimHash && rewind)
		{
			anim.SetBool("firing",true);
			_recoverTimer = 3f;
			anim.Play(fireHash,0,0f);
		}
	}
	protected override void setIdleDisplay ()
	{
		base.setIdleDisplay ();
		anim.SetBool("moving",false);
		anim.SetBool("firing",false);
		anim.SetBool("aiming",false);
		anim.speed = 0.6f * moveSpeedMultiplyer;
	}
	public override void Update ()
	{
		base.Update ();
		_recoverTimer-=MGTime.deltaTime;
	}
}
