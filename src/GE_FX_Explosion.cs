/*
 * Cycles the shared explosion material's channel weights. Three sine waves a third of a cycle
 * apart, each halved and shifted by 0.25, are normalised and sent as _ChannelFactor; one cycle
 * takes loopduration seconds.
 */
using UnityEngine;

public class GE_FX_Explosion : MGBaseObject
{
	public GE_FX_Explosion()
	{
		
	}

    public override void Update ()
    {
        base.Update ();
		
		explosionTime += MGTime.deltaTime;
		
		float offsetR = Mathf.Sin(explosionTime / loopduration * Mathf.PI * 2.0f)*0.5f+0.25f;
    	float offsetG = Mathf.Sin((explosionTime / loopduration+1.0f/3.0f) * Mathf.PI * 2.0f)*0.5f+0.25f;
    	float offsetB = Mathf.Sin((explosionTime / loopduration+2.0f/3.0f) * Mathf.PI * 2.0f)*0.5f+0.25f;
    	
    	// The three sines cancel out, so the sum is always 0.75 and norm is 4/3.
    	float norm = 1f/(offsetR+offsetG+offsetB);
    	offsetR *= norm;
    	offsetG *= norm;
    	offsetB *= norm;
    	
    	renderer.sharedMaterial.SetVector("_ChannelFactor", new Vector4(offsetR, offsetG, offsetB, 0));
		
    }
    float explosionTime = 1.0f;
    float loopduration = 5.0f;
}
