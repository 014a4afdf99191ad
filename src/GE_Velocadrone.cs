/*
 * Chopper variant with the support timer turned off, so its support does not time out.
 */
using UnityEngine;

public class GE_Velocadrone : GE_HCChopper {
	public override void init ()
	{
		base.init ();
		useSupportTimer = false;
	}
	
	public override void Update ()
	{
		base.Update ();
	}
}
