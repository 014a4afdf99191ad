/*
 * A world-map level pin that holds its map name, pin position, unlock flag and tech value. In the
 * Unity editor it draws a red gizmo line to the object that unlocks it.
 */
using UnityEngine;

public class UIO_WorldMapLevelMarker : MGBaseObject
{
	public	string		mapName		= string.Empty;
	public	Vector3		pinCoordinate;
	public	bool		unlocked;
	public	int			techUnlock;
	
	public	GameObject	unlockedBy;
	
	public UIO_WorldMapLevelMarker()
	{
	}
	
	public override void init()
	{
		base.init();
	}
	
	
	void OnDrawGizmos()
	{
		if (unlockedBy != null)
		{
			Gizmos.color	= Color.red;
			Gizmos.DrawLine(transform.position, unlockedBy.transform.position);
		}
	}

	public override void Update()
	{
		base.Update();
	}
}
