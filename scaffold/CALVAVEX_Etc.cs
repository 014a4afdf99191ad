using System;

public static class CALVAVEX_Etc
{
    public static void AskForReview(string inTitle, string inMessage) { }
    public static void ShowAlert(string inTitle, string inMessage, string inButton, Action inCallback, string inOtherButton) { }
}
