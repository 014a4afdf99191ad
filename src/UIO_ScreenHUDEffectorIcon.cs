/*
 * An empty HUD object type with only a parameterless constructor.
 */
using UnityEngine;

public class UIO_ScreenHUDEffectorIcon : MGBaseObject
{
	public UIO_ScreenHUDEffectorIcon ()
	{
	}
}
