/*
 * HUD marker that loops its animation at framerate 1 and destructs after 4 seconds, counted with
 * Unity's Time.deltaTime rather than MGTime.
 */
using UnityEngine;

public class GE_HUDObj_SoldierDown : MGBaseObject
{
	private float lifespan = 4f;
	
	public GE_HUDObj_SoldierDown()
	{
		
	}
	
    public override void init ()
    {
        base.init ();
		
		framerate = 1f;
		loopAnimation = true;
    }

    public override void Update ()
    {
        base.Update ();
		
		lifespan -= Time.deltaTime;
		
		if(lifespan < 0)
		{
			destruct();
		}
    }	
}
