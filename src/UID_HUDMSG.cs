/*
 * Holds a HUD message's text, its lifespan and whether it expires.
 */
using System;
using UnityEngine;

public class UID_HUDMSG
{
	public bool willAutoExpire = true;
	public float lifespan = 160f;
	public string msg = String.Empty;
}
