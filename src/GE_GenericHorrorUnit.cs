/*
 * A base enemy whose only change is using the shared meaty shrapnel set for its gibs.
 */
using UnityEngine;

public class GE_GenericHorrorUnit : GE_BaseEnemy {

	public override void init ()
	{
		base.init ();
		_shrapList = OTTTDAssets.instance.shrap_horror_meaty;
		
	}
	
	public override void Update ()
	{
		
		
		
		base.Update ();
	}
}
