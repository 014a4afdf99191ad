/*
 * Enemy whose shrapnel combines gold-armor and crustacean pieces. Its animator is held in the
 * moving state at animSpeed every frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class GE_Wartoise : GE_BaseEnemy {
	public Animator anim;
	
	public float animSpeed = 0.58f;
	
	public GE_Wartoise () {
		
	}
	
	public override void init () {
		base.init();
		_shrapList = new List<Transform>();
		_shrapList.AddRange(OTTTDAssets.instance.shrap_steamCrust_goldArmor);
		_shrapList.AddRange(OTTTDAssets.instance.shrap_steamCrust_crustacean);
		_healthBarOffset = new Vector3(30, 140, -90);
	}
	
	
	
	public override void Update () {
		
		
		base.Update ();
		// The animation state and speed are reapplied every frame, so changes from elsewhere are
		// overwritten.
		if (anim != null) {
			anim.SetBool("moving", true);
			anim.speed = animSpeed;
		}
	}
}
