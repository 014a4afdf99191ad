/*
 * Spins both parts about Y every frame, not scaled by time: vertical by 1 degree and groundRadial
 * by 2 (02f is 2).
 */
using UnityEngine;
public class UIO_GroundTipMarker : MGBaseObject
{
	
	public GameObject groundRadial;
	public GameObject vertical;
	
	
	public override void init (){
		base.init ();
	}

	public override void Update (){
		base.Update ();
		vertical.transform.Rotate( new Vector3(0,1f,0) );
		groundRadial.transform.Rotate( new Vector3(0,02f,0) );
	}
	
}
