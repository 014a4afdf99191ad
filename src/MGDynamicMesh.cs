using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A batch of triangles rebuilt into one mesh every frame from the triangles still alive.
/// </summary>
public class MGDynamicMesh
{
	private List<MGDynamicTriangle> _triangles = new List<MGDynamicTriangle>();
	private Mesh _mesh;
	
	public MGDynamicMesh(Mesh inMesh)
	{
		_mesh = inMesh;
	}
	
	public void addTriangle(MGDynamicTriangle inTriangle)
	{
		_triangles.Add(inTriangle);
	}
	
	/// <summary>
	/// Ages every triangle by inSteps frame steps, drops the faded ones and rebuilds the mesh.
	/// </summary>
	public void update(float inSteps)
	{
		_triangles.RemoveAll(t => !t.age(inSteps));
		Vector3[] verts = new Vector3[_triangles.Count * 3];
		Color[] colors = new Color[verts.Length];
		int[] tris = new int[verts.Length];
		for (int i = 0; i < verts.Length; i++)
		{
			verts[i] = _triangles[i / 3].corners[i % 3];
			colors[i] = _triangles[i / 3].colors[i % 3];
			tris[i] = i;
		}
		_mesh.Clear();
		_mesh.vertices = verts;
		_mesh.colors = colors;
		_mesh.triangles = tris;
	}
}
