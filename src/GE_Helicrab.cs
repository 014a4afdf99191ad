/*
 * Makes a hovering crab enemy. It sways its waypoint offset up to 50 units on x and z, bobs its
 * inner body 20 units around a height of 220, and spins its blades.
 */
using System;
using UnityEngine;

public class GE_Helicrab : GE_BaseEnemy
{
	public GameObject innerTransform;
	public GameObject blades;
	private float _oxSin;
	private float _ozSin;
	private float _bobSin;
	public override void init()
	{
		base.init();
		// Random phases keep several units from swaying in step.
		_oxSin = UnityEngine.Random.value * Mathf.PI * 2f;
		_ozSin = UnityEngine.Random.value * Mathf.PI * 2f;
		_healthBarOffset = new Vector3(0f,140f,-90f);
		_shrapList=OTTTDAssets.instance.shrap_steamCrust_fish;
	}
	protected override void setAttackDisplay(bool rewind)
	{
        base.setAttackDisplay(rewind);
	}
	protected override void setMovementDisplay ()
	{
        base.setMovementDisplay();
    }
	public override void Update ()
	{
		base.Update();
		_ozSin+= MGTime.deltaTime * 2f;
		_oxSin+= MGTime.deltaTime * 2f;
		_wpOffset.x+=(Mathf.Sin(_oxSin)*50f-_wpOffset.x)*MGTime.deltaTime*3f;
		_wpOffset.z+=(Mathf.Sin(_ozSin)*50f-_wpOffset.z)*MGTime.deltaTime*3f;
		_bobSin += 0.04f*MGTime.deltaP;
		innerTransform.transform.localPosition = new Vector3(0,220f+Mathf.Sin(_bobSin)*20f,0);
		// The blades turn 10 degrees per frame, not scaled by time.
		blades.transform.Rotate(0f,10f,0f);
	}
}
