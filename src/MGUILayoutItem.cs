using UnityEngine;

/// <summary>
/// Pairs a UI object with the world object it is kept over; the screen that owns it moves
/// layoutTarget every frame.
/// </summary>
public class MGUILayoutItem
{
	public MGBaseObject layoutTarget;
	public GameObject snapTarget;
}
