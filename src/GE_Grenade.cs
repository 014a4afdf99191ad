using UnityEngine;

/// <summary>
/// A lobbed shot: it flies from its start to where the target stood at launch on an arc as high
/// as a quarter of the distance, then bursts there.
/// </summary>
public class GE_Grenade : GE_BaseProjectile
{
	private Vector3 _start;
	private Vector3 _end;
	private float _flightSteps;
	private float _t;

	/// <summary>
	/// Launches from inFrom at inSpeed units per frame step (times inSpeedScale).
	/// </summary>
	public void launchDirect(Vector3 inFrom, float inSpeed, GE_BaseUnit inTarget, float inSpeedScale, float inAccelerationScale, GE_BaseUnit inOwner)
	{
		speed = inSpeed;
		launch(inFrom, Quaternion.identity, inTarget, inSpeedScale, inAccelerationScale, inOwner, Vector3.zero);
	}

	public override void launch(Vector3 inPosition, Quaternion inRotation, GE_BaseUnit inTarget, float inSpeedScale, float inAccelerationScale, GE_BaseUnit inOwner, Vector3 inOffset)
	{
		base.launch(inPosition, inRotation, inTarget, inSpeedScale, inAccelerationScale, inOwner, inOffset);
		_start = inPosition;
		_end = _targetPosition;
		_flightSteps = System.Math.Max(1f, (_end - _start).magnitude / (speed * inSpeedScale));
		_t = 0f;
	}

	protected override void fly()
	{
		_t = Mathf.Min(1f, _t + MGTime.deltaP / _flightSteps);
		Vector3 p = Vector3.Lerp(_start, _end, _t);
		p.y += (_end - _start).magnitude * _t * (1f - _t);
		transform.position = p;
		if(_t >= 1f)
		{
			impact();
		}
	}
}
