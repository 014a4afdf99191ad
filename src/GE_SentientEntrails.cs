/*
 * While alive, this exploder drains every nearby hero within sapRange. Each drain draws a red
 * lightning ray, deals 1 energy damage to the hero per frame and heals this unit a little. The
 * body also spins at a rate fixed in init.
 */
using UnityEngine;
using System.Collections.Generic;

public class GE_SentientEntrails : GE_Exploder {

	public float sapRange = 370f;
	
	public GameObject body;
	Vector3 _spinRate;
	public override void init ()
	{
		base.init ();
		_spinRate = new Vector3(0,MathLib.rsplit,0);
		_shrapList = new List<Transform>();
		_shrapList.AddRange(OTTTDAssets.instance.shrap_horror_meaty);
		
	}
	
	public override void Update ()
	{
		
		base.Update ();
		if(!isDead){
			for(int i=0;i<_nearbyTargetUnitsArray.Count;i++){
				if(_nearbyTargetUnitsArray[i] == null){
					continue;
				}
				// Compares squared distances, so the 370 range is tested against 136900.
				if((_nearbyTargetUnitsArray[i].transform.position - transform.position).sqrMagnitude < sapRange*sapRange ){
					//attack
					GE_BaseHero hero = _nearbyTargetUnitsArray[i] as GE_BaseHero;
					
					if(hero != null){
						GE_SubSys_FXManager.instance.createXZLightningRay(hitLoc.transform.position,hero.hitLoc.transform.position,Color.red,2,10,12f,MathLib.R22);
						hero.dealDamage(1f,GE_GameConst.dmgType.energy,this);
						heal(0.0005f);
					}
					
					
				}
			}
			body.transform.Rotate(_spinRate*5f);
		}
	}
}
