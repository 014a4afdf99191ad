using UnityEngine;

// Marker of sorts to establish that this is a renderable with RTT usage and to take a baked shot 

public class GE_DynamicGroundRenderable : MGBaseObject
{
	public int groundRenderCount;
	
	public GE_DynamicGroundRenderable()
	{
		
	}
	
    public override void init ()
    {
        base.init ();
		
		// Snapshot of how many ground render targets the map holds when this object is
		// initialised; later changes to the list are not reflected.
		groundRenderCount = GE_GameMap.instance.getRTTGroundArray().Count;
    }	
}
