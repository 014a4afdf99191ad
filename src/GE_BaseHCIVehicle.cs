/*
 * Unit base class that polls for targets every quarter second, enlarges its selection ring and hit
 * area, and draws candidate targets from the unit manager's enemy list.
 */
using UnityEngine;

public class GE_BaseHCIVehicle : GE_BaseUnit {
	
	public GE_BaseHCIVehicle() {
		
	}
	
	public override void init ()
	{
		base.init ();
	
		_seekTargetInterval = 0.25f;
		_nearTargetsUpdateInterval = 0.25f;
		selectionRingScale = 2;
		_pickFirstAggressionTargetInSortedList = true;
		hitSelectionRadius = 1600;
		hitSelectionOffset = new Vector3(0, 0, -30);
		
	}
	
	
	protected override void updateTotalTargets () {
		// Replaces the candidate pool with all enemies each refresh.
		_totalTargetUnitsArray = GE_SubSys_UnitManager.instance.getEnemies();
	}
	
	
	public override void Update () {
		base.Update ();
		
		
	}
}
