/*
 * Drifting wisp whose velocity decays 5% per frame; it destructs when its animation reaches the
 * last frame.
 */
using UnityEngine;

public class GE_FX_BlastWisp : MGBaseObject
{
	public Vector3 vel;
	public GE_FX_BlastWisp()
	{
		
	}
	
    public override void init ()
    {
        base.init ();
    }

    public override void Update ()
    {
        base.Update ();
		
		vel *= 0.95f;
		transform.position += vel; 
		
		if(_currentFrame >= totalFrames - 1)
		{
			destruct();
		}
    }	
}
