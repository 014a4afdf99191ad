/*
 * Draws the HQ's health as a ring of shards, each standing for one sixteenth of health and set
 * 22.5 degrees apart. init colors the shards green and the background ring red. Update looks the
 * HQ up through the unit manager when none is assigned. It hides every shard while the HQ object
 * is inactive, and otherwise redraws only when health differs from the last drawn value.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIO_HQHealthBar : UIO_BaseSelectableHUDElement
{
	public GE_HeroCorpHQ hq;
	public GameObject healthBGRing;
	public GameObject dmgWarning;
	float _healthDisplay;
	public List<GameObject> healthShards;
	float _healthWarningTimer;
	public override void init (){
		base.init ();
		
		foreach(GameObject go in healthShards){
			MGMeshUtil.setMeshColorOnGameObject( go, new Color( 0.1f, 0.82f, 0.15f, 1), true );
		}
		MGMeshUtil.setMeshColorOnGameObject( healthBGRing, new Color( 0.85f, 0.1f, 0.1f, 0.8f ), false );
		
	}
	
	public override void Update (){
		base.Update ();
		
		
		if ( hq == null ){
			hq = GE_SubSys_UnitManager.instance.getHQ();
			
			//	We don't have a hero HQ in this level.
			if ( hq == null ){
				return;
			}
		}
		
		
		float healthP = 0;
		if ( hq != null ){
			healthP = hq.getHealthP();
		} else {
			//	FLASH RED.
			_healthWarningTimer = 0.5f;
		}
		
		_healthWarningTimer -= MGTime.deltaP*0.1f;
		if ( _healthWarningTimer < 0 ){
			_healthWarningTimer = 0;
		}
		
		
		// A disabled HQ hides every shard and skips the redraw; _healthDisplay is cleared so the
		// shards are redrawn when it returns.
		if ( hq.gameObject.activeSelf == false ){
			for(int i = 0; i < healthShards.Count; i++){
				GameObject go = healthShards[i];
				go.gameObject.SetActive( false );
			}
			_healthDisplay = -1;
			return;
		}

		if ( _healthDisplay != healthP ){
			int i = 0;
			
			for(int j = 0; j < healthShards.Count; j++){
				GameObject go = healthShards[j];
				
				// Example: healthP 0.53 gives shardValue floor(8.48) = 8, and floor(84.8) % 10 =
				// 4, so remainderF becomes 0.4 and then 1 - 0.4 = 0.6. Shards 0 to 8 are active
				// because 8.48 > 8.
				int shardValue = (int)Mathf.Floor(healthP*16);
				int remainder = (int)Mathf.Floor(healthP*160)%10;
				float remainderF;
				if ( remainder > 0 ){
					remainderF = remainder/10f;// of a chunk
				} else {
					remainderF = 0;
				}
				remainderF = 1-remainderF;
				// The partial shard is turned back by 22.5 times the unfilled fraction. In the
				// 0.53 example it goes to -180 + 13.5 = -166.5 degrees.
				if ( i == shardValue){
					//	This is the last shard.
					go.transform.rotation = Quaternion.Euler( new Vector3(0, 0, -22.5f*i)+new Vector3(0, 0, 22.5f*remainderF ) );
				} else {
					go.transform.rotation = Quaternion.Euler( new Vector3(0, 0, -22.5f*i));
				}
				
				if ( healthP*16 > i ){
					go.SetActive( true );
				} else {
					go.SetActive( false );
				}
				i ++;
			}
			_healthDisplay = healthP;
		}
	}
}
