/*
 * Fire blob that cools from white-hot to black. heat falls by 0.75 per second, and updateMesh
 * turns it into a colour along a white, fire, ember, smoke, black ramp, tints the original vertex
 * colours with it, and scales the original vertices by pScale. pScale grows toward the random
 * rScale chosen in init while heat is above 0.77, then shrinks by 0.01 per frame. The blob
 * destructs once heat is below zero, about 1.33 seconds after starting at 1.
 */
using UnityEngine;

public class GE_FX_FireBlob : MGBaseObject
{
	public MeshFilter mf;
	private Color[] _vcolors;
	private Color[] _vcolorsOriginal;
	private Vector3[] _vertices;
	private Vector2[] _uvs;
	private Vector3[] _verticesOriginal;


	public Color color_white;

	public Color color_fire;

	public Color color_ember;

	public Color color_smoke;

	public Color color_black;
	
	public bool matSwitch = false;
	
	private float[] _shade;
	
	public float heat = 1f;
	
	public float pScale = 0.25f;
	
	public float rScale = 1f;
	
	public GE_FX_FireBlob()
	{
		
	}
	
    public override void init ()
    {
        base.init ();
		
		mf.mesh.MarkDynamic();
		
		rScale = (Random.value * 2.5f) + 0.5f;
		
		_vcolors = mf.mesh.colors;
		
		_vcolorsOriginal = mf.mesh.colors;
		
		_vertices = mf.mesh.vertices;
		
		_verticesOriginal = mf.mesh.vertices;
		
		updateMesh();
    }
	
	private void updateMesh()
	{
		Debug.LogWarning("DO NOT USE - needs perf fix");
		
		Color currColor;
			
		// Each colour band spans 0.25 of heat; for example, heat 0.875 gives the colour halfway
		// between fire and white.
		if(heat > 0.75f)
		{
			currColor = color_fire + ((color_white - color_fire) * ((heat - 0.75f) / 0.25f));
		}
		else
		if(heat > 0.5f)
		{
			currColor = color_ember + ((color_fire - color_ember) * ((heat - 0.5f) / 0.25f));
		}
		else
		if(heat > 0.25f)
		{
			currColor = color_smoke + ((color_ember - color_smoke) * ((heat - 0.25f) / 0.25f));
			
			// The material changes once, on entering the smoke band; matSwitch prevents repeated
			// assignment.
			if(matSwitch == false)
			{
				matSwitch = true;
				mf.renderer.material = OTTTDAssets.instance.mat_fx_colorgeo_NORM;
			}
		}
		else
		{
			currColor = color_black + ((color_smoke - color_black) * ( (heat) / 0.25f));
		}
		
		for(int i = 0; i < _vcolors.Length; i++)
		{

				_vcolors[i] = _vcolorsOriginal[i] * currColor;
				
				// Above 0.6 the tinted colour is blended toward flat currColor, fully so from 0.8;
				// heat 0.7 blends halfway.
				if(heat > 0.6f)
				{
					if(heat < 0.8f)
					{
						_vcolors[i] = _vcolors[i] + ((currColor - _vcolors[i]) * ((heat - 0.6f) / 0.2f));
					}
					else
					{
						_vcolors[i] = currColor;
					}
					
				}

				// Scaling from the stored originals each time keeps pScale from compounding.
				_vertices[i] = _verticesOriginal[i] * pScale;
		}
		
		mf.mesh.colors = _vcolors;
			
		mf.mesh.vertices = _vertices;
	}

    public override void Update ()
    {
		Debug.LogWarning("DO NOT USE - needs perf fix");
		
        base.Update ();
		
		heat -= MGTime.deltaTime * 0.75f;
		
		if(heat > 0.77f)
		{
			pScale += (rScale - pScale) * (0.12f * MGTime.deltaP);
		}
		else
		{
			pScale -= 0.01f;
		}
		
		
		updateMesh();
		
		if(heat < 0)
		{
			destruct();
		}
    }	
}
