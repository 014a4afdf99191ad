/*
 * Shield bubble whose vertex alphas are cut to a quarter in init. flashShield sets every alpha to
 * 1, and each Update eases all alphas back toward 0.25 while the shield spins 120 degrees per
 * second.
 */
using UnityEngine;

public class GE_FX_BasicShield : MGBaseObject
{
	public MeshFilter mf;
	
	private Color[] _vcolors;
	
	public Color ShieldColor;
	
	public GE_FX_BasicShield()
		{
			
		}
		
		public override void init ()
		{
			base.init ();
			
			mf.mesh.MarkDynamic();
			
			_vcolors = mf.mesh.colors;
			
			for(int i = 0; i < _vcolors.Length; i++)
			{
				_vcolors[i].a *= 0.25f;
			}
			
			mf.mesh.colors = _vcolors;
		}
		
		public override void destruct ()
		{
			base.destruct ();
		}
	
	public void flashShield(float dmg)
	{
		float percent = dmg / 50;
		
		if(percent > 1f)
		{
			percent = 1f;
		}
		
		if(percent < 0.25f)
		{
			percent = 0.25f;
		}
		
		
		for(int i = 0, j = _vcolors.Length; i < j; i++)
		{
			_vcolors[i].a = 1f;
		}
	}
	
    public override void Update ()
    {
        base.Update ();
		
		
		for(int i = 0; i < _vcolors.Length; i++)
		{
			// Closes a fifth of the gap per deltaP: at deltaP 1, an alpha of 1 becomes 0.85.
			_vcolors[i].a += (0.25f - _vcolors[i].a) * (MGTime.deltaP * 0.2f);
		}
		
		mf.mesh.colors = _vcolors;
		transform.Rotate(new Vector3(0f, MGTime.deltaTime * 120f, 0f));
    }
}
