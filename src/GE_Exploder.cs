/*
 * An enemy that goes feral on entering HQ mode, then walks straight at the HQ and detonates on
 * reaching it: it damages the HQ, plays a horror explosion and kills itself. On death it spawns
 * its transformation units at its own position, carrying over its path, waypoint and HQ mode. The
 * movement display slows it during animation states other than movement, and the animation speed
 * follows the speed multiplier.
 */
using UnityEngine;
using System.Collections.Generic;

public class GE_Exploder : GE_BaseEnemy {
	
	
	public Animator anim;
	private int idleHash = -1;
	private int moveHash = -1;
	private int moveAltHash = -1;
	public bool useAltMove;
	public float moveAnimSpeed = 1f;
	public float postThrowAnimationRecoverDuration = 3f; //Amount of time it takes to recover from throwing and begin moving again
	
	
	//Secondary attack overlapping charge up.
	private bool _launchedArmed;
	public float launchDelay = 0.5f; //This is how long it takes for the magic to charge up
	private float _launchTimer;
	
	public string moveAltName = string.Empty;
	public float explosionDMG = 100f;
	

	
	public override void init ()
	{
		base.init ();
		_shrapList = new System.Collections.Generic.List<Transform>();
		_shrapList.AddRange(OTTTDAssets.instance.shrap_horror_meaty);
		
		if(anim!=null){
			idleHash = Animator.StringToHash("base.idle");
			moveHash = Animator.StringToHash("base.move");
			moveAltHash = Animator.StringToHash("base."+moveAltName);
			if(useAltMove){
				anim.SetBool("altmove",true);
			}
		}
		
	}
	
	protected override void conformAimToTurn(){
		// While a target is held, the aim is left alone instead of following the turn.
		if(_aggressionTarget == null)
			base.conformAimToTurn();
	}
	
	
	//Units spawned when killed
	public List<Transform> transformationUnits;
	public override void killUnit (GE_BaseUnit inKilledBy = null )
	{
		// Stops a second kill from spawning the transformation units again.
		if(isDead){
			return;
		}
		
		if(transformationUnits.Count > 0){
			for(int i=0;i<transformationUnits.Count;i++){
				if(transformationUnits[i] != null){
					GE_BaseEnemy newUnit = GE_SubSys_UnitManager.instance.spawnEnemyFromPrefab(transformationUnits[i],pathID);
					if(newUnit != null){
						// Children resume from this unit's waypoint instead of from the path
						// start.
						newUnit.waypointIndex = waypointIndex;
						newUnit.setPosition(transform.position);
						if(isThreateningHQ){
							newUnit.setHQMode();
						}
					}
					
				}
			}
		}
		
		base.killUnit (inKilledBy);
	}
	
	protected override void setMovementDisplay ()
	{
		base.setMovementDisplay ();	
	
		if(anim == null){
			return;
		}
		
		int nHash = anim.GetCurrentAnimatorStateInfo(0).nameHash;
		// Outside both move states, speed ramps from 0.33 to full with the transition's normalized
		// time: 0 gives a third and 1 gives full speed.
		if(nHash != moveHash && nHash != moveAltHash  ){
			
			//Attack animation going on blend between speeds
			AnimatorTransitionInfo ati = anim.GetAnimatorTransitionInfo(0);
			
			
			moveSpeed = 	(0.33f + ati.normalizedTime*0.67f) * moveSpeedBase * moveSpeedMultiplyer;
		}
		else{
			moveSpeed = 	moveSpeedBase * moveSpeedMultiplyer;
		}
		
		
		
		anim.SetBool("moving",true);
		// Animation speed gets half of the extra multiplier, so a multiplier of 2 plays at 1.5
		// times moveAnimSpeed.
		float extraMove  = 1f+(moveSpeedMultiplyer-1)*0.5f;
		anim.speed = (moveAnimSpeed*extraMove);
	}
	
	protected override void doFeralBehaviour ()
	{
		//explode against hq
		if(GE_SubSys_UnitManager.instance.getHQ() != null){
			_targetPosition = GE_SubSys_UnitManager.instance.getHQ().transform.position;
			float distToTarget = (GE_SubSys_UnitManager.instance.getHQ().transform.position - transform.position).sqrMagnitude;
			// Detonates within 120 units of the HQ, then deals itself float.MaxValue damage with
			// no source, so its gibs get no killer bias.
			if(distToTarget < 120f*120f){
				//detonate
				GE_SubSys_UnitManager.instance.getHQ().dealDamage(explosionDMG,GE_GameConst.dmgType.fire,this);
				GE_SubSys_FXManager.instance.createExplosionAtLocation(transform.position,2f, OTTTDAssets.instance.mat_horrorExplosion , OTTTDAssets.instance.fx_particleExplosionHorror);
				dealDamage(float.MaxValue,GE_GameConst.dmgType.fire,null);
			}
			
			
		}
	}
	
	
	public override void Update ()
	{
		base.Update ();	
		
		// When the base update has just entered HQ mode, this same frame switches the unit to
		// feral.
		if(_objectiveMode == GE_BaseEnemy.objectiveMode.destroyHQ){
			goFeral();
		}
		
		if(_launchedArmed  && _aggressionTarget != null){
			_launchTimer += MGTime.deltaTime;
			if(_launchTimer > launchDelay){
				_wpn.manualDischarge(_aggressionTarget);
				
				_launchedArmed = false;
			}
		}
	}
}
