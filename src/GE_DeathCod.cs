/*
 * Moves a swimming fish enemy in bursts of speed with a side-to-side wiggle, and drops it to the y
 * = 0 plane whenever it sits above it. Without a target it picks a new burst every 2 to 8 seconds,
 * whose amplitude decays afterwards. With a target it turns faster and eases to its original
 * speed. Update runs the base display itself after choosing the turn speed.
 */
using System;
using UnityEngine;

public class GE_DeathCod : GE_BaseEnemy
{
	public Transform propellor;
	private float _radianSin;
	private float _radianSinAmp;
	private float _swimTimer;
	private float _swimInterval = 2f;
	private float _grav;
	private float _moveSpeedBaseOriginal = 1f;
	public float swimModifier = 1f;
	public override void init()
	{
		base.init();
		_moveSpeedBaseOriginal = moveSpeedBase;
		_movementEaseThreshold = 100f;
		_radianSin = UnityEngine.Random.value * MathLib.R360;
		_wpDistThresh = 60f;
		_shrapList=OTTTDAssets.instance.shrap_steamCrust_fish;
	}
	protected override void setAttackDisplay(bool rewind)
	{
        base.setAttackDisplay(rewind);
	}
	protected override void setMovementDisplay ()
	{
        base.setMovementDisplay();
    }
    /// <summary>
    /// Left empty so base-class calls do nothing; Update calls base.setBaseDisplay after setting
    /// turnSpeed.
    /// </summary>
    protected override void setBaseDisplay()
    {
    }
    public override void killUnit(GE_BaseUnit inKilledBy = null )
	{
		base.killUnit(inKilledBy);

	}
	public override void Update ()
	{
		base.Update();
		if(transform.position.y > 0)
		{
			// Fall speed grows by 0.5 each frame without time scaling, e.g. from y = 1 the unit
			// moves to 0.5, then to -0.5, which is clamped to 0.
			_grav-=0.5f;
			transform.Translate(0,_grav,0);
			if(transform.position.y < 0)
			{
				transform.position = new Vector3(transform.position.x,0,transform.position.z);
			}
		}
		else
		{
			_grav = 0;
		}
		_radianSin+=(0.1f+0.5f * _radianSinAmp) * MGTime.deltaP * moveSpeedMultiplyer*swimModifier;
		if(_aggressionTarget == null)
		{
			turnSpeed = 0.025f;


			base.setBaseDisplay();
			_swimTimer+=MGTime.deltaTime;
			if(_swimTimer > _swimInterval)
			{
				_swimTimer = 0f;
				_swimInterval = (2f + UnityEngine.Random.value * 6f);
				_radianSinAmp = 1f;
			}
			// Amplitude eases toward zero after each burst. Base speed eases toward 2.9 × the
			// original at amplitude 1 and 0.4 × the original at amplitude 0.
			_radianSinAmp+=(0f-_radianSinAmp)*(MGTime.delta10*0.05f);
			moveSpeedBase+=(_radianSinAmp*_moveSpeedBaseOriginal*2.5f + 0.4f*_moveSpeedBaseOriginal - moveSpeedBase)*MGTime.delta20;
		}
		else
		{
			turnSpeed = 0.15f;
			moveSpeedBase+=(_moveSpeedBaseOriginal-moveSpeedBase)*MGTime.delta20;
				base.setBaseDisplay();
		}
		if(!_isAtTargetPosition)
		{
			// Adds a yaw wiggle of up to 5.5 degrees per deltaP, scaled by the current burst
			// amplitude.
			_currentTurnRotation.eulerAngles = new Vector3(_currentTurnRotation.eulerAngles.x,_currentTurnRotation.eulerAngles.y+Mathf.Sin(_radianSin)*_radianSinAmp*5.5f*MGTime.deltaP * moveSpeedMultiplyer,_currentTurnRotation.eulerAngles.z);
		}
		if(propellor != null)
		{
			propellor.Rotate(0f,0f,900f*MGTime.deltaTime);
		}
	}

}
