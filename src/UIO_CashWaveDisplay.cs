/*
 * Holds the next-wave button container; init and Update only call the base.
 */
using UnityEngine;

public class UIO_CashWaveDisplay  : MGBaseObject
{
	
	public GameObject nextWaveBtnContainer;
	
	
	public override void init ()
	{
		base.init ();
	}
	
	
	public override void Update ()
	{
		base.Update ();
	}
	

	
}
