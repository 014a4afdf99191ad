using System;
using System.IO;
using UnityEngine;

/// <summary>
/// What the tests share beside the host's scene and taps: a fresh start and a few waits and looks.
/// </summary>
public static class TestStart
{
	/// <summary>
	/// The engine reset, the prefs in inPrefsFolder (a new temp folder when null), then the host's
	/// scene.
	/// </summary>
	public static GE_Main BuildFresh(string inPrefsFolder = null)
	{
		Engine.Reset();
		PlayerPrefs.folder = inPrefsFolder ?? Path.Combine(Path.GetTempPath(), "gameTests_" + Guid.NewGuid().ToString("N"));
		return Scene.Build();
	}
	
	/// <summary>
	/// Whether a text, sprite or object with this text or name is shown.
	/// </summary>
	public static bool Shows(string inLabel)
	{
		return Player.Show().Exists(i => i.label == inLabel);
	}
	
	/// <summary>
	/// Taps the screen point where the map camera shows this world position.
	/// </summary>
	public static void TapWorld(Vector3 inPosition)
	{
		Vector3 p = GE_GameMap.instance.mapCamera.WorldToScreenPoint(inPosition);
		Player.Tap(p.x, p.y);
	}
	
	/// <summary>
	/// Waits in half-second steps until inCondition holds or inSeconds have passed; whether it holds.
	/// </summary>
	public static bool WaitUntil(Func<bool> inCondition, float inSeconds)
	{
		for(float t = 0f; t < inSeconds && !inCondition(); t += 0.5f)
			Player.Wait(0.5f);
		return inCondition();
	}
}
