using UnityEngine;

/// <summary>
/// A missile that comes down from high above onto its target, speeding up, with a smoke trail.
/// </summary>
public class GE_LongRangeMissile : GE_BaseProjectile
{
	public override void launch(Vector3 inPosition, Quaternion inRotation, GE_BaseUnit inTarget, float inSpeedScale, float inAccelerationScale, GE_BaseUnit inOwner, Vector3 inOffset)
	{
		base.launch(inPosition, inRotation, inTarget, inSpeedScale, inAccelerationScale, inOwner, inOffset);
		GE_SubSys_FXManager.instance.attachedSmokeEntrailToObject(gameObject);
	}
}
