/*
 * Shows one hero as a frame, a ring of health shards in sixteenths, and two ability cards. The
 * frame's color eases from warning red back to a selected or idle blue. Update reads the hero's
 * health fraction and picks the frame target from the selection state. It then blends toward red
 * by the warning timer and redraws the shards only when health changed. warningFlash and
 * shieldFlash tint the frame at once and restart the timer at 1. setFrame must run before Update
 * or either flash, since they all color _sideFrame directly.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIO_HeroCard : UIO_BaseSelectableHUDElement {
	public stackPosition cardPosition;
	public GE_BaseHero heroUnit;
	public GameObject healthBGRing;
	public GameObject dmgWarning;
	float _healthDisplay;
	public List<GameObject> healthShards;

	public MGBaseObject heroPortraitsprite;
	public UIO_ActiveAbilityCard abilityCardA;
	public UIO_ActiveAbilityCard abilityCardB;
	public float abilityPlacementShift;
	public GameObject portraitGraphicContainer;
	public MGBaseObject _sideFrame;
	
	Color _frameColorTarget;
	Color _frameColorCurrent;
	
	float _healthWarningTimer;
	
	public enum stackPosition{
		top,
		middle,
		bottom
	}
	
	public override void init(){
		base.init();
		dmgWarning.SetActive( false);
		
		foreach(GameObject go in healthShards){
			MGMeshUtil.setMeshColorOnGameObject( go, new Color( 0.1f, 0.82f, 0.15f, 1), true );
		}
		MGMeshUtil.setMeshColorOnGameObject( healthBGRing, new Color( 0.85f, 0.1f, 0.1f, 0.8f ), false );
		MGMeshUtil.setMeshColorOnGameObject( dmgWarning, new Color( 0.85f, 0.1f, 0.1f, 0.8f ), false );
		
		_frameColorCurrent = OTTTDAssets.gcol_btnTextLabelDarkBlue;
		_frameColorTarget = _frameColorCurrent;
	}
	
	/// <summary>
	/// h and baseH both use the side frame's height. Without a frame they fall back to boundsObj,
	/// which must then be set, unlike in the base class.
	/// </summary>
	override public float h{
		get { 
			if ( _sideFrame != null ){
				return _sideFrame.h;
			}
			return boundsObj.renderer.bounds.size.y;  
		}
	}
	
	override public float baseH{
		get { 
			if ( _sideFrame != null ){
				return _sideFrame.h;
			}
			return boundsObj.renderer.bounds.size.y;  
		}
	}
	
	/// <summary>
	/// Left empty, so setSelected and setDeselected only change the selection flag here; the frame
	/// color is set in Update instead.
	/// </summary>
	protected override void setColor( Color inColor ){
		
	}
	
	/// <summary>
	/// Hides the effect icons of whichever ability cards exist and changes nothing else on the
	/// card.
	/// </summary>
	public void setDead(){
		if ( abilityCardA != null && abilityCardA.effectIcon != null){
			abilityCardA.effectIcon.gameObject.SetActive(false);
		}
		if ( abilityCardB != null && abilityCardB.effectIcon != null){
			abilityCardB.effectIcon.gameObject.SetActive(false);
		}
	}
	
	public void setFrame(){
		_sideFrame = _uiScreen.createSpriteNamed( "gHeroSideFrame" );
		_sideFrame.transform.parent = transform;
		_sideFrame.LPZ();
		_sideFrame.lz = 1;
		MGMeshUtil.setMeshColorOnGameObject( _sideFrame.gameObject, OTTTDAssets.gcol_btnTextLabelDarkBlue, false );
		if ( heroPortraitsprite != null ){
			// Lines the frame's bottom edge up with the portrait's bottom, offset by 5 units.
			_sideFrame.ly = _sideFrame.h2-heroPortraitsprite.h2-5;
		}
	}
	
	
	public void warningFlash(){
		MGMeshUtil.setMeshColorOnGameObject( _sideFrame.gameObject, Color.red, false );
		_healthWarningTimer = 1;
	}
	
	public void shieldFlash(){
		MGMeshUtil.setMeshColorOnGameObject( _sideFrame.gameObject, _frameColorCurrent + (Color.white*0.33f), false );
		_healthWarningTimer = 1;
	}
	
	public override void Update (){
		
		base.Update ();
		
		// With no hero, health reads 0 and the timer is reset to 0.5 every frame before it is
		// used, which holds the frame halfway to red.
		float healthP = 0;
		if ( heroUnit != null ){
			healthP = heroUnit.getHealthP();
		} else {
			//	FLASH RED.
			_healthWarningTimer = 0.5f;
		}
		
		if ( isSelected == true){
			if ( heroPortraitsprite != null ){
				//	Key in all selected cards to show who is where.
				_frameColorTarget = OTTTDAssets.gcol_btnTextLabelDarkBlue + (OTTTDAssets.gcol_btnBlue-OTTTDAssets.gcol_btnTextLabelDarkBlue)*0.1f;
			}
		} else {
			if ( heroPortraitsprite != null ){
				_frameColorTarget = OTTTDAssets.gcol_deepBlue;
			}
		}
		// Timer 1 gives pure red, 0.5 gives the midpoint between the target and red, and 0 gives
		// the target.
		_frameColorCurrent = _frameColorTarget + (Color.red - _frameColorTarget)* _healthWarningTimer;
		
		// The timer drops by a tenth of MGTime.deltaP each frame, so a flash from 1 fades out once
		// deltaP has added up to 10.
		_healthWarningTimer -= MGTime.deltaP*0.1f;
		if ( _healthWarningTimer < 0 ){
			_healthWarningTimer = 0;
		}

		MGMeshUtil.setMeshColorOnGameObject( _sideFrame.gameObject, _frameColorCurrent, false );
		
		// _healthDisplay starts at 0, so a hero at exactly 0 health at the start is never redrawn
		// until the value changes.
		if ( _healthDisplay != healthP ){
			int i;
			
			// Example: healthP 0.3 gives shardValue 4, and floor(48) % 10 = 8 gives remainderF 1 -
			// 0.8 = 0.2. Shards 0 to 4 show because 4.8 > 4, and shard 4 turns to -90 + 4.5 =
			// -85.5 degrees.
			int shardValue = (int)Mathf.Floor(healthP*16);
			int remainder = (int)Mathf.Floor(healthP*160)%10;
			
			i = 0;
			for(int j = 0; j < healthShards.Count; j++){
				GameObject go = healthShards[j];
				
				
				float remainderF;
				if ( remainder > 0 ){
					remainderF = remainder/10f;// of a chunk
				} else {
					remainderF = 0;
				}
				remainderF = 1-remainderF;
				
				if ( i == shardValue){
					
					//	This is the last shard.
					
					// The first shard is not turned back; it shows only while more than half of
					// its slice of health remains.
					if ( i == 0){
						go.SetActive ( remainderF < 0.5f );
						// i is advanced by hand because continue skips the increment at the end of
						// the loop body.
						i ++;
						continue;
					}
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
