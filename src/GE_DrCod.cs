/*
 * Makes a healer cod that targets allies. Its candidate units come from the enemy list, and it
 * swims toward the nearest injured one within 500 units.
 */
using UnityEngine;
public class GE_DrCod : GE_DeathCod
{
	private GE_BaseUnit _closestInjuredAlly;
	private float _switchTimer;
	protected override void updateTotalTargets()
	{
		_totalTargetUnitsArray = GE_SubSys_UnitManager.instance.getEnemies();
	}
	public override void init ()
	{
		base.init ();
	}
	public override void Update ()
	{
		base.Update();
		_switchTimer += MGTime.deltaTime;
		// _switchTimer is not reset here, so after the first second the scan runs every frame.
		if(_switchTimer > 1f)
		{
			_closestInjuredAlly = null;
			float closestDist = float.MaxValue;
			for(int a = 0;a < _nearbyTargetUnitsArray.Count;a++)
			{
				if(_nearbyTargetUnitsArray[a] != null && _nearbyTargetUnitsArray[a].getHealthP() < 1f)
				{
					float dist = (_nearbyTargetUnitsArray[a].transform.position - transform.position).sqrMagnitude;
					// 250000 is the squared distance for a 500-unit radius.
					if(dist < 250000 && dist < closestDist)
					{
						_closestInjuredAlly = _nearbyTargetUnitsArray[a];
						closestDist = dist;
					}
				}
			}
		}

		if(_closestInjuredAlly != null)
		{
			_aggressionTarget = _closestInjuredAlly;
			movementProgressionInterrupt();
		}
	}
}
