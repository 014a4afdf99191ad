/*
 * Cash pickup that plays a collect effect and removes itself when collected; left alone for 20
 * seconds of game time, it instead shrinks by 10% per frame and removes itself below 0.1 scale.
 */
using UnityEngine;

public class GE_CashLoot : MGBaseObject
{
	public Rigidbody rb;
	
	private float _lootTimer = 20f;
	
	public GE_CashLoot()
	{
		
	}
	
    public override void init ()
    {
        base.init ();

    }
	
	public void collect()
	{
		GE_SubSys_FXManager.instance.spawnLootCollectFX(transform.position);
		destruct();
	}

    public override void Update ()
    {
        base.Update ();
		
		_lootTimer -= MGTime.deltaTime;
		
		if(_lootTimer < 0f)
		{
			transform.localScale *= 0.9f;
			
			if(transform.localScale.x < 0.1f)
			{
				destruct();
			}
		}
		
		
    }	
}
