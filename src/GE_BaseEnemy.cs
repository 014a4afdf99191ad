/*
 * Drives a path-following enemy through three objective modes. In runPath it walks its waypoint
 * list, giving each node a fresh random offset, and on reaching the last node it switches to
 * destroyHQ through setHQMode. In destroyHQ it circles the HQ at a capped radius, unless a hero
 * that hurt it pulls it away for five seconds. In goFeral it picks an occasional random
 * destination. Update does this mode work each frame before the base unit's Update. dealDamage
 * records the last damaging unit, which killUnit uses for the hero kill sound while paying rewards
 * and spawning gibs behind a once-only flag.
 */
using UnityEngine;
using System.Collections.Generic;

public class GE_BaseEnemy : GE_BaseUnit {
	protected enum objectiveMode{
		runPath =0,
		destroyHQ = 1,
		goFeral = 2
	}
	
	protected objectiveMode _objectiveMode;
	
	//POL Tuning values
	protected float _interruptVal = 1f; 
	/// <summary>
	/// Upper bound on the radius used to circle the HQ; Update clamps attackRadius minus 10 to
	/// this.
	/// </summary>
	protected float _maxHQCircleDist = 230; 
	/// <summary>
	/// A waypoint counts as reached when both the X and Z gaps to its offset position are below
	/// this, which makes a square test rather than a circular one.
	/// </summary>
	protected float _wpDistThresh = 50f; 
	
	
	//Tweaking vars
	public string unitInfo = string.Empty;
	public float baseXPModifier = 1f;
	
	//Gib settings
	protected List<Transform> _shrapList;
	public List<Transform> customGibList;
	/// <summary>
	/// Total gib budget. killUnit subtracts each entrail and puff count from it and spends whatever
	/// remains on plain shrapnel.
	/// </summary>
	public int shrapNum = 10;
	public float splatterScale = 1f;
	public int numSmokeEntrails = 1;
	public int numLineEntrails = 3;
	public int numSmokeyPuffEmitters;
	
	private bool _markedForSnipe;
	private float _pathProgress;
	
	#region PATH FUNCTIONS
	[HideInInspector]
	public MGBaseObject hqWarning;
	
	
	[HideInInspector]
	public int pathID;
	[HideInInspector]
	public List<GE_PathWayPoint> waypoints;
	[HideInInspector]
	public int waypointIndex;
	
	public int killMoney;
	
	//Aggression of unit when encountering these targets
	[HideInInspector]
	public float towerAggression; //Aggression against towers 
	[HideInInspector]
	public float heroAggression; //Aggression against heroes
	//Chance to regain focus on HQ after taking damage - e.g -50 temper, 50% chance to focus on HQ
	[HideInInspector]
	public float temper;  //the higher the number the more willing to fight, -fe
	/// <summary>
	/// Seconds left of a hero distraction in destroyHQ mode. dealDamage sets it to 5 and every
	/// Update decrements it; once it is below zero the HQ becomes the target again.
	/// </summary>
	private float _distractionTimer;
	/// <summary>
	/// Countdown that ticks only while the unit sits at its target position; when it expires, the
	/// circling angle around the HQ is nudged again.
	/// </summary>
	private float _hqMoveTimer;
	
	[HideInInspector]
	public int killingBlowPayload; //0s nothing, -1 - damageonly, -2 - full overkill
	[HideInInspector]
	public int killingBlowType; //reflect GE_DynamicForce.ENUM_Delivery => { 0- normal, 1 - AE, 2 - Disc, 3- boomerang, 4 - Circular(player custom), 5 - user defined
	
	private bool _hasGivenKillMoney;
	
	private int _attackSwitchTimer;
	public float baseExplosiveMultiplier = 0.25f; // for gibs. Super Armoured and similar should be +0.75
	
	public override void init (){
		base.init ();
	}
	
	public float pathProgress{
		get{
			return _pathProgress;
		}
	}
	
	public bool isThreateningHQ{
		get{
			return _objectiveMode == objectiveMode.destroyHQ;
		}
	}
	
	public bool isThreateningHero{
		get{
			return (_aggressionTarget as GE_BaseHero) != null;
		}
	}
	
	/// <summary>
	/// Looks inNumNodesAdvance entries ahead of the current waypoint. Returns null when that runs
	/// past the end, e.g. index 8 plus 3 on a 10-entry list.
	/// </summary>
	public GE_PathWayPoint getFutureWaypoint(int inNumNodesAdvance){
		if(waypointIndex+inNumNodesAdvance <= waypoints.Count-1){
			return waypoints[waypointIndex+inNumNodesAdvance];
		}
		
		return null;
	}
	
	/// <summary>
	/// Teleports to the given waypoint with a new offset, whose X is scaled from 60 and Z from 75
	/// by MathLib.rsplit. The ground position is the same point flattened to y = 0. Indices past
	/// the end are ignored.
	/// </summary>
	public void jumptoWP(int wpIndex){
		if(wpIndex <= waypoints.Count-1){
			waypointIndex = wpIndex;
			_wpOffset = new Vector3(MathLib.rsplit*60f,0,MathLib.rsplit*75f);
			var wp = waypoints[waypointIndex];
			targetPosition = wp.nodePosition;
			transform.position = wp.nodePosition + _wpOffset;
			groundPosition = new Vector3(transform.position.x,0f,transform.position.z);
		}
	}
	
	/// <summary>
	/// Bearing of this unit around the HQ in radians, used to pick the circling point.
	/// _hqLeftRight, either +1 or -1, fixes the direction the bearing drifts.
	/// </summary>
	private float _currentRadianFromHQ;
	private float  _hqLeftRight;
	
	/// <summary>
	/// Replaces the gib list only when the prefab supplies a non-empty custom list; otherwise the
	/// subclass default stays.
	/// </summary>
	public void updateGibListFromPrefab(){
		if(customGibList.Count > 0)
			_shrapList = customGibList;
	}
	
	/// <summary>
	/// The HQ warning sprite belongs to this unit, so it is torn down before the base teardown.
	/// </summary>
	public override void destruct (){
		if(hqWarning != null){
			hqWarning.destruct();
			hqWarning = null;
		}
		base.destruct ();
	}
	
	public void goFeral(){
		_objectiveMode = objectiveMode.goFeral;
	}
	
	public override void killUnit(GE_BaseUnit inKilledBy = null ){
		if(hqWarning != null){
			hqWarning.destruct();
			hqWarning = null;
		}
		
		// Rewards and gibs sit behind _hasGivenKillMoney, so repeated kill calls pay out once; the
		// achievement and the base kill below still run on every call.
		if(!_hasGivenKillMoney){
		
			if(_lastSourceUnit != null){
				GE_BaseHero hero = _lastSourceUnit as GE_BaseHero;
				if(hero != null){
					hero.triggerAfterKillingSound();
				}
			}
			
			if(MathLib.maybe)
				MGSoundManager.instance.playSoundByName("splat", false, 1f,false);
			else
			MGSoundManager.instance.playSoundByName("splat2", false, 1f,false);
			
			GE_GameMap.instance.giveKillMoney(killMoney);
			// XP is half of killMoney scaled by baseXPModifier, then rounded; killMoney 30 with
			// modifier 1 gives 15.
			float xp = killMoney * baseXPModifier * 0.5f;
			GE_GameMap.instance.giveXP((int)Mathf.Round(xp));
			
			// Without a killer, gibs get no directional bias and no extra explosive power.
			Vector3 forceBias = Vector3.zero;
			float expAddPower = 0f;
			if(inKilledBy != null){
				forceBias = inKilledBy.getGibForceBias(this);
				expAddPower = inKilledBy.getGibExplosiveBonus();
			}
			
			
			
			if(_shrapList != null){
				// Each entrail kind spends part of shrapNum. For example, a total of 10 with 3
				// line entrails, 1 smoke entrail and 0 puffs leaves 6 plain pieces. Power is a
				// per-kind base times the sum of baseExplosiveMultiplier and the killer's bonus.
				if(numLineEntrails > 0){
					GE_SubSys_FXManager.instance.createShrapExplosionAt(hitLoc.transform.position,numLineEntrails,4f * (baseExplosiveMultiplier + expAddPower),_shrapList,forceBias,false,true);
					shrapNum -=numLineEntrails;
				}
				if(numSmokeEntrails > 0){
					GE_SubSys_FXManager.instance.createShrapExplosionAt(hitLoc.transform.position,numSmokeEntrails,5f * (baseExplosiveMultiplier + expAddPower),_shrapList,forceBias,true);
					shrapNum -=numSmokeEntrails;
					GE_GameMap.instance.shakeCamera(10f);
				}
				if(numSmokeyPuffEmitters > 0){
					GE_SubSys_FXManager.instance.createShrapExplosionAt(hitLoc.transform.position,numSmokeyPuffEmitters,3f * (baseExplosiveMultiplier + expAddPower),_shrapList,forceBias,false,false,true);
					shrapNum -=numSmokeyPuffEmitters;
				}
				if(shrapNum > 0){
					GE_SubSys_FXManager.instance.createShrapExplosionAt(hitLoc.transform.position,shrapNum,3f * (baseExplosiveMultiplier + expAddPower),_shrapList,forceBias);
				}
			}
			
			// Weapons with explosiveGibs above zero add that many explosive gibs, whose strength
			// follows the killer's DPS.
			if(inKilledBy != null && inKilledBy.getWPN() != null  && inKilledBy.getWPN().explosiveGibs > 0f){
				GE_GameMap.instance.genExplosiveGibs(hitLoc.transform.position, (int)inKilledBy.getWPN().explosiveGibs, inKilledBy.unitDPS * 1f);
			}
			
			
			GE_SubSys_FXManager.instance.createSplatterAtLocation(hitLoc.transform.position,splatterScale);
			if(explodeOnDeath)
				GE_SubSys_FXManager.instance.createExplosionAtLocation(hitLoc.transform.position,1f);
			_hasGivenKillMoney = true;
		}
		AchievementManager.AchievementKillEnemy();
		base.killUnit();
	}
	
	
	
	private GE_BaseUnit _lastSourceUnit;
	
	public override void dealDamage (float dmg, GE_GameConst.dmgType dType, GE_BaseUnit inSourceUnit)
	{
		// Stored before the base damage runs, so that if this hit kills the unit, killUnit can see
		// who landed it.
		_lastSourceUnit = inSourceUnit;
		base.dealDamage (dmg, dType, inSourceUnit);
		//First condition this unit will attack
		if( this.getHealthP() * 100f < (100f - this.temper) && _objectiveMode == objectiveMode.destroyHQ && inSourceUnit != null && inSourceUnit is GE_BaseHero && _wpn != null && validateAggressionTarget(inSourceUnit) && !canFireAtAnyAngle){
			if((inSourceUnit.groundPosition - groundPosition).sqrMagnitude < attackRadius * attackRadius){
				_aggressionTarget = inSourceUnit;
				_distractionTimer = 5f;
			}
		}
		
		
		// Second rule, for negative temper: the hero becomes the target once health percent is at
		// or below the size of temper, e.g. temper -50 at 50% health or less.
		if(temper < 0f && Mathf.Abs(temper) >= this.getHealthP()*100f && _objectiveMode == objectiveMode.destroyHQ && inSourceUnit is GE_BaseHero && validateAggressionTarget(inSourceUnit) && !canFireAtAnyAngle){
			if((inSourceUnit.groundPosition - groundPosition).sqrMagnitude < attackRadius * attackRadius){
				_aggressionTarget = inSourceUnit;
				_distractionTimer = 5f;
			}
		}
	}
	
	protected float _advancementInterrupt;
	
	//Creatures that might pause advancement
	public virtual void movementProgressionInterrupt(){
		// Only units that cannot move and shoot together and can only move forwards stop. They
		// hold position for _interruptVal seconds.
		if(!canMoveAndShoot && canOnlyMoveForwards){
			_advancementInterrupt = _interruptVal;
			// Pinning the target to the current position halts movement. Update counts
			// _advancementInterrupt down and resumes steering toward the waypoint once it goes
			// negative.
			_targetPosition = this.transform.position;
			_isAtTargetPosition = true;
		}
	}
	
	
	
	#endregion
	
	
	
	#region MOVEMENT FUNCTIONS
	
	
	protected override void updateNearTargets(){
		_aggressionTarget = null;
		base.updateNearTargets();
	}
	
	/// <summary>
	/// Switches to attacking the HQ. It creates the warning sprite once, targets the HQ and picks a
	/// random circling direction. The circling angle starts at this unit's bearing from the HQ,
	/// shifted by MathLib.R11 in that direction. With no HQ the unit goes feral instead.
	/// </summary>
	public virtual void setHQMode(){
		_objectiveMode = objectiveMode.destroyHQ;
		
		if(hqWarning == null){
			hqWarning = UI_Screen_Gameplay.instance.createSpriteNamed("gHQWarning");
			UI_Screen_Gameplay.instance.updateHUDItemLocationOnMapItem(hitLoc.transform.position,hqWarning,new Vector3(0,30f,0),true,true);
			hqWarning.transform.localScale = Vector3.one*0.33f;
		}
		GE_HeroCorpHQ hq = GE_SubSys_UnitManager.instance.getHQ();
		if(hq){
			_aggressionTarget = hq;
			
			if(MathLib.maybe)
				_hqLeftRight = 1f;
			else
				_hqLeftRight = -1f;
			
			_currentRadianFromHQ = MathLib.getXZVec3DiffRadians(hq.transform.position, transform.position);
			_currentRadianFromHQ +=MathLib.R11 * _hqLeftRight;
		}
		else{
			goFeral();
		}
		
		
	}
	
	
	
	
	
	
	/// <summary>
	/// Candidate targets are every hero followed by every tower, rebuilt from scratch on each call.
	/// </summary>
	protected override void updateTotalTargets (){
		_totalTargetUnitsArray.Clear();
		_totalTargetUnitsArray.AddRange(GE_SubSys_UnitManager.instance.getHeroes());
		_totalTargetUnitsArray.AddRange(GE_SubSys_UnitManager.instance.getTowers());
	}
	
	
	
	
	/// <summary>
	/// While attacking the HQ, target choice is left to dealDamage and Update rather than the base
	/// search.
	/// </summary>
	protected override void findAggressionTarget (){
		if(_objectiveMode==objectiveMode.destroyHQ){
			return;
		}
		
		base.findAggressionTarget ();
	}
	

	
	protected Vector3 _wpOffset;
	protected float _wpDistX;
	protected float _wpDistZ;
	
	
	protected virtual void doFeralBehaviour(){
		// About one frame in two hundred picks a new destination, with X and Z scaled from 2000
		// and 1500 by MathLib.rsplit.
		if(Random.value > 0.995f){
			_targetPosition = new Vector3(MathLib.rsplit*2000f,0,MathLib.rsplit*1500f);
		}
	}
	
	public override void Update (){
		
		// Pause time runs down faster when moveSpeedMultiplyer is higher.
		_advancementInterrupt -= MGTime.deltaTime*moveSpeedMultiplyer;
		
		
		if( _objectiveMode == objectiveMode.runPath){
		
			//Path Calc
			if(waypointIndex <= 0)
				_pathProgress = 0f;
			else
				_pathProgress = (float)waypointIndex/(float)waypoints.Count;
			
			// Path progress is the current index over the waypoint count, so index 5 of 20 gives
			// 0.25. It also serves as this unit's sorting metric.
			this.genericSortingMetric = _pathProgress;
			
			
			// While fighting a hero or tower, the matching aggression value drains by elapsed time
			// and re-pauses advancement on each frame. Once that value reaches zero, the unit
			// keeps walking past that kind of target.
			if(_aggressionTarget != null){
				//check aggression
				//Break off fight for aggression
				if(_aggressionTarget is GE_BaseHero && heroAggression > 0f){
					heroAggression -= MGTime.deltaTime;
					movementProgressionInterrupt();
				}
				if(_aggressionTarget is GE_BaseTower && towerAggression > 0f){
					towerAggression -= MGTime.deltaTime;
					movementProgressionInterrupt();
				}
			}
			
			if(waypoints != null){
			
				
				
				GE_PathWayPoint cWP =waypoints[waypointIndex];
				
				
				
				Vector3 distFromNode = cWP.nodePosition+_wpOffset - transform.position;
				
				
				_wpDistX = Mathf.Abs(distFromNode.x);
				_wpDistZ = Mathf.Abs(distFromNode.z);
				
				// Reaching the node advances to the next one with a new offset; at the last node
				// the path is done and the unit turns on the HQ.
				if(_wpDistX < _wpDistThresh && _wpDistZ < _wpDistThresh){
					if(waypointIndex < waypoints.Count-1){
						++waypointIndex;
						_wpOffset.x = MathLib.rsplit * 60;
						_wpOffset.z = MathLib.rsplit * 75;
					}
					else{
						
						setHQMode();
					}
				}
				else if(_advancementInterrupt < 0.0f){
					
					GE_PathWayPoint n =waypoints[waypointIndex];
					// Otherwise, unless paused, the target eases 10% of the way toward the offset
					// node each frame, which smooths the turns.
					_targetPosition = Vector3.Lerp(_targetPosition , n.nodePosition+_wpOffset  , 0.1f);
				}
				
			}
			else{
				goFeral();
			}
		}
		
		if(_objectiveMode == objectiveMode.goFeral){
			doFeralBehaviour();
		}
		
		if(hqWarning != null ){
			UI_Screen_Gameplay.instance.updateHUDItemLocationOnMapItem(hitLoc.transform.position,hqWarning,new Vector3(0,25f,0),true,true);
			
			// The warning sprite follows the unit on the HUD and is removed once no HQ exists.
			if(GE_SubSys_UnitManager.instance.getHQ() == null){
				hqWarning.destruct();
				hqWarning = null;
			}
		}
		
		
		if(_objectiveMode == objectiveMode.destroyHQ ){
			
			// Falls back to the HQ when no target is held or the distraction has run out.
			if(_aggressionTarget == null || _distractionTimer < 0f){
				_aggressionTarget = GE_SubSys_UnitManager.instance.getHQ();
			}
			
			if(_aggressionTarget != null){
				if(_distractionTimer < 0f){
					//Circle around it
					float radialDist = attackRadius - 10;
					// The circling radius is attackRadius minus 10, capped; attackRadius 300 gives
					// 290, which clamps to 230.
					if(radialDist > _maxHQCircleDist){
						radialDist = _maxHQCircleDist;
					}
					// The orbit point lies that radius from the HQ along _currentRadianFromHQ on
					// the XZ plane, and the target eases 10% toward it each frame.
					Vector2 r = MathLib.radiansToVector(_currentRadianFromHQ, radialDist);
					_targetPosition = Vector3.Lerp(_targetPosition, _aggressionTarget.transform.position+new Vector3(r.x,0,r.y),0.1f);
					
					
					//Change target direction
					
					if(_isAtTargetPosition)
						_hqMoveTimer -= MGTime.deltaTime;
					
					// After every 3 to 6 seconds spent at the target, the angle steps further
					// round in the chosen direction by up to MathLib.R11.
					if(_hqMoveTimer < 0){
						_hqMoveTimer = 3f +Random.value*3f;
						_currentRadianFromHQ += Random.value*MathLib.R11 * _hqLeftRight;
					}
				}
				else if(validateAggressionTarget(_aggressionTarget)){
					//wait
					_targetPosition = this.transform.position;
				}
				else{
					// An invalid distraction target ends the distraction at once: zero becomes
					// negative after the decrement below, so the next frame retargets the HQ.
					_distractionTimer = 0f;
				}
			}
			else{
				goFeral();
			}
			
			
			
		}
		
		
		// Runs in every mode, so outside a distraction the timer is normally negative.
		_distractionTimer -= MGTime.deltaTime;
		
		
		base.Update ();
	}
	
	#endregion
	
}
