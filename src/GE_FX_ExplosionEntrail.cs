/*
 * Plain data class, not a scene object, that holds settings and state for an explosion trail;
 * nothing in it reads or updates those values.
 */
using UnityEngine;

public class GE_FX_ExplosionEntrail
{
	public enum entrailStyle { colorGradient, sprite, stitchedSprite};
	
	public bool useFiniteLifespan = true;
	public float lifespan = 10f;
	public entrailStyle estyle;
	public float segmentDrawThreshhold = 5f;
	public float entrailFadeBy = 0.9f;
	
	public GameObject attachedObj;
	
	public Vector3 currentPosition;
	
	public float smokePuffTimer;
	
	public Color trailColor;
	
	public bool useSmokeEntrail;
	
	public bool useLineTrail;
	
	public bool useSmokeyPuffs;
	
	public GE_FX_ExplosionEntrail()
	{
		
	}
}
