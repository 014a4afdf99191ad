/*
 * Follows its spawner and self-destructs when a timer runs out. Each frame it hovers toward a
 * point above its spawner, with a random sideways offset, and spins its inner model. It forces its
 * aggression target to whatever unit activateDefense last supplied. It explodes and destructs once
 * supportTimer drops below zero.
 */
using UnityEngine;

public class GE_DefenderMine : GE_BaseHCIVehicle {
	
	public GameObject innerTransform;
	public GE_BaseUnit spawnerUnit;
	private GE_BaseUnit _targetUnit;
	private float _hoverOffsetTimer;
	private Vector3 _hoverOffset = Vector3.zero;
	
	public float supportTimer = 30;
	
	
	public GE_DefenderMine() {
		
	}
	
	public override void init () {
		base.init ();
		_movementEaseThreshold = 0;
		_pickFirstAggressionTargetInSortedList = true;
		_seekTargetInterval = 0.25f;
	}
	
	public override void findAndLinkHitStateMaterials (Material baseMaterialOverride = null) {
		
	}
	
	/// <summary>
	/// Reports itself as never a valid aggression target.
	/// </summary>
	public override bool isValidAggressionTarget () {
		return false;
	}
	
	
	protected override void updateTotalTargets () {
		// While a target is held, the candidate list and search are left alone so the base search
		// cannot replace it.
		if (_aggressionTarget == null) {
			base.updateTotalTargets();
		}
	}
	
	protected override void findAggressionTarget () {
		if (_aggressionTarget == null) {
			base.findAggressionTarget();
		}
	}
	
	protected override void setBaseDisplay () {
		base.setBaseDisplay ();
	}
	
	public void activateDefense(GE_BaseUnit targetUnit) {
		_targetUnit = targetUnit;
	}
	
	protected override void setAttackDisplay (bool rewind) {
		base.setAttackDisplay (rewind);
		
	}
	
	
	
	
	public override void Update () {
		base.Update ();
		
		// Assigned after base.Update, so the unit passed to activateDefense wins each frame, even
		// when it is null.
		_aggressionTarget = _targetUnit;
		
		_hoverOffsetTimer += MGTime.deltaTime;
		if (_hoverOffsetTimer > 3) {
			_hoverOffsetTimer = 0;
			// Every 3 seconds it picks a random heading and places the hover offset 80 units out
			// on the XZ plane.
			_hoverOffset = MathLib.radiansToXZVector3(Random.value*MathLib.R360, 80);
		}
		
		if (spawnerUnit != null) {
			// Closes a delta10*1.2 fraction of the gap to the spawner position plus the offset
			// plus 50 up; with delta10 at 0.5, 60% of the remaining gap is covered in that frame.
			targetPosition += ((_hoverOffset + spawnerUnit.transform.position+new Vector3(0, 50, 0))-targetPosition)*(MGTime.delta10*1.2f);
		}
		
		
		supportTimer -= MGTime.deltaTime;
		
		// With the default of 30, this fires after 30 seconds of MGTime.
		if (supportTimer < 0) {
			GE_SubSys_FXManager.instance.createExplosionAtLocation(transform.position, 0.25f);
			destruct();
		}
		innerTransform.transform.Rotate(0, 5, 0);
	}
	
}
