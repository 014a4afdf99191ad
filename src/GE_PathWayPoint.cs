using UnityEngine;

/// <summary>
/// A run-time path node, copied from a GE_EditorWayPoint before the level node is destroyed.
/// </summary>
public class GE_PathWayPoint {
	public Vector3 nodePosition;
}
