using UnityEngine;

/// <summary>
/// Screen-shape numbers for layout. The UI is 768 units tall; its width follows the screen's
/// aspect, 1024 on a 4:3 screen.
/// </summary>
public static class MGDeviceData
{
	public const float BASE_WIDTH = 1024f;
	public const float BASE_HEIGHT = 768f;
	
	/// <summary>Extra UI scale by device class; 1 everywhere here.</summary>
	public static float uiScale = 1f;
	
	public static float ratioAdjustedBaseWidth()
	{
		return BASE_HEIGHT * Screen.width / Screen.height;
	}
	
	public static float ratioAdjustedHalfWidth()
	{
		return ratioAdjustedBaseWidth() * 0.5f;
	}
	
	/// <summary>Aspect relative to 4:3; 1 at the reference shape.</summary>
	public static float ratioMultiplier()
	{
		return ratioAdjustedBaseWidth() / BASE_WIDTH;
	}
	
	/// <summary>Share of width beyond 4:3; 0 at the reference shape.</summary>
	public static float ratioSurplusP()
	{
		return ratioMultiplier() - 1f;
	}
}
