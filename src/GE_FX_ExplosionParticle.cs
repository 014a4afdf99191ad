using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GE_FX_ExplosionParticle : MGBaseObject
{
    public ParticleSystem flash;
    public ParticleSystem sparks;
    public ParticleSystem wave;
	
	public GE_FX_ExplosionParticle()
	{
		
	}

    public override void Start()
    {
        // initiate the stuff to take place over lifespan
        StartCoroutine(ieStartLife());
    }

    /// <summary>
    /// Removes the whole GameObject after four seconds, bypassing destruct().
    /// </summary>
    System.Collections.IEnumerator ieStartLife()
    {
        // wait appropriate length of time for particles to be faded out
        yield return new WaitForSeconds(4.0f);
        // delete
        Destroy(gameObject);
    }
}
