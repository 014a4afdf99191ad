// Stand-in for the ads SDK: no ad is fetched or shown; each request is written to the console.
using System;

public static class CALVAVEX_Ads
{
	/// <summary>
	/// Preloads the interstitial of a placement.
	/// </summary>
	public static void CacheInterstitial(string inLocation)
	{
		Console.WriteLine("[Ads] cache interstitial " + inLocation);
	}
	
	/// <summary>
	/// Shows the interstitial of a placement, at most once every inMinIntervalSec seconds.
	/// </summary>
	public static void ShowInterstitial(string inLocation, float inMinIntervalSec = 0f)
	{
		Console.WriteLine("[Ads] show interstitial " + inLocation + " (every " + inMinIntervalSec + " s at most)");
	}
}
