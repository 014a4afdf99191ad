/*
 * Expanding explosion dome. init starts it at 0.1 scale with a random yaw in 30-degree steps. Each
 * Update grows it toward maxScale and scrolls its UVs upward at a speed that decays 2% per frame.
 * After 0.5 seconds its white vertex alpha fades from 0.25 at 0.5 per second, so it destructs
 * about one second after spawning.
 */
using UnityEngine;

public class GE_FX_ExplosionHemisphere : MGBaseObject
{
	public MeshFilter mf;
	
	private Color[] colors;
	private Vector2[] uvs;
	
	public float maxScale = 2.5f;
	
	private float _timer;
	
	private float _fade = 0.25f;
	
	private float _uvSpeed = 0.0185f;
	
	public GE_FX_ExplosionHemisphere()
	{
		
	}
	
    public override void init ()
    {
        base.init ();
		
		colors = mf.mesh.colors;
		uvs = mf.mesh.uv;
		
		transform.localScale = Vector3.one * 0.1f;
		
		transform.Rotate(0f,30f * Mathf.Floor(Random.value * 12f),0f);
		
		mf.mesh.MarkDynamic();
    }
	

    public override void Update ()
    {
        base.Update ();
		
		_timer += MGTime.deltaTime;
		
		if(_timer > 0.5f)
		{
			_fade -= MGTime.deltaTime * 0.5f;
		}
		
		if(_fade > 0)
		{
			for(int i = 0; i < colors.Length; i++)
			{
				colors[i] = new Color(1f,1f,1f,_fade);
				
				uvs[i].y += _uvSpeed;
			}
			
			_uvSpeed *= 0.98f;
				
				mf.mesh.colors = colors;
				mf.mesh.uv = uvs;
		}
		else
		{
			destruct();
		}

		transform.localScale += (Vector3.one * maxScale - transform.localScale) * MGTime.delta20 * 0.45f;
    }	
}
