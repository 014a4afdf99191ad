/*
 * Fading discharge line: each Update scales the mesh's original vertex colours by fxLineFade,
 * lowers the fade at an accelerating rate, and destructs once the fade is zero or less.
 */
using UnityEngine;

public class GE_FX_EnergyDischargeLine : MGBaseObject
{
	public MeshFilter fxLineMF;
	
	public Color[] fxLineColorsOriginal;
	public Color[] fxLineColorsCurrent;
	
	public float fxLineFade = 1f;
	public float fxLineDeFadeAccel;
	public GE_FX_EnergyDischargeLine()
	{
		
	}
	
    public override void init ()
    {
        base.init ();
		
		
		fxLineColorsOriginal = fxLineMF.mesh.colors;
		fxLineColorsCurrent = fxLineMF.mesh.colors;
		
		fxLineMF.mesh.MarkDynamic();
    }
	

    public override void Update ()
    {
        base.Update ();
		
		if(fxLineFade > 0)
		{
			for(int i = 0; i < fxLineColorsOriginal.Length; i++)
			{
				fxLineColorsCurrent[i] = fxLineColorsOriginal[i] * fxLineFade;
			}
			
			fxLineMF.mesh.colors = fxLineColorsCurrent;
		
			fxLineFade -= fxLineDeFadeAccel * MGTime.deltaP;
			// The rate grows linearly and also by 5% per deltaP, so the fade-out speeds up the
			// longer it runs.
			fxLineDeFadeAccel += 0.005f * MGTime.deltaP;
			fxLineDeFadeAccel *= (float)System.Math.Pow(1.05f, MGTime.deltaP);
		}
		else
		{
			destruct();
		}		
    }	
}
