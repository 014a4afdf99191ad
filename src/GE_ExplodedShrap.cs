/*
 * Debris piece thrown by an explosion, moved either by its Rigidbody or by a per-frame bounce
 * simulation. setForce fixes the mode on its first call and ignores later ones. Ground hits spawn
 * blood splatters from a budget of 10, cut to 3 on low performance and 0 for invisible proxies.
 * After about five seconds, explosive pieces deal splash fire damage and explode, while the rest
 * are handed to the map for baking with their Rigidbody and collider removed.
 */
using UnityEngine;

public class GE_ExplodedShrap : GE_DynamicGroundRenderable
{
	private Vector3 _forceVec;
	private Vector3 _torqueVec;
	public Rigidbody rb;
	
	private bool _useRealPhysics = false; 
	private bool _hasForce;
	
	/// <summary>
	/// 300 units decremented by deltaTime * 60, so about five seconds.
	/// </summary>
	private float _lifeSpanOverride = 5f * 60f;
	private bool _isSetForBaking = false;
	
	private int _bloodNum = 10;
	/// <summary>
	/// Added to the vertical velocity once per Update; set to zero when a bounce settles.
	/// </summary>
	private float _grav = -0.2f;
	
	public bool isExplosive = false;
	
	public float explosiveFireDMG = 0f;
	
	
	public GE_ExplodedShrap()
    {
       
    }
	
    public override void init ()
    {
        base.init ();
		
		if(GE_Main.currentPerformanceSetting == GE_Main.performanceSetting.low)
		{
			_bloodNum  = 3;
		}
		
    }	
	
	public override void destruct ()
	{
		base.destruct ();
	}
	
	public void setAsInvisProxy()
	{
		renderer.enabled = false;
		
		_bloodNum = 0;
	}
	
	public void setForce(bool useRealPhysics, Vector3 forceVector)
	{
		if(_hasForce)
		{
			return;
		}
		
		_hasForce = true;
		
		_useRealPhysics = useRealPhysics;
		
		
		if(_useRealPhysics)
		{
			// Real physics uses a 10000 force scale, while the manual path scales by 15 and moves
			// in per-frame units.
			rb.AddForce(forceVector * 10000f);
			rb.useGravity = true;
			rb.AddTorque((new Vector3(MathLib.rsplit, MathLib.rsplit, MathLib.rsplit)) * 50000f, ForceMode.Impulse);
		}
		else
		{
			_forceVec = forceVector * 15f;
			
			_torqueVec = new Vector3(MathLib.rsplit, MathLib.rsplit, MathLib.rsplit);
		} 
		
	}
	
		private void spawnBloodSplatter()
		{
			GE_SubSys_FXManager.instance.createRandomBloodSplatterAtLocation(this.transform.position);
			_bloodNum--;
		}
	
	void OnCollisionEnter(Collision collision)
	{
		if(_bloodNum <= 0)
		{
			return;
		}
		
		// Only the first contact with an object named groundCollider counts, and explosive pieces
		// explode on it only while the splatter budget is above zero.
		foreach (ContactPoint contact in collision.contacts)
		{
			if(contact.otherCollider.gameObject.name == "groundCollider")
			{
				spawnBloodSplatter();
				
				if(isExplosive)
				{
					//deal dmg here
					GE_SubSys_UnitManager.instance.dealEnemySplashDamageAtLocation(this.transform.position, 0f, 0f, explosiveFireDMG, 150f, null, true, false);
					GE_SubSys_FXManager.instance.createExplosionAtLocation(this.transform.position, 1.3f, null, null);
					destruct();
				}
				
				
				break;
			}
   		}
	}
	
    public override void Update ()
    {
        base.Update ();
			
		if(_useRealPhysics)
		{
			
		}
		else
		{
			// Velocity is applied per 60 Hz frame: a _forceVec.x of 2 moves 2 units per frame at
			// 60 fps.
			transform.position += (_forceVec * (MGTime.deltaTime * 60f));
			
			transform.Rotate(_torqueVec * MGTime.deltaTime);
			
			_forceVec.y +=_grav;
			
			// When position.y minus half of h goes below zero, the piece is lifted back so that
			// value is exactly zero, and the bounce is applied.
			if(transform.position.y - h * 0.5f < 0f) 
			{
				transform.position = new Vector3(transform.position.x, 0f + h * 0.5f, transform.position.z);
				
				_forceVec.x = (_forceVec.x * 0.5f) + (MathLib.rsplit * _forceVec.x * 0.5f);
				
				// The bounce keeps 60% of vertical speed upward: -2 becomes 1.2. A speed of -0.9
				// becomes 0.54, which is under 0.6, so all motion and gravity stop.
				_forceVec.y = Mathf.Abs(_forceVec.y * 0.6f);
				
				if(_forceVec.y < 0.6f)
				{
					_forceVec = Vector3.zero;
					_grav = 0f;
				}
				
				_forceVec.z = (_forceVec.z * 0.5f) + (MathLib.rsplit * _forceVec.z * 0.5f);
				
				_torqueVec = new Vector3(MathLib.rsplit * _forceVec.x, MathLib.rsplit + (_forceVec.y * 0.5f), MathLib.rsplit * _forceVec.z);
				
				//spawn on bounce, while the splatter budget lasts
				if(_bloodNum > 0)
				{
					spawnBloodSplatter();
				}
			}
		
		}
		

				
				// Pieces lost below -50 are removed without baking; setting the flag also skips
				// the lifespan step.
				if(transform.position.y - h * 0.5f < -50f)
				{
					_isSetForBaking = true;
					destruct();
				}
				
				if(_isSetForBaking == false)
				{
					_lifeSpanOverride -= MGTime.deltaTime * 60f;
			
					if(_lifeSpanOverride < 0f )
					{
						if(isExplosive)
						{
							//deal damage then destruct
							GE_SubSys_UnitManager.instance.dealEnemySplashDamageAtLocation(this.transform.position, 0f, 0f, explosiveFireDMG, 150f, null, true, false);
							GE_SubSys_FXManager.instance.createExplosionAtLocation(this.transform.position, 1.3f, null, null);
							destruct();
						}
						else
						{
							GE_GameMap.instance.setDebrisForBake(this);
							GameObject.Destroy(this.rigidbody);
							GameObject.Destroy(this.collider);
							
							_isSetForBaking = true;
							
							gameObject.layer = LayerMask.NameToLayer("shrap");
						}
					}
				}
				
    }	
}
