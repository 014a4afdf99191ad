/*
 * A Unity component that exposes a framerate value and an auto-destruct flag as public,
 * Inspector-editable fields.
 */
using UnityEngine;

public class MGAnimationControl : MonoBehaviour 
{
	public float framerate;
	
	public bool autoDestruct;
	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	public void setControlledObject(MGBaseObject obj)
	{
	}
	
	#region Update
	void Update () 
	{
	}
	#endregion
}
