using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Boot and load, quit, sound and music options, credits; started with the host's scene
/// and played with its taps.
/// </summary>
public class StartTests
{
	/// <summary>
	/// Starts the game as the host does, on a fresh engine, and plays until the main menu shows.
	/// </summary>
	private static void startToMainMenu(string inPrefsFolder = null)
	{
		TestStart.BuildFresh(inPrefsFolder);
		Player.Wait(5f);
		Assert.Equal("mainMenu", Player.ScreenKey());
	}
	
	[Fact]
	public void theGameLoadsToTheMainMenu()
	{
		string log = TestStart.ConsoleOf(() =>
		{
			TestStart.BuildFresh();
			Player.Frames(3);
			Assert.Equal("preGameLoading", Player.ScreenKey());
			Assert.True(TestStart.Shows("gLoadingLogo"));
			
			Player.Wait(5f);
		});
		// Boot finds every sprite it builds.
		Assert.DoesNotContain("no sprite named", log);
		Assert.Equal("mainMenu", Player.ScreenKey());
		Assert.True(TestStart.Shows("START GAME"));
		Assert.True(TestStart.Shows("gBtnOptions"));
		Assert.True(TestStart.Shows("gBtnCredits"));
		Assert.True(TestStart.Shows("gBtnClose"));
	}
	
	[Fact]
	public void quitAsksFirstThenEndsTheProgram()
	{
		startToMainMenu();
		Assert.True(Player.Tap("gBtnClose"));
		Assert.True(TestStart.Shows("QUIT GAME"));
		Assert.False(Engine.quitRequested);
		
		Assert.True(Player.Tap("YES"));
		Assert.True(Engine.quitRequested);
	}
	
	[Fact]
	public void soundAndMusicSettingsHoldAfterARestart()
	{
		string prefs = Path.Combine(Path.GetTempPath(), "startTests_" + Guid.NewGuid().ToString("N"));
		startToMainMenu(prefs);
		Assert.True(Player.Tap("gBtnOptions"));
		Assert.True(Player.Tap("OFF"));
		Player.Item knob = Player.Show().Find(i => i.label == "gOptionsMusicSlider");
		Player.Drag(knob.position.x, knob.position.y, 0f, knob.position.y);
		Assert.True(Player.Tap("gBtnClose"));
		Assert.False(TestStart.Shows("OPTIONS"));
		
		// A new program starts with sound on at full volume until the stored settings load.
		MGSoundManager.instance._audioSoundOn = true;
		MGSoundManager.instance._audioMusicVolume = 1f;
		startToMainMenu(prefs);
		bool soundOn = MGSoundManager.instance._audioSoundOn;
		float musicVolume = MGSoundManager.instance._audioMusicVolume;
		// The sound manager outlives the engine: later tests get the defaults back.
		MGSoundManager.instance._audioSoundOn = true;
		MGSoundManager.instance._audioMusicVolume = 1f;
		Assert.False(soundOn);
		Assert.Equal(0f, musicVolume);
	}
	
	[Fact]
	public void creditsShowAndEarnTheirAchievement()
	{
		startToMainMenu();
		CALVAVEX_ScoresAndAchievements.unlocked.Clear();
		Assert.True(Player.Tap("gBtnCredits"));
		Assert.Equal("credits", Player.ScreenKey());
		Assert.True(TestStart.Shows("CREDITS"));
		Assert.Contains("credits_watch_automatic_complete", CALVAVEX_ScoresAndAchievements.unlocked);
		
		Assert.True(Player.Tap("gBtnBack"));
		Assert.Equal("mainMenu", Player.ScreenKey());
	}
	
	/// <summary>
	/// A menu screen's back button opens 10 below its place and a second later stands exactly where
	/// it stands with transitions off.
	/// </summary>
	[Fact]
	public void theBackButtonMovesInToItsPlace()
	{
		startToMainMenu();
		Player.Tap("gBtnCredits");
		Vector3 opening = Player.Show().Find(i => i.label == "gBtnBack").position;
		Player.Wait(1f);
		Vector3 opened = Player.Show().Find(i => i.label == "gBtnBack").position;
		Player.Back();
		UI_Transition_Item._triggerTransitions = false;
		Player.Tap("gBtnCredits");
		Vector3 laidOut = Player.Show().Find(i => i.label == "gBtnBack").position;
		UI_Transition_Item._triggerTransitions = true;
		Assert.Equal(laidOut.y - 10f, opening.y, 3);
		Assert.Equal(laidOut, opened);
	}
}
