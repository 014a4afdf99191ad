/*
 * A card for an active ability that shows a cancel icon while the ability's effect is prepped and
 * an effect icon otherwise, keeping both icons stacked on the card. setEnabled toggles the hit
 * box, so addCustomBoxCollider must have run first. destruct also tears down both icons.
 */
using UnityEngine;

public class UIO_HQInventoryCard : UIO_BaseSelectableHUDElement {
	public GE_BaseActiveAbility ability;
	float _enabledDelay;
	bool _enabled = true;
	
	public MGBaseObject effectIcon;
	public MGBaseObject cancelIcon;
	
	public override void init(){
		base.init();
	}
	public override void destruct(){
		base.destruct();
		if ( effectIcon != null ){
			effectIcon.destruct();
			effectIcon = null;
		}
		if ( cancelIcon != null ){
			cancelIcon.destruct();
			cancelIcon = null;
		}
	}

	public void setEnabled( bool val){
		if ( _enabled == val){
			return ;
		}
		_enabled = val;
		if ( _enabled ){
			_hitBox.enabled = true;
		} else {
			_hitBox.enabled = false;
		}
	}
	
	
	public override void Update(){
		base.Update();
		
		if ( ability.activeEffectIsPrepped == true){
			
			effectIcon.visible = false;
			cancelIcon.visible = true;
		} else {
			effectIcon.visible = true;
			cancelIcon.visible = false;
		}
		
		if ( _enabled == true){
			// Counts seconds up while enabled, and down to a floor of 0 while disabled.
			_enabledDelay += MGTime.deltaTime;
		} else {
			_enabledDelay -= MGTime.deltaTime;
			if ( _enabledDelay < 0 ){
				_enabledDelay = 0;
			}
		}
		// Sets the icon 0.1 along -z from the card; the cancel icon copies its position and scale
		// so the two overlap exactly.
		effectIcon.transform.position = transform.position + new Vector3(0, 0, - 0.1f);
		cancelIcon.transform.position = effectIcon.transform.position;
		cancelIcon.transform.localScale = effectIcon.transform.localScale;
	}
}
