/*
 * Animates a large crab's claws, legs and body with sine rotations driven by one phase that
 * advances 5 radians per second from a random start. Offsets of MathLib.R90 and π put parts out of
 * step. Its shrapnel combines the crustacean and fish sets.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GE_KaiserCrab : GE_BaseEnemy
{
	public Transform clawL;
	public Transform clawR;
	public Transform legQuad;
	public Transform legmiddle;
	public Transform body;
	public override void init ()
	{
		base.init ();
		_rot = UnityEngine.Random.value * Mathf.PI * 2f;
		_shrapList = new List<Transform>();
		_shrapList.AddRange(OTTTDAssets.instance.shrap_steamCrust_crustacean);
		_shrapList.AddRange(OTTTDAssets.instance.shrap_steamCrust_fish);

	}
	private float _rot;
	private bool _useSeparateObjects = true;
	public override void Update ()
	{
		base.Update();
		_rot += MGTime.deltaTime * 5f;
		if(_useSeparateObjects)
		{
			clawL.localRotation = Quaternion.Euler(0,Mathf.Sin(_rot)*8,0);
			clawR.localRotation = Quaternion.Euler(0,Mathf.Sin(_rot+MathLib.R90)*8,0);
			// Adding π inverts the sine, so these terms swing opposite to the unshifted ones.
			legQuad.localRotation = Quaternion.Euler(0,Mathf.Sin(_rot)*-11f,Mathf.Sin(_rot+Mathf.PI)*8);
			legmiddle.localRotation = Quaternion.Euler(0f,Mathf.Sin(_rot+Mathf.PI)*-11.0f,0f);
			body.localRotation = Quaternion.Euler(Mathf.Sin(_rot)*4,-Mathf.Sin(_rot)*3,Mathf.Sin(_rot+Mathf.PI)*3);
		}
	}
}
