/*
 * Flickering shield effect on the shared mesh, so every renderer using that mesh shows the same
 * colours. init sets all vertex colours to black. flashShield paints random vertices with
 * ShieldColor or white. Each Update lights one random vertex at 40% ShieldColor, decays all
 * colours toward black and spins the shield 120 degrees per second.
 */
using UnityEngine;

public class GE_FX_FluxReverser : MGBaseObject
{
	public MeshFilter mf;
	
	private Color[] _vcolors;
	
	public Color ShieldColor;
	
	public GE_FX_FluxReverser()
		{
			
		}
		
		public override void init ()
		{
			base.init ();
			
			mf.sharedMesh.MarkDynamic();
			
			_vcolors = mf.sharedMesh.colors;
			
			for(int i = 0; i < _vcolors.Length; i++)
			{
				_vcolors[i] = Color.black;
			}
			
			mf.sharedMesh.colors = _vcolors;
		}
	
	public void flashShield(float dmg)
	{
		// Damage is scaled against 50 and clamped: 10 damage gives 0.2, raised to 0.25; 100 damage
		// gives 1.
		float percent = dmg / 50;
		
		if(percent > 1f)
		{
			percent = 1f;
		}
		
		if(percent < 0.25f)
		{
			percent = 0.25f;
		}
		
		
		// The 50 random picks may repeat, so up to 50 distinct vertices light up.
		for(int i = 0; i < 50; i++)
		{
			if(Random.value > 0.5f)
			{
				_vcolors[Random.Range(0, _vcolors.Length)] = ShieldColor * percent;
			}
			else
			{
				_vcolors[Random.Range(0, _vcolors.Length)] = Color.white * percent;	
			}
		}
	}
	
    public override void Update ()
    {
        base.Update ();
		
		
		for(int i = 0; i < _vcolors.Length; i++)
		{
			if(i == 0)
			{
				_vcolors[Random.Range(0, _vcolors.Length)] = ShieldColor * 0.4f;
			}
			
			// Closes 2.5 times deltaTime of the gap to black per frame, about 4% at 60 fps.
			_vcolors[i] += (Color.black - _vcolors[i]) * (MGTime.deltaTime * 2.5f);
		}
		
		mf.sharedMesh.colors = _vcolors;
		transform.Rotate(new Vector3(0f, MGTime.deltaTime * 120f, 0f));
    }
}
