/*
 * Effect object with no behaviour beyond the base class's init and Update.
 */
using UnityEngine;

public class GE_FX_EntrailPuff : MGBaseObject
{
	public GE_FX_EntrailPuff()
	{
		
	}
	
    public override void init ()
    {
        base.init ();
    }
	

    public override void Update ()
    {
        base.Update ();
    }	
}
