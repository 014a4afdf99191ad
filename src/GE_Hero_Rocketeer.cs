using UnityEngine;

/// <summary>
/// Rocketeer hero: can jetpack straight to any walkable point of the map.
/// </summary>
public class GE_Hero_Rocketeer : GE_BaseHero
{
	/// <summary>
	/// Returns false, and stays put, when the destination is not walkable ground.
	/// </summary>
	public bool useJetpack(Vector3 inLocation)
	{
		if(!GE_SubSys_UnitManager.instance.validateTargetMovePosition(inLocation))
			return false;
		setPosition(new Vector3(inLocation.x, 0f, inLocation.z));
		return true;
	}
}
