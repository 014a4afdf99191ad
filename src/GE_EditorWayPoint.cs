using UnityEngine;

/// <summary>
/// A path node placed in a level prefab. Nodes form a singly linked chain from a wpBaseNodes entry;
/// the chain must not loop, because GE_GameMap follows it recursively.
/// </summary>
public class GE_EditorWayPoint : MonoBehaviour {
	public GE_EditorWayPoint nextNode;
}
