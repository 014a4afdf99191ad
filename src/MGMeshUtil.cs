using UnityEngine;

/// <summary>
/// Tints meshes through their vertex colours. The colour replaces every vertex colour, alpha
/// included; meshes without vertex colours are left alone.
/// </summary>
public static class MGMeshUtil
{
	public static void setMeshColor(MeshFilter inMeshFilter, Color inColor)
	{
		Mesh mesh = inMeshFilter.mesh;
		if (mesh == null)
			return;
		Color[] colors = mesh.colors;
		if (colors == null || colors.Length == 0)
			return;
		for (int i = 0; i < colors.Length; i++)
			colors[i] = inColor;
		mesh.colors = colors;
	}
	
	/// <summary>
	/// Tints the mesh on inObj only. inFlag has no effect.
	/// </summary>
	public static void setMeshColorOnGameObject(GameObject inObj, Color inColor, bool inFlag = false)
	{
		MeshFilter mf = inObj.GetComponent<MeshFilter>();
		if (mf != null)
			setMeshColor(mf, inColor);
	}
	
	/// <summary>
	/// Tints every mesh in inObj's hierarchy, text included. inFlag has no effect.
	/// </summary>
	public static void setRecursiveMeshColorOnAllObjectsIn(GameObject inObj, Color inColor, bool inFlag = false)
	{
		foreach (MeshFilter mf in inObj.GetComponentsInChildren<MeshFilter>())
			setMeshColor(mf, inColor);
	}
}
