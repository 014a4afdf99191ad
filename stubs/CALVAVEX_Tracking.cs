// Stand-in for the analytics SDK: nothing is sent; each call is written to the console.
using System;

public static class CALVAVEX_Tracking
{
	public static void Event(string inCategory, string inAction, string inLabel, int inValue = 0)
	{
		Console.WriteLine("[Tracking] event " + inCategory + " / " + inAction + " / " + inLabel + " / " + inValue);
	}
	
	public static void Page(string inPage)
	{
		Console.WriteLine("[Tracking] page " + inPage);
	}
	
	public static void SetDimension(int inIndex, string inValue)
	{
		Console.WriteLine("[Tracking] dimension " + inIndex + " = " + inValue);
	}
	
	public static void Timing(string inCategory, string inVariable, int inMilliseconds, string inLabel = null)
	{
		Console.WriteLine("[Tracking] timing " + inCategory + " / " + inVariable + " / " + inMilliseconds + " ms / " + inLabel);
	}
}
