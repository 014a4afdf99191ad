using UnityEngine;
using Math = System.Math;

/// <summary>
/// Angle constants in radians, random helpers and conversions between angles and vectors. Angles
/// are measured from +x toward +y (or +z on the ground plane).
/// </summary>
public static class MathLib
{
	public const float R11 = (float)(Math.PI / 16);
	public const float R22 = (float)(Math.PI / 8);
	public const float R45 = (float)(Math.PI / 4);
	public const float R90 = (float)(Math.PI / 2);
	public const float R135 = (float)(Math.PI * 0.75);
	public const float R360 = (float)(Math.PI * 2);
	public static readonly float sqr2 = (float)Math.Sqrt(2);
	
	/// <summary>A random value from -1 to 1.</summary>
	public static float rsplit
	{
		get { return Random.value * 2f - 1f; }
	}
	
	/// <summary>True half of the time.</summary>
	public static bool maybe
	{
		get { return Random.value < 0.5f; }
	}
	
	public static float degreesToRadians(float inDegrees)
	{
		return inDegrees * (float)(Math.PI / 180);
	}
	
	public static float radiansToDegrees(float inRadians)
	{
		return inRadians * (float)(180 / Math.PI);
	}
	
	/// <summary>Direction from (x1, y1) to (x2, y2).</summary>
	public static float getRadians(float x1, float y1, float x2, float y2)
	{
		return (float)Math.Atan2(y2 - y1, x2 - x1);
	}
	
	/// <summary>Direction from inA to inB on the ground plane (x, z).</summary>
	public static float getXZVec3DiffRadians(Vector3 inA, Vector3 inB)
	{
		return getRadians(inA.x, inA.z, inB.x, inB.z);
	}
	
	/// <summary>Signed turn from inFrom to inTo, within -PI..PI.</summary>
	public static float getShortestAngleDiff(float inFrom, float inTo)
	{
		double d = (inTo - inFrom) % (Math.PI * 2);
		if (d > Math.PI) d -= Math.PI * 2;
		if (d < -Math.PI) d += Math.PI * 2;
		return (float)d;
	}
	
	public static Vector2 radiansToVector(float inRadians, float inLength)
	{
		return new Vector2((float)Math.Cos(inRadians) * inLength, (float)Math.Sin(inRadians) * inLength);
	}
	
	public static Vector3 radiansToXZVector3(float inRadians, float inLength)
	{
		return new Vector3((float)Math.Cos(inRadians) * inLength, 0, (float)Math.Sin(inRadians) * inLength);
	}
	
	public static int randomIntFromArray(int[] inArray)
	{
		return inArray[Random.Range(0, inArray.Length)];
	}
}
