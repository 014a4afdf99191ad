/*
 * An exploder that takes its own copy of the meaty shrapnel list and moves its health bar offset.
 */
using UnityEngine;
using System.Collections.Generic;

public class GE_MobilityButcher : GE_Exploder {

	public override void init ()
	{
		base.init ();
		_shrapList = new List<Transform>();
		_shrapList.AddRange(OTTTDAssets.instance.shrap_horror_meaty);
		_healthBarOffset = new Vector3(25f,100f,-75f);
				
	}
	public override void Update ()
	{
		
		base.Update ();
	}
}
