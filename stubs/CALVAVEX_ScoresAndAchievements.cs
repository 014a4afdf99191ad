// Stand-in for the platform's achievements service: unlocked ids are kept in a list and written
// to the console, and so is the request to show them all.
using System;
using System.Collections.Generic;

public static class CALVAVEX_ScoresAndAchievements
{
	/// <summary>
	/// The achievement ids reported as unlocked since the program started, in order.
	/// </summary>
	public static List<string> unlocked = new List<string>();
	
	public static void AchievementUnlock(string inId)
	{
		unlocked.Add(inId);
		Console.WriteLine("[Achievements] unlocked " + inId);
	}
	
	public static void AchievementsShowAll()
	{
		Console.WriteLine("[Achievements] show all");
	}
}
