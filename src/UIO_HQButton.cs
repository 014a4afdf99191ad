/*
 * A selectable HUD element whose init and Update only call the base.
 */
using UnityEngine;

public class UIO_HQButton : UIO_BaseSelectableHUDElement
{
	public override void init()
	{
		base.init();
	}
	
	public override void Update()
	{
		base.Update();
	}
}
