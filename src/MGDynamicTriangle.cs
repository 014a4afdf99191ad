using UnityEngine;

/// <summary>
/// One world-space triangle with a colour per corner. It stays inLinger frame steps, then its
/// colours are multiplied by inFadeBy each step until they are negligible.
/// </summary>
public class MGDynamicTriangle
{
	public Vector3[] corners;
	public Color[] colors;
	public float linger;
	public float fadeBy;
	
	public MGDynamicTriangle(Vector3 a, Vector3 b, Vector3 c, Color colA, Color colB, Color colC, float inLinger, float inFadeBy)
	{
		corners = new Vector3[] { a, b, c };
		colors = new Color[] { colA, colB, colC };
		linger = inLinger;
		fadeBy = inFadeBy;
	}
	
	/// <summary>
	/// Ages the triangle by inSteps frame steps; false once it has faded out.
	/// </summary>
	public bool age(float inSteps)
	{
		if (linger > 0)
		{
			linger -= inSteps;
			return true;
		}
		float f = (float)System.Math.Pow(fadeBy, inSteps);
		bool visible = false;
		for (int i = 0; i < 3; i++)
		{
			colors[i] = colors[i] * f;
			if (colors[i].a > 0.01f || colors[i].r + colors[i].g + colors[i].b > 0.01f)
				visible = true;
		}
		return visible;
	}
}
