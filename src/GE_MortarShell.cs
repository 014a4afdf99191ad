using UnityEngine;

/// <summary>
/// A mortar round. Launched it is lobbed like a grenade. Placed without a launch (a bomb
/// strike) it drops from where it was put, gaining gravity each frame step, and bursts on the
/// ground with its prefab damage.
/// </summary>
public class GE_MortarShell : GE_Grenade
{
	public float gravity = 1f;
	private float _fallSpeed;

	public override void Update()
	{
		base.Update();
		if(_launched)
		{
			return;
		}
		_fallSpeed += gravity * MGTime.deltaP;
		transform.position += Vector3.down * (_fallSpeed * MGTime.deltaP);
		if(transform.position.y <= 0f)
		{
			transform.position = new Vector3(transform.position.x, 0f, transform.position.z);
			impact();
		}
	}
}
