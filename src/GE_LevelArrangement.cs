using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Root component of a level prefab (Resources/assets/gameLevels/&lt;prefabName&gt;). It holds the
/// layout that GE_GameMap.loadMapAndMission builds the level from: ground, paths, build points,
/// HQ and hero spawn points, named nodes and scenery.
/// </summary>
public class GE_LevelArrangement : MGBaseObject {
	/// <summary>
	/// Music name; empty means the default horror music.
	/// </summary>
	public string musicOverride = string.Empty;
	public GE_GameMap.GROUND_CONFIG_PROFILE groundConfig;
	public GE_GameMap.GROUND_TEXTURE groundTexture;
	
	/// <summary>
	/// 0 is fully zoomed out, 1 fully in.
	/// </summary>
	public float initialCameraZoom;
	public GameObject initialCameraTarget;
	
	/// <summary>
	/// Ground tiles, x-major (index = x * height + y); at least width × height of groundConfig.
	/// </summary>
	public List<GameObject> groundList = new List<GameObject>();
	public List<GameObject> groundDecals = new List<GameObject>();
	
	/// <summary>
	/// Its GE_BaseScenery children are the solid scenery.
	/// </summary>
	public GameObject solidCollidersContainer;
	
	/// <summary>
	/// The first node of each enemy path; path i starts at wpBaseNodes[i].
	/// </summary>
	public List<GameObject> wpBaseNodes = new List<GameObject>();
	public GameObject towerPlacements;
	public GameObject heroPlacements;
	public GameObject namedPositionalNodesContainer;
	public GameObject hqPLacement;
	
	public GE_GameConst.towerArchType hqDefenseType = GE_GameConst.towerArchType.unused_empty;
	public int hqDefenseLevel = 1;
	
	public GE_HeroDataFile.ENUM_HeroClass recommendedHeroA = GE_HeroDataFile.ENUM_HeroClass.UNUSED;
	public GE_HeroDataFile.ENUM_HeroClass recommendedHeroB = GE_HeroDataFile.ENUM_HeroClass.UNUSED;
	public GE_HeroDataFile.ENUM_HeroClass recommendedHeroC = GE_HeroDataFile.ENUM_HeroClass.UNUSED;
	
	public IEnumerable<GE_BaseScenery> getSolidScenery() {
		return solidCollidersContainer.GetComponentsInChildren<GE_BaseScenery>();
	}
	
	public IEnumerable<GameObject> getGroundDecals() {
		return groundDecals;
	}
	
	/// <summary>
	/// The dimension the ground belongs to, upper case, as in "STEAMCRUST DIMENSION LOCATED".
	/// </summary>
	public string GetWorldName() {
		switch (groundTexture) {
			case GE_GameMap.GROUND_TEXTURE.horror:
				return "NIGHTMARE";
			case GE_GameMap.GROUND_TEXTURE.steamCrust:
				return "STEAMCRUST";
			default:
				return groundTexture.ToString().ToUpper();
		}
	}
}
