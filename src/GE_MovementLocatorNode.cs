/*
 * Locator marker with two counter-rotating rings: outer at 3 degrees and inner at -1 degree per
 * frame. setAsSubNode hides the outer ring, and setPrimary shows both again.
 */
using UnityEngine;

public class GE_MovementLocatorNode : MGBaseObject
{
	public Transform outer;
	public Transform inner;
	
	public GE_MovementLocatorNode()
	{
		
	}
	
    public override void init ()
    {
        base.init ();

    }
	
	public void setPrimary()
	{
		outer.gameObject.SetActive(true);
		inner.gameObject.SetActive(true);
	}
	
	public void setAsSubNode()
	{
		outer.gameObject.SetActive(false);
	}

    public override void Update ()
    {
        base.Update ();
		
		outer.Rotate(0f, 3f, 0f);
		inner.Rotate(0f, -1f, 0f);
    }	
}
