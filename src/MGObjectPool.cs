using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A fixed set of objects reused instead of created: idle members are inactive under container,
/// and a member that destructs comes back here instead of being destroyed.
/// </summary>
public class MGObjectPool
{
	private GameObject _container;
	private List<MGBaseObject> _objects = new List<MGBaseObject>();
	
	public MGObjectPool()
	{
		_container = new GameObject("MGObjectPool");
	}
	
	public GameObject container
	{
		get { return _container; }
	}
	
	public void addObjectToPool(MGBaseObject inObj)
	{
		_objects.Add(inObj);
		inObj.pool = this;
		returnObject(inObj);
	}
	
	/// <summary>
	/// An idle member, activated, or null when every member is in use.
	/// </summary>
	public T getAvailableObject<T>() where T : MGBaseObject
	{
		foreach (MGBaseObject obj in _objects)
		{
			if (obj != null && !obj.gameObject.activeSelf)
			{
				obj.gameObject.SetActive(true);
				return obj as T;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Makes inObj idle again, back under container with its animation stopped.
	/// </summary>
	public void returnObject(MGBaseObject inObj)
	{
		inObj.transform.parent = _container.transform;
		inObj.framerate = 0;
		inObj.setCurrentFrame(0);
		inObj.gameObject.SetActive(false);
	}
}
