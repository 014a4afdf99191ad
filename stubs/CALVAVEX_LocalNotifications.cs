// Stand-in for the local notifications SDK: nothing is scheduled; each check is written to the
// console.
using System;

public static class CALVAVEX_LocalNotifications
{
	/// <summary>
	/// Looks for notifications to schedule or clear; may be called many times.
	/// </summary>
	public static void Check()
	{
		Console.WriteLine("[LocalNotifications] check");
	}
}
