/*
 * Boss that cruises a looping route of map nodes node_00 to node_12. Its movement target slerps
 * toward the current node and wanders by up to 50 units. The body bobs and banks into turns.
 * Attacks rotate through the nearby target list. On death it focuses the camera and raises a map
 * event.
 */
using UnityEngine;
using System.Collections.Generic;

public class GE_SharkBoss : GE_BaseEnemy {
	public Animator anim;
	
	private float _oxSin, _ozSin;
	public GameObject sharkBody;
	private float _bobSin;
	private int _positionIndex;
	private Vector3 _proxyTargetPosition;
	
	private float _currentRadians, _targetRadians, _bank;
	
	public GE_SharkBoss() {
		
	}
	
	public override void init () {
		_healthBarScale = 2.0f;
		base.init();
		
		anim.Play(Animator.StringToHash("base.swim"), 0, 0.0f);
		_oxSin = Random.value*Mathf.PI*2.0f;
		_ozSin = Random.value*Mathf.PI*2.0f;
		
		_healthBarOffset = new Vector3(0, 140, -90);
		_shrapList = OTTTDAssets.instance.shrap_steamCrust_pinata;
		
		_positionIndex = 0;
		setTargetPositionByIndex();
		
		
		GE_GameMap.instance.getPositionOfNamedNode("node_00");
		goFeral();
		_movementEaseThreshold = 0;
	}
	
	protected override void attackTarget (GE_BaseUnit inTarget) {
		// The attack goes to the current aggression target. That target is then cleared, and the
		// nearby list rotates so later attacks cycle through nearby units.
		base.attackTarget (_aggressionTarget);
		_aggressionTarget = null;
		shiftFirstUnitNearByTargetsToLast();
	}
	
	protected override void sortNearbyTargetsList () {
		base.sortNearbyTargetsList ();
	}
	
	protected virtual void shiftFirstUnitNearByTargetsToLast () {
		// For example, [A,B,C] becomes [B,C,A], and B is targeted only if it validates; otherwise
		// the target stays null.
		if (_nearbyTargetUnitsArray.Count > 0) {
			GE_BaseUnit obj = _nearbyTargetUnitsArray[0];
			_nearbyTargetUnitsArray.Remove(obj);
			_nearbyTargetUnitsArray.Add(obj);
			
			if (validateAggressionTarget(_nearbyTargetUnitsArray[0])) {
				
				_aggressionTarget = _nearbyTargetUnitsArray[0];
			}
		}
	}
	
	protected override void setAttackDisplay (bool rewind) {
		base.setAttackDisplay (rewind);
	}
	
	protected override void doFeralBehaviour () {
		// The route advances only when the shark is near its eased target and that target has
		// itself nearly reached the current node.
		if ((transform.position - _targetPosition).sqrMagnitude < 250000) { // 500^2
			if ((_proxyTargetPosition - _targetPosition).sqrMagnitude < 250000) {
				
				_positionIndex++;
				setTargetPositionByIndex();
			}
		}
	}
	
	private void setTargetPositionByIndex () {
		switch (_positionIndex) {
			case 0: _proxyTargetPosition = GE_GameMap.instance.getPositionOfNamedNode("node_00"); break;
			case 1: _proxyTargetPosition = GE_GameMap.instance.getPositionOfNamedNode("node_01"); break;
			case 2: _proxyTargetPosition = GE_GameMap.instance.getPositionOfNamedNode("node_02"); break;
			case 3: _proxyTargetPosition = GE_GameMap.instance.getPositionOfNamedNode("node_03"); break;
			case 4: _proxyTargetPosition = GE_GameMap.instance.getPositionOfNamedNode("node_04"); break;
			case 5: _proxyTargetPosition = GE_GameMap.instance.getPositionOfNamedNode("node_05"); break;
			case 6: _proxyTargetPosition = GE_GameMap.instance.getPositionOfNamedNode("node_06"); break;
			case 7: _proxyTargetPosition = GE_GameMap.instance.getPositionOfNamedNode("node_07"); break;
			case 8: _proxyTargetPosition = GE_GameMap.instance.getPositionOfNamedNode("node_08"); break;
			case 9: _proxyTargetPosition = GE_GameMap.instance.getPositionOfNamedNode("node_09"); break;
			case 10: _proxyTargetPosition = GE_GameMap.instance.getPositionOfNamedNode("node_10"); break;
			case 11: _proxyTargetPosition = GE_GameMap.instance.getPositionOfNamedNode("node_11"); break;
			case 12: _proxyTargetPosition = GE_GameMap.instance.getPositionOfNamedNode("node_12"); break;
			// An index past 12 wraps to 0 and recurses once, which loops the route.
			default: _positionIndex = 0; setTargetPositionByIndex(); break;
		}
	}
	
	
	
	public override void killUnit (GE_BaseUnit inKilledBy = null) {
		// The camera is aimed before the base kill, and the event is raised after it.
		GE_GameMap.instance.targetCameraOnUnit(this, 1.0f);
		base.killUnit(inKilledBy);
		GE_GameMap.instance.handleEngineEvent("sharkBossDown", 0);
	}
	
	protected override void setMovementDisplay () {
		base.setMovementDisplay ();
	}
	
	
	protected override void updateShadowPosition () {
		// The shadow stays on the ground at y 0.1, unaffected by bob and bank, and turns with the
		// body.
		_shadow.transform.position = new Vector3(transform.position.x, 0.1f, transform.position.z);
		_shadow.transform.rotation = _currentTurnRotation;
	}
	
	
	public override void Update () {
		
		base.Update ();
		_ozSin += MGTime.deltaTime*0.8f;
		_oxSin += MGTime.deltaTime*0.8f;
		// Eases the waypoint offset toward a sine of amplitude 50, so the path drifts within ±50
		// on x and z.
		_wpOffset.x += (Mathf.Sin(_oxSin)*50-_wpOffset.x)*MGTime.deltaTime*3;
		_wpOffset.z += (Mathf.Sin(_ozSin)*50-_wpOffset.z)*MGTime.deltaTime*3;
		
		_bobSin += 0.009f*MGTime.deltaP;
		// The body bobs between 55 and 85 above the root.
		sharkBody.transform.localPosition = new Vector3(0, 70 + Mathf.Sin(_bobSin)*15, 0);
		
		// A small per-frame slerp step makes the target drift slowly toward the node rather than
		// jump.
		_targetPosition = Vector3.Slerp(_targetPosition, _proxyTargetPosition, 0.005f*MGTime.deltaP);
		_targetRadians = MathLib.getXZVec3DiffRadians(transform.position, _targetPosition);
		// The rotation's y angle is converted through -y+90 degrees so it can be compared with the
		// target angle.
		_currentRadians = MathLib.degreesToRadians(-_currentTurnRotation.eulerAngles.y+90);
		
		float diffR = MathLib.getShortestAngleDiff(_currentRadians, _targetRadians);
		float diffD = MathLib.radiansToDegrees(diffR);
		// Bank targets half the turn angle, clamped to ±35. It moves 0.5 per frame toward that
		// value, so a 90° turn gives 45, clamped to 35, reached after 70 frames.
		diffD *= 0.5f;
		
		if (diffD > 35) {
			diffD = 35;
		}
		
		if (diffD < -35) {
			diffD = -35;
		}
		
		if (diffD > _bank) {
			_bank += 0.5f;
		}
		
		if (diffD < _bank) {
			_bank -= 0.5f;
		}
		// The roll is applied as -_bank and eased 10% per frame from the current z angle.
		sharkBody.transform.localRotation = Quaternion.Slerp(Quaternion.Euler(new Vector3(0, 0, sharkBody.transform.localRotation.eulerAngles.z)), Quaternion.Euler(new Vector3(0, 0, -_bank)), 0.1f);
	}
}
