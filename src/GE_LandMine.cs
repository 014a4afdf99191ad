using UnityEngine;

/// <summary>
/// A mine on the ground. It goes off when an enemy comes within triggerRadius, dealing its
/// damage to every enemy within AOERadius, credited to projectileOwner.
/// </summary>
public class GE_LandMine : GE_BaseProjectile
{
	public float triggerRadius = 60f;

	public override void Update()
	{
		base.Update();
		if(GE_SubSys_UnitManager.instance.getClosestEnemyToLocationWithMaxRadius(transform.position, triggerRadius) != null)
		{
			impact();
		}
	}
}
