/*
 * Makes an enemy wobble by rescaling every vertex of its mesh each frame against the copy captured
 * in init. Each vertex follows its own randomly phased sine.
 */
using UnityEngine;

public class GE_Blob : GE_BaseEnemy {

	public float blobbySinFrequency = 0.005f;
	public float blobbySinAmp = 1f;
	
	public MeshFilter mf;
	Vector3[] vertices_original;
	Vector3[] vertices_wobble;
	public float[] blobbySin;
	
	public override void init ()
	{
		base.init ();
		_shrapList = OTTTDAssets.instance.shrap_horror_meaty;
		
		if(mf != null){
			mf.mesh.MarkDynamic();
			vertices_original = mf.mesh.vertices;
			vertices_wobble = mf.mesh.vertices;
			// Random starting phases make the vertices pulse out of step.
			blobbySin = new float[vertices_original.Length];
	        for(int i=0; i< vertices_wobble.Length; i++)
	        {
	            // add randomness, so that each vertex of the mesh would move up and down differently
	            blobbySin [i] = Random.value*MathLib.R360;
	        }
		}
		
		
	}
	
	public override void destruct ()
	{
		if(mf != null)
			mf.mesh.Clear();
		
		base.destruct ();
	}
	
	 
	
	public override void Update ()
	{
		base.Update ();
		
		if(mf != null){
			for(int i=0; i< vertices_original.Length; i++)
			{
				
				blobbySin[i] += blobbySinFrequency * moveSpeedMultiplyer * MGTime.deltaP;
				// Each vertex scales by 1.25 plus sin(phase) times blobbySinAmp percent; with amp
				// 1 the factor swings between 1.24 and 1.26.
				vertices_wobble[i] = vertices_original[i] * (1.25f+ Mathf.Sin(blobbySin[i]) * blobbySinAmp * 0.01f );
			}
			mf.mesh.vertices = vertices_wobble;
		}
		
		
	}
}
