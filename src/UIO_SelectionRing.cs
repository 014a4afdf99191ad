/*
 * Holds an inner ring reference; init and Update only call the base.
 */
using UnityEngine;

public class UIO_SelectionRing : MGBaseObject
{
	
	public GameObject innerRing;
	
	public override void init ()
	{
		base.init ();
	}
	
	
	public override void Update ()
	{
		base.Update ();
	}
}
