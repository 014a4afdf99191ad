using UnityEngine;

/// <summary>
/// Optional settings of a build point in a level's towerPlacements container. A build point without
/// this component reveals itself; one with it waits for handleCustomDeploy(identifierName) unless
/// it is deployed by default with a prebuilt turret.
/// </summary>
public class GE_TowerPlacement : MonoBehaviour {
	public string identifierName = string.Empty;
	public bool deployedByDefault;
	public GE_GameConst.towerArchType prebuiltTowerType = GE_GameConst.towerArchType.unused_empty;
	public int prebuiltLevel = 1;
	/// <summary>
	/// Health of the prebuilt turret, 0..1.
	/// </summary>
	public float prebuiltHealthP = 1f;
}
