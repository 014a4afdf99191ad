using UnityEngine;

/// <summary>
/// A fill bar, made from a prefab: fill is the child that grows upward from the bar's bottom
/// edge as the percentage rises; barWidth and barHeight are the full bar's size (w and h).
/// </summary>
public class MGVerticalPercentageBar : MGBaseObject
{
	public Transform fill;
	public float barWidth = 10f;
	public float barHeight = 100f;
	
	public override void init()
	{
		base.init();
		_w = barWidth;
		_h = barHeight;
	}
	
	/// <summary>
	/// Shows inP (0..1) of the bar filled.
	/// </summary>
	public void setPercentage(float inP)
	{
		float p = Mathf.Clamp01(inP);
		if (fill == null)
			return;
		Vector3 s = fill.localScale;
		fill.localScale = new Vector3(s.x, p, s.z);
		fill.localPosition = new Vector3(0, -barHeight * (1f - p) * 0.5f, -1f);
	}
}
