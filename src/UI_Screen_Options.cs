/*
 * An options screen whose Start and Update both do nothing, including no base update.
 */
using UnityEngine;

public class UI_Screen_Options : MGUIScreenBase {

	
	void Start () 
	{
	}
	
	public override void Update ()
	{
	}
}
