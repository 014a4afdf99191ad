using UnityEngine;

/// <summary>
/// Solid level scenery. GE_GameMap bakes its soft shadow into the ground once at level load, using
/// the original* fields as scratch space.
/// </summary>
public class GE_BaseScenery : MonoBehaviour {
	public bool castShadow = true;
	/// <summary>
	/// When set, the shadow length follows the rendered height instead of shadowLengthMultiplyer.
	/// </summary>
	public bool autoAdjustShadow;
	public float shadowLengthMultiplyer = 1f;
	
	[HideInInspector]
	public Vector3 originalScale;
	[HideInInspector]
	public Vector3 originalPosition;
	[HideInInspector]
	public Material originalMaterial;
}
