using UnityEngine;

public class GE_GhostTrain : GE_BaseEnemy {

	// Use this for initialization
	public override void init ()
	{
		// Plain enemy with no extra behaviour beyond the base unit.
		base.init ();
		
	}
	
	void OnDrawGizmos() {
		
		
	}
	
	// Update is called once per frame
	public override void Update ()
	{
		
		
		
		base.Update ();
	}
}
