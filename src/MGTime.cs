using UnityEngine;

/// <summary>
/// Frame times. deltaTime is game time: the engine frame time times GE_Main's base, engine, debug
/// and pause scales, so it stops while paused or frozen. The UI and unscaled values ignore those
/// scales. deltaP counts 60 fps frame steps; deltaN closes N% of a gap per frame step, at most all.
/// </summary>
public static class MGTime
{
	private static float gameScale
	{
		get
		{
			GE_Main main = GE_Main.instance;
			if (main == null)
				return 1f;
			return main.baseTimeScale * main.engineTimeScaleMultiplier * main.debugTimeScaleMultiplier * main.pauseTimeScaleMultiplyer;
		}
	}
	
	public static float deltaTime { get { return Time.deltaTime * gameScale; } }
	public static float deltaTimeUnscaled { get { return Time.deltaTime; } }
	public static float deltaTimeUI { get { return Time.deltaTime; } }
	public static float deltaP { get { return deltaTime * 60f; } }
	
	public static float delta10 { get { return ease(10, deltaP); } }
	public static float delta20 { get { return ease(20, deltaP); } }
	public static float delta25 { get { return ease(25, deltaP); } }
	public static float delta50 { get { return ease(50, deltaP); } }
	public static float delta25UI { get { return ease(25, deltaTimeUI * 60f); } }
	
	private static float ease(float inPercent, float inSteps)
	{
		return Mathf.Min(1f, inPercent * 0.01f * inSteps);
	}
}
