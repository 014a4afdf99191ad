using UnityEngine;

/// <summary>
/// A module owned by a core system, made by MGCoreSystem.addSubSystem, which links it to its core
/// before init. Objects it makes are linked to it and to its core, and both remember them for
/// destructObjects(), so a core's teardown reaches them.
/// </summary>
public class MGSubSystem : MGBaseObject
{
	public virtual void init(MGCoreSystem inParentSystem)
	{
		_parentSystem = inParentSystem;
		base.init();
	}
	
	public virtual void reset()
	{
	}
	
	/// <summary>
	/// An object drawing a batch of triangles with inMaterial; getDynamicMeshObj() holds the batch.
	/// </summary>
	public MGBaseObject createDynamicMesh(string inName, Material inMaterial)
	{
		GameObject go = new GameObject(inName);
		Mesh mesh = new Mesh();
		go.AddComponent<MeshFilter>().mesh = mesh;
		go.AddComponent<MeshRenderer>().sharedMaterial = inMaterial;
		MGBaseObject obj = go.AddComponent<MGBaseObject>();
		obj.dynamicMesh = new MGDynamicMesh(mesh);
		return addCreatedObject(obj, true);
	}
}
