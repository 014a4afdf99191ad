using UnityEngine;

/// <summary>
/// Recon hero: can turn invisible, and cannot be targeted while it lasts.
/// </summary>
public class GE_Hero_Recon : GE_BaseHero
{
	private float _invisibleTimer;

	public void goInvisible(float inDuration)
	{
		_invisibleTimer = inDuration;
	}

	public override bool isValidAggressionTarget()
	{
		return _invisibleTimer <= 0f && base.isValidAggressionTarget();
	}

	public override void Update()
	{
		base.Update();
		_invisibleTimer -= MGTime.deltaTime;
	}
}
