using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A beam from orbit: for lifeSpan seconds each of its targets still alive takes dmgPerSecond
/// energy damage, then the cannon goes.
/// </summary>
public class GE_DynamicForce_SatCannon : MGBaseObject
{
	public float lifeSpan = 5f;
	public float dmgPerSecond = 400f;

	private List<GE_BaseUnit> _targets = new List<GE_BaseUnit>();

	public void setTargetUnits(List<GE_BaseUnit> inUnits)
	{
		_targets = inUnits;
	}

	public override void Update()
	{
		base.Update();
		for(int i = 0; i < _targets.Count; i++)
		{
			if(!_targets[i].isDead)
			{
				Vector3 p = _targets[i].hitLoc.transform.position;
				_targets[i].dealDamage(dmgPerSecond * MGTime.deltaTime, GE_GameConst.dmgType.energy);
				GE_SubSys_FXManager.instance.addGradientGeometryLine(GE_SubSys_FXManager.blendMode.addMode, p + Vector3.up * 2000f, p, 12f, OTTTDAssets.gcol_dmgEnergy, Color.white, 1f, 0.5f, true);
			}
		}
		lifeSpan -= MGTime.deltaTime;
		if(lifeSpan <= 0f)
		{
			destruct();
		}
	}
}
