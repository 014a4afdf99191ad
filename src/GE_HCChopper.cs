/*
 * Support chopper that flies toward enemies near it or toward its spawner. Its hover velocity is
 * capped at 4 and its height is eased toward 175. When support ends, or it has no spawner, it
 * flies toward x 2300 and destructs past x 2200. It can optionally fire a five-missile volley
 * every 5 seconds at a random nearby target.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class GE_HCChopper : GE_BaseHCIVehicle {
	
	public GameObject turretloc;
	
	public GE_BaseUnit spawnerUnit;
	public float elevate;
	
	
	private Vector3 _hoverOffset = Vector3.zero;
	private Vector3 _hoverVel = Vector3.zero;
	private float _hoverOffsetTimer;
	
	public bool useSupportTimer = true;
	public float supportTimer = 55;
	public bool isActivelySupporting = true;
	private float _rocketVolleyTimer;
	public Transform missilePrefab;
	/// <summary>
	/// Rebuilt every 2 seconds from enemies within patrolRadius, ordered highest
	/// genericSortingMetric first.
	/// </summary>
	private List<GE_BaseUnit> _chaseTargets;
	
	public float patrolRadius = 1000;
	
	public bool hasSecondaryRockets;
	public GameObject secondaryRocketExit;
	
	public GE_HCChopper() {
		
	}
	
	public override void init () {
		base.init ();
		_movementEaseThreshold = 0;
		_pickFirstAggressionTargetInSortedList = true;
		_seekTargetInterval = 0.25f;
		_chaseTargets = new List<GE_BaseUnit>();
	}
	
	void OnDrawGizmos() {
		Gizmos.DrawSphere(targetPosition, 25);
	}
	
	public override void findAndLinkHitStateMaterials (Material baseMaterialOverride = null) {
		
	}
	
	public override bool isValidAggressionTarget () {
		return false;
	}
	
	public override void dealDamage (float dmg, GE_GameConst.dmgType dType, GE_BaseUnit inSourceUnit) {
		base.dealDamage (dmg, dType, inSourceUnit);
		if (_wpn != null) {
			_wpn.showDamage();
		}
	}
	
	protected override void setBaseDisplay () {
		base.setBaseDisplay ();
	}
	
	
	
	public override void Update () {
		base.Update ();
		
		_hoverOffsetTimer += MGTime.deltaTime;
		if (_hoverOffsetTimer > 2) {
			_hoverOffsetTimer = 0;
			_hoverOffset = MathLib.radiansToXZVector3(Random.value*MathLib.R360, 150);
			_chaseTargets.Clear();
			for (int i = 0; i < GE_SubSys_UnitManager.instance.getEnemies().Count; i++) {
				GE_BaseUnit en = GE_SubSys_UnitManager.instance.getEnemies()[i];
				if ((en.transform.position-transform.position).sqrMagnitude < patrolRadius*patrolRadius) {
					_chaseTargets.Add(en);
				}
				
			}
			
			// An ascending sort followed by Reverse leaves the largest metric at index 0, which
			// becomes the chase target.
			_chaseTargets.Sort((GE_BaseUnit e1, GE_BaseUnit e2) => e1.genericSortingMetric.CompareTo(e2.genericSortingMetric));
			_chaseTargets.Reverse();
		}
		
		float maxVel = 4;
		if (spawnerUnit != null && isActivelySupporting) {
			if (_chaseTargets.Count > 0) {
				if (_chaseTargets[0] != null) {
					// Velocity accumulates toward the lead target plus the hover offset, so the
					// chopper overshoots and circles rather than snapping into place.
					_hoverVel += ((_hoverOffset + (_chaseTargets[0]).transform.position)-targetPosition)*(MGTime.delta10*0.5f);
				} else {
					// A null lead entry is removed and no steering happens this frame; the next
					// entry is used from the next frame.
					_chaseTargets.Remove(_chaseTargets[0]);
				}
				
			} else {
				_hoverVel += ((_hoverOffset + spawnerUnit.transform.position)-targetPosition)*(MGTime.delta10*0.5f);
			}
			
			// Clamps speed to 4. For example, (3,0,4) has length 5 and becomes (2.4,0,3.2).
			if (_hoverVel.sqrMagnitude > maxVel*maxVel) {
				_hoverVel = _hoverVel.normalized*4;
			}
			
			targetPosition += _hoverVel;
			// The path is kept flat; height is applied separately to transform.position at the end
			// of Update.
			targetPosition = new Vector3(targetPosition.x, 0, targetPosition.z);
		} else {
			// Exit path: it heads for x 2300 and is destroyed once it passes 2200.
			targetPosition = new Vector3(2300, 0, 0);
			if (transform.position.x > 2200) {
				destruct();
			}
 		}
		
		if (hasSecondaryRockets && secondaryRocketExit != null) {
			_rocketVolleyTimer += MGTime.deltaTime;
			if (_rocketVolleyTimer > 5) {
				_rocketVolleyTimer = 0;
				GE_BaseUnit target = null;
				if (_nearbyTargetUnitsArray.Count > 0) {
					target = MGTools.getRandomElementFromList(_nearbyTargetUnitsArray);
				}
				if (target != null) {
					for (int i = 0; i < 5; i++) {
						// All five missiles use the same target and exit point, and each gets
						// dmgFire 800 after launch.
						GE_BaseProjectile bp = _parentSystem.createObjectFromPrefab(missilePrefab) as GE_BaseProjectile;
						if (bp != null) {
							bp.launch(secondaryRocketExit.transform.position, Quaternion.LookRotation(transform.up), target, 1, 1, this, Vector3.zero);
							bp.dmgFire = 800;
						}
					}
					
				}
				
			}
		}
		
		
		
		if (useSupportTimer) {
			supportTimer -= MGTime.deltaTime;
			if (supportTimer < 0) {
				// Clearing this flag moves the chopper into the exit branch on later frames.
				isActivelySupporting = false;
			}
		}
		
		// Closes 13% of the gap to 175 per frame, not scaled by time. From 0 the height goes to
		// 22.75, then to about 42.5.
		elevate += (175-elevate)*0.13f;
		
		transform.position = new Vector3(transform.position.x, elevate, transform.position.z);
	}
}
