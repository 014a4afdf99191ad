using System;
using System.IO;
using UnityEngine;
using Xunit;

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
	/// A fresh start (BuildFresh) and a new game in slot A: the intro skipped and the first hero
	/// accepted, which starts the tutorial; ends in it.
	/// </summary>
	public static void NewGameToTutorial()
	{
		BuildFresh();
		Player.Wait(5f);
		Assert.True(Player.Tap("START GAME"));
		Player.Wait(1f);
		Player.Item slotA = Player.Show().Find(i => i.label == "gHeroViewFrameMid");
		Player.Tap(slotA.position.x, slotA.position.y);
		Player.Wait(1f);
		Player.Tap(512f, 384f);
		Assert.True(Player.Tap("SKIP"));
		Player.Wait(1f);
		Assert.True(Player.Tap("CONTINUE"));
		Player.Wait(5f);
		Assert.Equal("gameplay", Player.ScreenKey());
	}
	
	/// <summary>
	/// Runs inAction with the console captured; what it wrote there.
	/// </summary>
	public static string ConsoleOf(Action inAction)
	{
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try
		{
			inAction();
		}
		finally
		{
			Console.SetOut(console);
		}
		return log.ToString();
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
