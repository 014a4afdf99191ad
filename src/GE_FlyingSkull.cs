/*
 * A flying enemy that, once six seconds have passed and it has a target, stops, draws both eyes in
 * to its centre and turns toward the target. After 1.5 seconds of aiming it fires one grenade from
 * each eye and sets the eyes back. Aiming zeroes move and turn speed, and 0.66 seconds after
 * aiming ends they creep back up frame by frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class GE_FlyingSkull : GE_BaseEnemy {


	public UnityEngine.Transform projectilePrefab;
	public GameObject eye_l;
	public GameObject eye_r;
	public GameObject offset;
	
	float _eyeLaunchTimer;
	float _eyeLaunchInterval = 6f;
	bool _launching;
	float _eyeLaunchSubTimer;
	float _eyeLaunchSubInterval = 1.5f;
	float _returnToPathTimer;
	
	public override void init ()
	{
		base.init ();
		_shrapList = new List<Transform>();
		_shrapList.AddRange(OTTTDAssets.instance.shrap_horror_meaty);
		
	}
	
	public override void Update ()
	{
		base.Update ();
		_eyeLaunchTimer += MGTime.deltaTime;
		if(_eyeLaunchTimer > _eyeLaunchInterval && _aggressionTarget != null){
			_launching = true;
		}
		
		_returnToPathTimer += MGTime.deltaTime;
		// Speed regains 0.001 per frame up to the base speed times the multiplier; turn speed
		// regains 0.005 per frame up to 0.06.
		if(_returnToPathTimer > 0.66f){
			if(moveSpeed < moveSpeedBase*moveSpeedMultiplyer ){
				moveSpeed += 0.001f;
			}
			if( turnSpeed < 0.06f ){
				turnSpeed += 0.005f;
			}
		}
		
		if(_launching){
			
			// Each frame closes 10% of the gap to the skull's centre.
			eye_l.transform.localPosition += (new Vector3(0,0,0) - eye_l.transform.localPosition)*0.1f;
			eye_r.transform.localPosition += (new Vector3(0,0,0) - eye_r.transform.localPosition)*0.1f;
			if(_aggressionTarget != null){
				
				
				// Movement freezes while aiming; the speed ramp above brings it back 0.66 s after
				// launch ends.
				moveSpeed = 0f;
				turnSpeed = 0f;
				_returnToPathTimer = 0f;
				
				
				Quaternion newAngle = Quaternion.LookRotation(_aggressionTarget.transform.position - transform.position);
				_currentTurnRotation = Quaternion.Slerp(_currentTurnRotation,newAngle,0.1f*MGTime.deltaP);
				offset.transform.rotation = Quaternion.Slerp(_currentTurnRotation,newAngle,0.1f*MGTime.deltaP);
				// The body turn keeps only yaw, while the offset object keeps the full pitch
				// toward the target.
				_currentTurnRotation = Quaternion.Euler(new Vector3(0,_currentTurnRotation.eulerAngles.y,0));
				
				_eyeLaunchSubTimer+= MGTime.deltaTime;
				if(_eyeLaunchSubTimer > _eyeLaunchSubInterval){
					//Launch eyes
					for(int i = 0;i<2;i++){
						GE_Grenade g; 
						// A prefab that is not a grenade yields null and is skipped.
						g = _parentSystem.createObjectFromPrefab(projectilePrefab) as GE_Grenade;
						if(g != null){
							if(i == 0)
								g.launchDirect(eye_l.transform.position,25f, _aggressionTarget, 1f, 1f,this);
							else
								g.launchDirect(eye_r.transform.position,25f, _aggressionTarget, 1f, 1f,this);
						}
						
					}
					eye_l.transform.localPosition = new Vector3(0,0,-12);
					eye_r.transform.localPosition = new Vector3(0,0,-12);
					
					_launching = false;
					_eyeLaunchTimer = 0f;
					
					
					
				}
				
			}
			else{
				// Losing the target cancels the launch, but the interval timer is not reset, so
				// the skull re-arms as soon as a target returns.
				_launching = false;
			}
			
		}
		else{
			// The sub-timer resets while idle, so each aim lasts the full interval.
			_eyeLaunchSubTimer = 0f;
		}
		
		
		
		
		
	}
}
