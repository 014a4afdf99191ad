// Stand-in for the native dialogs of the platform SDK: alerts and review prompts are written to
// the console, and an alert answers at once as a tap on its button would.
using System;

public static class CALVAVEX_Etc
{
	/// <summary>
	/// Asks the player to rate the game.
	/// </summary>
	public static void AskForReview(string inTitle, string inMessage)
	{
		Console.WriteLine("[Etc] review prompt: " + inTitle + " - " + inMessage);
	}
	
	/// <summary>
	/// Shows an alert; its button is taken at once, which runs inCallback if there is one.
	/// </summary>
	public static void ShowAlert(string inTitle, string inMessage, string inButton, Action inCallback, string inOtherButton)
	{
		Console.WriteLine("[Etc] alert: " + inTitle + " - " + inMessage + " [" + inButton + "]");
		if (inCallback != null)
			inCallback();
	}
}
