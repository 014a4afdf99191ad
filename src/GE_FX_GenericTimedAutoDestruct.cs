/*
 * Timed effect that destructs once lifespan runs out, optionally growing by scaleBy each frame and
 * fading its mesh's vertex colours over the final seconds. init copies the original alphas and
 * colours only when a fade flag is set and a MeshFilter is assigned. Update rescales from those
 * copies every frame, so the fade never compounds.
 */
using UnityEngine;

public class GE_FX_GenericTimedAutoDestruct : MGBaseObject
{
	public MeshFilter mf;
	
	private float[] originalAlphas;
	private Color[] originalColors;
	
	public float lifespan = 2f;
	
	public float scaleBy = 0f;
	
	public bool fadeAlphaInMeshColors;
	/// <summary>
	/// Number of seconds of remaining lifespan at which the alpha fade begins.
	/// </summary>
	public float fadeAlphaInMeshColorsStartingAtSecRemaining;
	
	public bool fadeColorInMeshColors;
	public float fadeColorInMeshColorsStartingAtSecRemaining;
	
	public GE_FX_GenericTimedAutoDestruct()
		{
			
		}
	
    public override void init ()
    {
        base.init ();
		
		if(fadeAlphaInMeshColors || fadeColorInMeshColors)
		{
			//store original alpha values
			if(mf != null)
			{
				Color[] mfc = mf.mesh.colors;
				
				originalAlphas = new float[mfc.Length];
				originalColors = new Color[mfc.Length];
				
				for(int i = 0; i < mfc.Length; i++)
				{
					originalAlphas[i] = mfc[i].a;
					originalColors[i] = mfc[i];
				}
				
				mf.mesh.MarkDynamic();
			}
		}
    }
	

    public override void Update ()
    {
		lifespan -= MGTime.deltaTime;
		
		if(lifespan < 0)
		{
				destruct();
		}
		
		if(scaleBy != 0)
		{
			// Growth is per frame, not scaled by time.
			transform.localScale += new Vector3(scaleBy, scaleBy, scaleBy);
		}
		
		
		if(fadeAlphaInMeshColors && lifespan < fadeAlphaInMeshColorsStartingAtSecRemaining && mf != null)
		{
			Color[] mfc = mf.mesh.colors;
			for(int i = 0; i < mfc.Length; i++)
			{
				if(lifespan > 0)
				{
					// Alpha follows the remaining fraction: with a threshold of 1 and 0.25 seconds
					// left, alpha is 25% of the original.
					mfc[i].a = originalAlphas[i] * (lifespan / fadeAlphaInMeshColorsStartingAtSecRemaining);
				}
				else
				{
					mfc[i].a = 0;
				}
			
			}
			
			mf.mesh.colors = mfc; 
		}

		
		
		// When both fades are on, this one runs second and overwrites the alpha fade's result.
		if(fadeColorInMeshColors && lifespan < fadeColorInMeshColorsStartingAtSecRemaining && mf != null)
		{
			Color[] mfc = mf.mesh.colors;
			for(int i = 0; i < mfc.Length; i++)
			{
				if(lifespan > 0)
				{
					// Multiplying a Color scales its alpha too, so this fades transparency as well
					// as colour.
					mfc[i] = originalColors[i] * (lifespan / fadeColorInMeshColorsStartingAtSecRemaining);
				}
				else
				{
					mfc[i] = Color.black;
				}
			
			}
			
			mf.mesh.colors = mfc; 
		}
		
		
    }	
}
