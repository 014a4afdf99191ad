using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Registry of every unit in a level: spawning, enemy paths, selection, ability targeting, map
/// taps (select, move heroes, aim a prepped ability) and spatial queries. Dead units leave the
/// lists on the next Update, so killing inside a loop over a list is safe.
/// </summary>
public class GE_SubSys_UnitManager : MGSubSystem
{
	private static GE_SubSys_UnitManager _instance;

	private List<GE_BaseUnit> _heroes = new List<GE_BaseUnit>();
	private List<GE_BaseUnit> _enemies = new List<GE_BaseUnit>();
	private List<GE_BaseUnit> _towers = new List<GE_BaseUnit>();
	private List<GE_BaseUnit> _vehicles = new List<GE_BaseUnit>();
	private List<GE_BaseUnit> _villains = new List<GE_BaseUnit>();
	private GE_HeroCorpHQ _hq;
	private List<List<GE_PathWayPoint>> _paths = new List<List<GE_PathWayPoint>>();
	private bool _pathOpen;

	private List<GE_BaseUnit> _selectedUnits = new List<GE_BaseUnit>();
	private GE_BaseUnit _selectedEnemy;
	private GE_BaseActiveAbility _preppedAbility;

	// Map taps: a press that moves under 20 pixels and starts off the HUD's touch areas.
	private Vector3 _downPosition;
	private bool _downOnMap;

	public override void init(MGCoreSystem inParentSystem)
	{
		// Set before base.init so the instance is ready for anything init reaches.
		_instance = this;
		base.init(inParentSystem);
	}

	public static GE_SubSys_UnitManager instance
	{
		get { return _instance; }
	}

	/// <summary>
	/// Clears every unit, path and selection between levels.
	/// </summary>
	public override void reset()
	{
		clearPreppedAbility();
		deselectUnits();
		_selectedEnemy = null;
		destructList(_heroes);
		destructList(_enemies);
		destructList(_towers);
		destructList(_vehicles);
		destructList(_villains);
		if(_hq != null)
			_hq.destruct();
		_hq = null;
		_paths.Clear();
		_pathOpen = false;
		_downOnMap = false;
	}

	private void destructList(List<GE_BaseUnit> inList)
	{
		for(int i = 0; i < inList.Count; i++)
		{
			if(inList[i] != null && !inList[i].isRemoved)
				inList[i].destruct();
		}
		inList.Clear();
	}

	#region lists
	public List<GE_BaseUnit> getHeroes() { return _heroes; }
	public List<GE_BaseUnit> getEnemies() { return _enemies; }
	public List<GE_BaseUnit> getTowers() { return _towers; }
	public List<GE_BaseUnit> getVillains() { return _villains; }
	public GE_HeroCorpHQ getHQ() { return _hq; }
	#endregion

	#region spawning
	/// <summary>
	/// Editor nodes arrive in chain order; a node without a next node closes its path, whose
	/// index is the pathID enemies are spawned with.
	/// </summary>
	public void addWaypoint(GE_EditorWayPoint inWaypoint)
	{
		if(!_pathOpen)
		{
			_paths.Add(new List<GE_PathWayPoint>());
			_pathOpen = true;
		}
		GE_PathWayPoint wp = new GE_PathWayPoint();
		wp.nodePosition = new Vector3(inWaypoint.transform.position.x, 0f, inWaypoint.transform.position.z);
		_paths[_paths.Count - 1].Add(wp);
		if(inWaypoint.nextNode == null)
			_pathOpen = false;
	}

	/// <summary>
	/// Creates an enemy at the first node of path inPathID (with no such path it roams).
	/// </summary>
	public GE_BaseEnemy spawnEnemyFromPrefab(Transform inPrefab, int inPathID)
	{
		GE_BaseEnemy enemy = createTypedObjectFromPrefab<GE_BaseEnemy>(inPrefab);
		enemy.pathID = inPathID;
		if(enemy.customGibList != null)
			enemy.updateGibListFromPrefab();
		if(inPathID >= 0 && inPathID < _paths.Count && _paths[inPathID].Count > 0)
		{
			enemy.waypoints = _paths[inPathID];
			enemy.jumptoWP(0);
		}
		_enemies.Add(enemy);
		return enemy;
	}

	/// <summary>
	/// The hero stays hidden until its deployment calls finaliseDeploy.
	/// </summary>
	public GE_BaseHero spawnHeroFromPrefab(Transform inPrefab)
	{
		GE_BaseHero hero = createTypedObjectFromPrefab<GE_BaseHero>(inPrefab);
		hero.gameObject.SetActive(false);
		_heroes.Add(hero);
		return hero;
	}

	public GE_BaseHero spawnVillainFromPrefab(Transform inPrefab)
	{
		GE_BaseHero villain = createTypedObjectFromPrefab<GE_BaseHero>(inPrefab);
		_villains.Add(villain);
		return villain;
	}

	public GE_BaseTower spawnTowerFromPrefab(Transform inPrefab)
	{
		GE_BaseTower tower = createTypedObjectFromPrefab<GE_BaseTower>(inPrefab);
		_towers.Add(tower);
		return tower;
	}

	public GE_HeroCorpHQ spawnHQ(Transform inPrefab)
	{
		_hq = createTypedObjectFromPrefab<GE_HeroCorpHQ>(inPrefab);
		return _hq;
	}

	public GE_BaseHCIVehicle spawnHCIVehicle(Transform inPrefab, Vector3 inPosition)
	{
		GE_BaseHCIVehicle vehicle = createTypedObjectFromPrefab<GE_BaseHCIVehicle>(inPrefab);
		vehicle.setPosition(inPosition);
		_vehicles.Add(vehicle);
		return vehicle;
	}

	/// <summary>
	/// A second copy of the hero, beside it, that fights on its own and leaves no record when it
	/// dies.
	/// </summary>
	public void createScientistCloneOf(GE_BaseHero inHero, bool inDeployNow)
	{
		GE_BaseHero clone = spawnHeroFromPrefab(OTTTDAssets.instance.getHeroTransformByName(inHero.datafile.heroClass.ToString()));
		clone.isClone = true;
		clone.UnitName = inHero.UnitName;
		clone.datafile = inHero.datafile;
		clone.setUnitHealth(inHero.healthBase);
		clone.initEquipment();
		clone.transform.localScale = inHero.transform.localScale;
		clone.setPosition(inHero.transform.position + new Vector3(60f, 0f, -60f));
		if(inDeployNow)
			clone.finaliseDeploy();
	}
	#endregion

	#region selection and abilities
	public List<GE_BaseUnit> getSelectedUnits() { return _selectedUnits; }
	public GE_BaseUnit getSelectedEnemy() { return _selectedEnemy; }

	/// <summary>
	/// Adds the unit to the selection.
	/// </summary>
	public void selectUnit(GE_BaseUnit inUnit)
	{
		if(inUnit == null || _selectedUnits.Contains(inUnit))
			return;
		inUnit.setSelected(true);
		_selectedUnits.Add(inUnit);
		GE_GameMap.instance.setSelectionRingScale(Vector3.one * inUnit.selectionRingScale);
		GE_BaseHero hero = inUnit as GE_BaseHero;
		if(hero != null)
			hero.triggerAwaitingOrderSound();
	}

	public void deselectUnits()
	{
		for(int i = 0; i < _selectedUnits.Count; i++)
		{
			if(_selectedUnits[i] != null)
				_selectedUnits[i].setSelected(false);
		}
		_selectedUnits.Clear();
	}

	/// <summary>
	/// Readies a charged ability for its target tap; the same ability again cancels it.
	/// </summary>
	public void prepAbility(GE_BaseActiveAbility inAbility)
	{
		if(inAbility == _preppedAbility)
		{
			clearPreppedAbility();
			return;
		}
		if(inAbility.timerP < 1f)
			return;
		clearPreppedAbility();
		_preppedAbility = inAbility;
		inAbility.prepActiveEffect();
	}

	public GE_BaseActiveAbility getPreppedAbility()
	{
		if(_preppedAbility != null && !_preppedAbility.activeEffectIsPrepped)
			_preppedAbility = null;
		return _preppedAbility;
	}

	public void clearPreppedAbility()
	{
		GE_BaseActiveAbility ab = _preppedAbility;
		_preppedAbility = null;
		if(ab != null && ab.activeEffectIsPrepped)
			ab.cancelPrep();
	}
	#endregion

	#region spatial queries
	/// <summary>
	/// Walkable means ground lies under the point as seen from the map camera.
	/// </summary>
	public bool validateTargetMovePosition(Vector3 inLocation)
	{
		Vector3 wc;
		return GE_GameMap.instance.getGroundCoordinateFromScreenInput(GE_GameMap.instance.mapCamera.WorldToScreenPoint(inLocation), out wc);
	}

	private GE_BaseUnit closestOnScreen(List<GE_BaseUnit> inList, Vector3 inScreenPosition, GE_BaseUnit inBest, ref float ioBestDist)
	{
		Camera cam = GE_GameMap.instance.mapCamera;
		float zoomMod = GE_GameMap.instance.getHitRadiusModiferFromZoomLevel();
		for(int i = 0; i < inList.Count; i++)
		{
			GE_BaseUnit u = inList[i];
			if(u == null || u.isDead || u.isRemoved || !u.gameObject.activeSelf)
				continue;
			Vector3 s = cam.WorldToScreenPoint(u.transform.position + u.hitSelectionOffset);
			float d = (new Vector3(s.x, s.y, 0f) - new Vector3(inScreenPosition.x, inScreenPosition.y, 0f)).sqrMagnitude;
			if(d < u.hitSelectionRadius * zoomMod * zoomMod && d < ioBestDist)
			{
				ioBestDist = d;
				inBest = u;
			}
		}
		return inBest;
	}

	/// <summary>
	/// The hero, tower or HQ under a screen position, or null.
	/// </summary>
	public GE_BaseUnit findUnitAtScreenPosition(Vector3 inScreenPosition)
	{
		float best = float.MaxValue;
		GE_BaseUnit u = closestOnScreen(_heroes, inScreenPosition, null, ref best);
		u = closestOnScreen(_towers, inScreenPosition, u, ref best);
		if(_hq != null)
			u = closestOnScreen(new List<GE_BaseUnit> { _hq }, inScreenPosition, u, ref best);
		return u;
	}

	public GE_BaseUnit findEnemyByScreenPosition(Vector3 inScreenPosition)
	{
		float best = float.MaxValue;
		return closestOnScreen(_enemies, inScreenPosition, null, ref best);
	}

	private GE_BaseUnit closestInRadius(List<GE_BaseUnit> inList, Vector3 inLocation, float inRadius, GE_BaseUnit inExclude, GE_BaseUnit inBest, ref float ioBestDist)
	{
		Vector3 p = new Vector3(inLocation.x, 0f, inLocation.z);
		for(int i = 0; i < inList.Count; i++)
		{
			GE_BaseUnit u = inList[i];
			if(u == null || u == inExclude || u.isDead || u.isRemoved)
				continue;
			float d = (u.groundPosition - p).sqrMagnitude;
			if(d < inRadius * inRadius && d < ioBestDist)
			{
				ioBestDist = d;
				inBest = u;
			}
		}
		return inBest;
	}

	public GE_BaseUnit getClosestEnemyToLocationWithMaxRadius(Vector3 inLocation, float inRadius, GE_BaseUnit inExclude = null)
	{
		float best = float.MaxValue;
		return closestInRadius(_enemies, inLocation, inRadius, inExclude, null, ref best);
	}

	/// <summary>
	/// Closest hero or tower, other than inExclude.
	/// </summary>
	public GE_BaseUnit getClosestHCAllyToLocationWithMaxRadius(Vector3 inLocation, float inRadius, GE_BaseUnit inExclude)
	{
		float best = float.MaxValue;
		GE_BaseUnit u = closestInRadius(_heroes, inLocation, inRadius, inExclude, null, ref best);
		return closestInRadius(_towers, inLocation, inRadius, inExclude, u, ref best);
	}

	public GE_BaseUnit getClosestTowerToLocationWithMaxRadius(Vector3 inLocation, float inRadius, GE_BaseUnit inExclude)
	{
		float best = float.MaxValue;
		return closestInRadius(_towers, inLocation, inRadius, inExclude, null, ref best);
	}

	/// <summary>
	/// Deals each damage type to every enemy within inRadius, full at the centre and down to half
	/// at the edge when inFalloff is set.
	/// </summary>
	public void dealEnemySplashDamageAtLocation(Vector3 inLocation, float inPhysical, float inEnergy, float inFire, float inRadius, GE_BaseUnit inSource, bool inFalloff, bool inShake)
	{
		Vector3 p = new Vector3(inLocation.x, 0f, inLocation.z);
		for(int i = 0; i < _enemies.Count; i++)
		{
			GE_BaseUnit u = _enemies[i];
			if(u == null || u.isDead)
				continue;
			float d = (u.groundPosition - p).magnitude;
			if(d >= inRadius)
				continue;
			float f = inFalloff ? 1f - 0.5f * d / inRadius : 1f;
			u.dealDamageOfEachType(inPhysical * f, inEnergy * f, inFire * f, inSource);
		}
		if(inShake)
			GE_GameMap.instance.shakeCamera(10f);
	}
	#endregion

	#region map input
	/// <summary>
	/// A prepped ability takes the tap as its target. Otherwise a tapped hero, tower or HQ becomes
	/// the only selection, a tapped enemy is shown, and a ground tap moves the selected heroes
	/// there (spread 40 apart) or clears the selection.
	/// </summary>
	private void handleMapTap(Vector3 inScreenPosition)
	{
		Vector3 ground;
		bool onGround = GE_GameMap.instance.getGroundCoordinateFromScreenInput(inScreenPosition, out ground);
		GE_BaseActiveAbility ab = getPreppedAbility();
		if(ab != null)
		{
			ab.executeActiveEffect(ground, inScreenPosition);
			getPreppedAbility();
			return;
		}
		GE_BaseUnit unit = findUnitAtScreenPosition(inScreenPosition);
		if(unit != null)
		{
			deselectUnits();
			selectUnit(unit);
			return;
		}
		_selectedEnemy = findEnemyByScreenPosition(inScreenPosition);
		if(_selectedEnemy != null)
			return;
		int moved = 0;
		for(int i = 0; i < _selectedUnits.Count; i++)
		{
			GE_BaseHero hero = _selectedUnits[i] as GE_BaseHero;
			if(hero != null && onGround && hero.canMove)
			{
				hero.targetPosition = new Vector3(ground.x + (moved % 3 - 1) * 40f, 0f, ground.z + (moved / 3) * 40f);
				if(moved == 0)
					hero.triggerReceiveOrderSound();
				moved++;
			}
		}
		if(moved == 0)
			deselectUnits();
	}

	private void updateInput()
	{
		if(GE_Main.instance.isPaused())
			return;
		Vector3 pos = Input.mousePosition;
		bool down = Input.GetMouseButtonDown(0);
		bool up = Input.GetMouseButtonUp(0);
		if(Input.touchCount == 1)
		{
			Touch t = Input.GetTouch(0);
			pos = new Vector3(t.position.x, t.position.y, 0f);
			down = t.phase == TouchPhase.Began;
			up = t.phase == TouchPhase.Ended;
		}
		if(down)
		{
			_downPosition = pos;
			_downOnMap = UI_Screen_Gameplay.instance.hitTest(pos) == null;
		}
		if(up && _downOnMap && (pos - _downPosition).sqrMagnitude < 400f)
		{
			_downOnMap = false;
			handleMapTap(_downPosition);
		}
	}
	#endregion

	/// <summary>
	/// Drops dead and destroyed units from the lists (dead enemies and vehicles are destroyed),
	/// then handles map taps.
	/// </summary>
	public override void Update()
	{
		purge(_enemies, true);
		purge(_vehicles, true);
		purge(_villains, true);
		purge(_heroes, false);
		purge(_towers, false);
		for(int i = _selectedUnits.Count - 1; i >= 0; i--)
		{
			if(_selectedUnits[i] == null || _selectedUnits[i].isDead || _selectedUnits[i].isRemoved)
				_selectedUnits.RemoveAt(i);
		}
		if(_selectedEnemy != null && (_selectedEnemy.isDead || _selectedEnemy.isRemoved))
			_selectedEnemy = null;
		if(_heroes.Count + _towers.Count > 0)
			updateInput();
	}

	private void purge(List<GE_BaseUnit> inList, bool inDestruct)
	{
		for(int i = inList.Count - 1; i >= 0; i--)
		{
			GE_BaseUnit u = inList[i];
			if(u == null || u.isRemoved)
				inList.RemoveAt(i);
			else if(u.isDead && (inDestruct || u is GE_BaseHero))
			{
				inList.RemoveAt(i);
				if(inDestruct)
					u.destruct();
			}
		}
	}
}
