/*
 * Runs one map session as a singleton core system. init creates the unit, FX and mission
 * subsystems and pools of constant-force fields. loadMapAndMission then builds a level
 * arrangement: it turns editor waypoints, tower placements and the HQ placement into units with
 * delayed deployments, and it bakes ground decals and scenery shadows into one render texture per
 * ground tile. Each Update moves selection rings and the range display, eases and clamps the
 * camera, bakes debris into the ground textures, and runs the hero-down slow motion. Scripted
 * tutorial and boss steps arrive as string names through handleEngineEvent and
 * getWaitConditionMet, and clearMap releases what loadMapAndMission built, so the two are used as
 * a pair for each level.
 */
using UnityEngine;

using System.Collections.Generic;

public class GE_GameMap : MGCoreSystem {
    /// <summary>
    /// Assigned at the start of init and read through the static instance property, so it is null
    /// until init has run.
    /// </summary>
    private static GE_GameMap _instance;
    /// <summary>
    /// Set at the very end of init; Update returns at once while it is false, so no frame logic
    /// runs against lists or subsystems that do not exist yet.
    /// </summary>
    private bool initialised;

    /// <summary>
    /// Running clock summed from MGTime.deltaTime in every Update; it drives the blink pattern of
    /// the pan drag hint and wraps to zero if it ever reaches float.MaxValue.
    /// </summary>
    public float timeSig;
    /// <summary>
    /// Grows only while GE_Main reports a running mission and is set back to zero at the end of
    /// loadMapAndMission.
    /// </summary>
    public float MissionDuration { get; private set; }
    /// <summary>
    /// Counts taps that land within 25 units of _levelCheatLoc on level 0; handleUp acts only when
    /// the count equals exactly 20, so later taps do nothing more.
    /// </summary>
    private float _levelUnlockCheatNum;
    private Vector3 _levelCheatLoc = new Vector3(-54f, 0f, 251f);
    /// <summary>
    /// Number of frames still owed a shrapnel burst at _levelCheatLoc; set to 1000 by the tap
    /// counter, lowered by one per Update and zeroed by clearMap.
    /// </summary>
    private float _levelCheatGibNum;
    /// <summary>
    /// The restore timer counts Update calls, not seconds: after setGroundRestoreNeeded, the
    /// sixteenth Update pushes it past 15 and restores the ground textures.
    /// </summary>
    private bool _groundRestoreNeeded;
    private float _groundRestoreTimer;
    /// <summary>
    /// 0 on a loss, and on a win 1, 2 or 3 by HQ health, set in checkMissionParameters before the
    /// rewards are worked out.
    /// </summary>
    public int Rating { get; protected set; }
    /// <summary>
    /// These three reward values are written only by CalculateWinnings and then paid out or shown
    /// by checkMissionParameters.
    /// </summary>
    public int XpToGive { get; protected set; }
    public int CoinsToGive { get; protected set; }
    public int GemsToGive { get; protected set; }
    /// <summary>
    /// shadowMaterial gets the RGBA of shadowColor in init and is swapped onto each shadow-casting
    /// scenery renderer during renderEnvironmentalShadows, then swapped back.
    /// </summary>
    public Material shadowBasic;
    public Material shadowMaterial;
    public Color shadowColor;
    /// <summary>
    /// _mapScaleCurrent is pushed up and down by pinch and mouse wheel and clamped to this min and
    /// max; loadMapAndMission starts it at 1.11, inside that range.
    /// </summary>
    private float _mapScaleMin = 0.51f;
    private float _mapScaleMax = 1.21f;
    private float _mapScaleCurrent = 1;
    /// <summary>
    /// Overwritten with _mapZoomLevel at every updateCamera, so it always matches the ground
    /// profile's zoom distance once a frame has run.
    /// </summary>
    private float _mapScaleDistanceRange = 1350;
    /// <summary>
    /// Starts each level at the mission's startingCash and is clamped at zero by spendBuildMoney,
    /// so it does not go negative through that path.
    /// </summary>
    private int _buildMoney = 0;

    /// <summary>
    /// Picks the ground tile grid as width by height in loadMapAndMission; each tile gets its own
    /// render texture, bake material and bake cameras, and each profile sets its own camera limits
    /// and zoom distance.
    /// </summary>
    public enum GROUND_CONFIG_PROFILE {
        // 1024 tiles
        small2x2,
        square3x3,
        tall2x4,
        wide4x2,
    };

    /// <summary>
    /// Selects which ground prefab is baked first into the tiles; a value without a case falls back
    /// to the steamCrust prefab and logs an error.
    /// </summary>
    public enum GROUND_TEXTURE {
        steamCrust,
        horror,
        robo,
    };

    /// <summary>
    /// mapCamera is the gameplay camera moved by updateCamera; HUDOLCamera copies its position,
    /// rotation, clip planes and field of view at the end of each updateCamera so overlay objects
    /// line up with the map.
    /// </summary>
    public Camera mapCamera;
    public Camera HUDOLCamera;

    /// <summary>
    /// Once a boss-down event sets apocalypse mode, Update kills one random enemy roughly every
    /// second until none are left.
    /// </summary>
    private bool _enemyApocalypseMode;
    private float _enemyApocalypseTimer;
    /// <summary>
    /// Mirrors the last SetActive state given to the range display so Update calls SetActive only
    /// when the wanted state changes.
    /// </summary>
    private bool _unitRangeDisplayActive = true;
    /// <summary>
    /// Set to 0.4 whenever a focus runs; when the focused object is closer to screen centre than
    /// this fraction of half the screen on an axis, that axis's focus timer shrinks faster.
    /// </summary>
    private float _focusAdjustmentP = 1f;
    /// <summary>
    /// Maps each child name in the level's named-node container to its world position;
    /// Dictionary.Add throws if two children share a name.
    /// </summary>
    private Dictionary<string, Vector3> _namedPositionNodes;
    /// <summary>
    /// Identifier name to tower; only the first tower with a given identifier is stored, later
    /// duplicates are skipped.
    /// </summary>
    private Dictionary<string, GE_BaseTower> _identifiableTowers;
    /// <summary>
    /// In tutorial mode loadMapAndMission spawns no HQ and starts the mission at once, the HQ
    /// arrives later through the tutorialEvent_HQInbound event, and event F adds hero cards itself.
    /// </summary>
    public bool tutorialMode = false;
    /// <summary>
    /// Sum of absolute world X and Z pan movement since the map loaded;
    /// tutorialCondition_camControl passes once the two together exceed 800.
    /// </summary>
    float _panDiffTotalX;
    float _panDiffTotalZ;
    /// <summary>
    /// HQ placement position flattened to y = 0; used for the normal HQ spawn and for the
    /// tutorial's scripted HQ arrival.
    /// </summary>
    private Vector3 _hqPosition;
    public GameObject groundCollider;
    public GameObject selectionRing;
    private MGBaseObject _unitRangeDisplay;

    public GameObject groundDecals;

    /// <summary>
    /// Parallel per-tile lists filled in the same x-then-y order, so index i in the textures,
    /// materials and bake cameras all belong to the same ground tile.
    /// </summary>
    private List<RenderTexture> _rttGroundTextures;
    private List<Material> _rttGroundMaterials;	
    private List<Camera> _rttCameras;
    private List<Camera> _shadowCameras;
    private List<MGBaseObject> _groundBakeArray;
    private List<GameObject> _prefabDecalArray;
	/// <summary>
	/// CPU copies of the ground render textures made by StoreGroundTexturesInBmp;
	/// RestoreGroundTexturesFromBmp blits them back, destroys them and sets this to null.
	/// </summary>
	private Texture2D[] _unfocusTextures;
    /// <summary>
    /// Deployment IDs held back as a one-time aid; Update fires them all once the HQ drops under
    /// half health, then clears the list.
    /// </summary>
    private List<string> _handHoldDeployments = new List<string>();
    private List<UIO_HUDMapMarker> _mapMarkers = new List<UIO_HUDMapMarker>();
    /// <summary>
    /// Debris waiting to be baked into the ground; renderGibs renders one tile per tick and removes
    /// each entry once its groundRenderCount falls below 1.
    /// </summary>
    private List<GE_DynamicGroundRenderable> _debrisBakeArray;
    /// <summary>
    /// Countdown to the next debris bake; it starts at zero, so the first bake happens on the first
    /// frame debris is queued, and then every 0.5 seconds.
    /// </summary>
    private float _debrisBakeTimer;
    /// <summary>
    /// Tile index of the next debris bake, cycling round-robin through the tiles.
    /// </summary>
    private int _debrisBakeIndex;
    private List<MGBaseObject> _selectionRings;
    private List<GE_BaseScenery> _solidScenery;
    /// <summary>
    /// Every delayed deployment made for towers, heroes and tower installs; handleCustomDeploy
    /// scans it by deploymentID, and the HQ deployment is not added.
    /// </summary>
    private List<GE_DelayedDeployment> _delayedTowerPlacements;
    /// <summary>
    /// Summed by giveXP and reset to zero when a map loads.
    /// </summary>
    private int _pendingXP;
    private bool wonLevel;
    /// <summary>
    /// While panning, _panFrom holds the ground point under the finger; updateCamera refreshes it
    /// after moving the camera so each frame's delta covers only new finger motion.
    /// </summary>
    private bool _panMap;
    private Vector3 _panFrom;

    /// <summary>
    /// Focus state set by targetCameraOnObject: the two values are per-axis countdowns in seconds
    /// and also cap how hard the camera is pulled toward _focusObj.
    /// </summary>
    private float _focusValX;
    private float _focusValY;
    private Vector3 _focusCamPosition;
    private MGBaseObject _focusObj;
    /// <summary>
    /// The target is where input and focus want the camera over the ground; the current position
    /// eases toward the target plus a zoom offset each frame.
    /// </summary>
    private Vector3 _targetCamPosition;
    private Vector3 _currentCamPosition;

    /// <summary>
    /// Tutorial drag-hint sprite; it blinks in Update and is destroyed when the pan condition
    /// passes.
    /// </summary>
    MGBaseObject _panDragHint;

    private Vector3 _selectionRingScale = Vector3.one;

    private GE_SubSys_UnitManager _unitManager;
    private GE_SubSys_MissionManager _missionManager;
    private GE_SubSys_FXManager _fxManager;
    /// <summary>
    /// Distance the camera backs away at zoom 0; the ground profile sets 3170 or 4200, and
    /// updateCamera copies it into _mapScaleDistanceRange.
    /// </summary>
    private float _mapZoomLevel = 3000;
    /// <summary>
    /// 0 is fully zoomed out and 1 fully zoomed in; setters and input clamp it to that range, and
    /// updateCamera caps it further by performance setting.
    /// </summary>
    private float _cameraZoomLevel;
    /// <summary>
    /// Screen point and ground point under the last pinch or wheel zoom; the flag tells the next
    /// updateCamera to shift the camera so that ground point stays under the screen point.
    /// </summary>
    private Vector2 _screenCentroid;
    private Vector3 _worldZoomCentroid;
    private bool _applyCorrectionForZoomCentroid;
    /// <summary>
    /// Shake state: shakeCamera sets the amplitude, and updateCamera decays it, steps the sine
    /// phase and adds the result to the camera height.
    /// </summary>
    private float _camShake;
    private float _camShakeFreq = 0.5f;
    private float _camShakeSin;
    private float _camShakeAmp;
    /// <summary>
    /// Camera pan limits blended by zoom level; loadMapAndMission replaces them per ground profile,
    /// partly scaled by MGDeviceData ratios.
    /// </summary>
    private float _xLimitZoomedOut = 410;
    private float _xLimitZoomedIn = 810;
    private float _zTopLimitZoomedOut = -750;
    private float _zTopLimitZoomedIn = -750;
    private float _zBottomLimitZoomedOut = -1400;
    private float _zBottomLimitZoomedIn = -1920;
    /// <summary>
    /// Divisor that turns camera X into the yaw term in updateCamera; a larger value gives less yaw
    /// for the same X.
    /// </summary>
    private float _xLimitForCamRotateY = 1024f;
    /// <summary>
    /// Level arrangement created by loadMapAndMission; later events and spawnHerocorp read its
    /// placements and settings.
    /// </summary>
    private GE_LevelArrangement _lvl;
    /// <summary>
    /// Time summed while the mission manager reports a running mission.
    /// </summary>
    private float _levelIntroTime;
    /// <summary>
    /// Seconds of unscaled time left in the hero-down slow-motion sequence; _deadHero is the hero
    /// whose died panel opens when it runs out.
    /// </summary>
    private float _soldierDownSeq;
    private GE_BaseHero _deadHero;
    /// <summary>
    /// Extra amount the top Z limit is lowered at mid zoom; zero for the small and square profiles
    /// and 150 for wide4x2.
    /// </summary>
    private float _zTopLimitMidFactor;
    public float explosionTexOffsetY;
    /// <summary>
    /// Pools filled in init: 3 disruption, 3 quantum and 12 cloaking fields; cloak and enemyCloak
    /// requests share the cloaking pool.
    /// </summary>
    private MGObjectPool _objPool_disruptionFields;
    private MGObjectPool _objPool_quantumFields;
    private MGObjectPool _objPool_cloakingFields;

	// Use this for initialization
	public override void init () {
        // The singleton is assigned before base.init and the subsystem creation, so code reached
        // from them can already use GE_GameMap.instance.
        _instance = this;
        base.init();

        // currentCam is inherited; pointing it at mapCamera makes the base system's input use the
        // gameplay camera.
        currentCam = mapCamera;

        // Any shadowColor set on the component is replaced here, and shadowMaterial takes the same
        // RGBA; renderEnvironmentalShadows later draws with it 25 times onto targets that are not
        // cleared.
        shadowColor = new Color(0.28f, 0.13f, 0f, 0.014f);
        shadowMaterial.color = new Color(shadowColor.r, shadowColor.g, shadowColor.b, shadowColor.a);
        
        // These collections are created only here, while loadMapAndMission clears only some of
        // them, so init has to run before the first map load.
        _rttCameras = new List<Camera>();
        _rttGroundTextures = new List<RenderTexture>();
        _rttGroundMaterials = new List<Material>();
        _groundBakeArray = new List<MGBaseObject>();
        _prefabDecalArray = new List<GameObject>();
        _debrisBakeArray = new List<GE_DynamicGroundRenderable>();
        _selectionRings = new List<MGBaseObject>();
        _solidScenery = new List<GE_BaseScenery>();
        _mapMarkers = new List<UIO_HUDMapMarker>();
        _handHoldDeployments = new List<string>();
        _namedPositionNodes = new Dictionary<string, Vector3>();
        _identifiableTowers = new Dictionary<string,GE_BaseTower>();
        _delayedTowerPlacements = new List<GE_DelayedDeployment>();
        
        // Both current and target positions start at the camera's scene position so the first
        // updateCamera has nothing to ease away from.
        _currentCamPosition = mapCamera.transform.position;
        _targetCamPosition = mapCamera.transform.position;

        // Subsystems are created by type name; the as casts give null if a created subsystem is
        // not of the named type.
        _unitManager = addSubSystem("GE_SubSys_UnitManager") as GE_SubSys_UnitManager;
        _fxManager = addSubSystem("GE_SubSys_FXManager") as GE_SubSys_FXManager;
        _missionManager = addSubSystem("GE_SubSys_MissionManager") as GE_SubSys_MissionManager;

        //-----------------------------
        _objPool_disruptionFields = new MGObjectPool();
        // Each pool container is parented under this map, and the pools are filled ahead of time
        // so spawnConstantFieldAtLocation never creates a field at run time; an empty pool gives
        // null instead.
        _objPool_disruptionFields.container.transform.parent = transform;
        for (int i=0; i<3; i++) {
            GE_DynamicForce_ConstantField _field = createTypedObjectFromPrefab<GE_DynamicForce_ConstantField>(OTTTDAssets.instance.dynForce_disruptionField);
            _objPool_disruptionFields.addObjectToPool(_field);
        }
        _objPool_quantumFields = new MGObjectPool();
        _objPool_quantumFields.container.transform.parent = transform;
        for (int i=0; i<3; i++) {
            GE_DynamicForce_ConstantField _field = createTypedObjectFromPrefab<GE_DynamicForce_ConstantField>(OTTTDAssets.instance.dynForce_quantumField);
            _objPool_quantumFields.addObjectToPool(_field);
        }
        _objPool_cloakingFields = new MGObjectPool();
        _objPool_cloakingFields.container.transform.parent = transform;
        for (int i=0; i<12; i++) {
            GE_DynamicForce_ConstantField _field = createTypedObjectFromPrefab<GE_DynamicForce_ConstantField>(OTTTDAssets.instance.dynForce_cloakingField);
            _objPool_cloakingFields.addObjectToPool(_field);
        }

        // Set last, so Update stays inert if anything above throws.
        initialised = true;
    }

    /// <summary>
    /// Returns the object that last ran init; null before that.
    /// </summary>
    public static GE_GameMap instance {
        get {
            return _instance;
        }
    }

    /// <summary>
    /// Arms Update's frame counter: the restore happens on the sixteenth Update after this call,
    /// and calling it again in the meantime restarts the count.
    /// </summary>
    public void setGroundRestoreNeeded() {
        _groundRestoreNeeded = true;
        _groundRestoreTimer = 0;
    }

    /// <summary>
    /// Returns Vector3.zero and logs a warning for unknown names, so a caller cannot tell a missing
    /// node from one placed at the origin.
    /// </summary>
    public Vector3 getPositionOfNamedNode(string inNodeName) {
        if (_namedPositionNodes.ContainsKey(inNodeName)) {
            return _namedPositionNodes[inNodeName];
        }
        else {
            Debug.LogWarning("node name not found: "+inNodeName);
            return Vector3.zero;
        }
    }

    /// <summary>
    /// Returns the live list, so callers see tiles added by loadMapAndMission and the clearing done
    /// by clearMap.
    /// </summary>
    public List<RenderTexture> getRTTGroundArray() {
        return _rttGroundTextures;
    }

    /// <summary>
    /// Camera Zoom Level
    /// </summary>
    public float zoom {
        // Getter and setter both work on _cameraZoomLevel, the same value pinch and wheel input
        // change.
        get {
            return _cameraZoomLevel;
        }
        set {
            // Clamped to 0..1: setting 1.3 stores 1 and setting -0.2 stores 0.
            _cameraZoomLevel = value;
            if (_cameraZoomLevel>1f) {
                _cameraZoomLevel = 1f;
            }
            if (_cameraZoomLevel<0f) {
                _cameraZoomLevel = 0f;
            }
        }
    }

    public float mapZoom {
        get {
            return _cameraZoomLevel;
        }
    } 

    /// <summary>
    /// Grows hit radii as the camera zooms out: zoom 1 gives 1.0, zoom 0.5 gives 1 + 50 × 0.007 =
    /// 1.35, and zoom 0 gives 1.7.
    /// </summary>
    public float getHitRadiusModifierFromZoomLevel() {
        float f = (1f - _cameraZoomLevel)*100f;
        return 1f + f*0.007f;
    } 

    public int buildMoney {
        get { return _buildMoney; }
    }

    /// <summary>
    /// Both givers add straight to the same build-money pool; kill rewards and other grants are not
    /// kept apart.
    /// </summary>
    public void giveBuildMoney(int inMoney) {
        _buildMoney += inMoney;
    }
    public void giveKillMoney(int inMoney) {
        _buildMoney += inMoney;
    }

    /// <summary>
    /// Only queues XP into _pendingXP; hero XP payouts at mission end come from CalculateWinnings.
    /// </summary>
    public void giveXP(int inXP) {
        _pendingXP += inXP;
    }

    /// <summary>
    /// Spends exactly the current amount, leaving zero without the clamp messages.
    /// </summary>
    public void spendAllBuildMoney() {
        spendBuildMoney(_buildMoney);
    }

    /// <summary>
    /// Starts a 2.8 second sequence on unscaled time that Update uses to slow the game and then
    /// open the died panel for this hero; the marker sprite is placed at half scale, 100 units
    /// above the hero's hit location.
    /// </summary>
    public void setSoldierDown(GE_BaseHero hero) {
        _soldierDownSeq = 2.8f;
        _deadHero = hero;
        MGBaseObject _obj = createCustomSprite<GE_HUDObj_SoldierDown>("gSoldierDown");
        _obj.transform.localScale = Vector3.one*0.5f;
        _obj.transform.position = hero.hitLoc.transform.position+new Vector3(0f, 100f, 0f);
    }

    /// <summary>
    /// A negative amount is treated as zero with an error log, since subtracting it would add
    /// money; overspending clamps to zero, e.g. 100 money and a 150 spend leaves 0 and logs an
    /// error.
    /// </summary>
    public void spendBuildMoney(int inVal) {
        if (inVal<0) {
            inVal = 0;
            Debug.LogError("spendBuildMoney > value is negative, and would therefore ADD money");
        }
        _buildMoney -= inVal;
        if (_buildMoney<0) {
            _buildMoney = 0;
            Debug.LogError("money went negative");
        }
    }

    /// <summary>
    /// Appends the node and then recurses into nextNode, so the list ends up in chain order from
    /// the given node and the recursion depth equals the chain length.
    /// </summary>
    private void linkWPNodesInList(List<GE_EditorWayPoint> ewpList, GE_EditorWayPoint currentNode) {
        ewpList.Add(currentNode);
        if (currentNode.nextNode != null) {
            linkWPNodesInList(ewpList, currentNode.nextNode);
        }
    }

    /// <summary>
    /// Replaces rather than adds to the current amplitude; updateCamera decays it each frame and
    /// stops shaking once it falls to 0.01 or below.
    /// </summary>
    public void shakeCamera(float inAmp) {
        _camShakeAmp = inAmp;
    }

    /// <summary>
    /// Builds a whole level: resets session state and time scales, instantiates the level, sets
    /// ground size and camera limits from its profile, converts waypoints, tower placements and the
    /// HQ into units and deployments, creates per-tile render textures and bake cameras, bakes
    /// decals and shadows, then loads the mission. clearMap is expected to run before a second
    /// call.
    /// </summary>
    public void loadMapAndMission(string mapName, string missionName) {
        //-----------------------------------------------------achievements
        _achievement_NoUpgrades = false;
        _achievement_OnlyRockets = false;
        _achievement_TowerBuilt = false;
        //-----------------------------------------------------
        GE_Main.instance.resumeGame();
        GE_Main.instance.baseTimeScale = 1f;
        GE_Main.instance.debugTimeScaleMultiplier = 1f;

        GE_Main.instance.engineTimeScaleMultiplier = 1f;
        GE_Main.instance.pauseTimeScaleMultiplyer = 1f;
        Time.timeScale = 1f;
        _unitManager.clearPreppedAbility();
        
        _panDiffTotalX = 0f;
        _panDiffTotalZ = 0f;
        
        _unitManager.reset();
        
        _enemyApocalypseMode = false;
        _levelIntroTime = 0f;
        
        _pendingXP = 0;
        
        // Start value for map scale, inside the 0.51..1.21 range used by pinch and wheel.
        _mapScaleCurrent = 1.11f;

        // Default camera target for levels without an initialCameraTarget.
        _targetCamPosition = new Vector3(784.3f, 1000f, -1603.1f);
        
        _selectionRings.Clear();
        _solidScenery.Clear();
        
        _handHoldDeployments.Clear();
        
        _debrisBakeIndex = 0;
        
        _panMap = false;
        
        //---------------------------------------------
        
        _unitRangeDisplay = createObjectFromPrefab(OTTTDAssets.instance.ui_rangeDisplay);
        // The range display starts hidden; Update shows it only while exactly one unit is
        // selected.
        _unitRangeDisplay.gameObject.SetActive(false);

        _lvl = createObjectFromPrefab(OTTTDAssets.instance.getLevelByName(mapName)) as GE_LevelArrangement;

        // A level's musicOverride replaces the default track whenever it is not empty.
        if (_lvl.musicOverride!=string.Empty) {
            MGSoundManager.instance.setMusic(_lvl.musicOverride, true);            
        }
        else {
            MGSoundManager.instance.setMusic("music_horror", true);
        }
        
        //------
        float sizerInfluencer = 1f;
        // Low performance halves the ground texture resolution and extreme doubles the base size:
        // medium gives 512, low 256 and extreme 1024. The collider size below multiplies
        // sizerInfluencer back in, so low quality does not shrink the playable ground.
        if (GE_Main.currentPerformanceSetting == GE_Main.performanceSetting.low) {
            sizerInfluencer = 2f;
        }
        float groundTSize = 512f;
        if (GE_Main.currentPerformanceSetting == GE_Main.performanceSetting.extreme) {
            groundTSize = 1024f;
        }
        float groundRTSize = groundTSize / sizerInfluencer;
        float groundWidth = 0f;
        float groundHeight = 0f;
        float groundDepth = groundRTSize * MathLib.sqr2;
        // Each profile sets tile counts, device-scaled camera pan limits, the mid-zoom top pull,
        // the yaw divisor and the zoom distance; these feed updateCamera and the air-support
        // spawn.
        switch(_lvl.groundConfig) {
            case GROUND_CONFIG_PROFILE.small2x2:
                groundWidth = 2;
                groundHeight = 2;
                _xLimitZoomedOut = (800f / (MGDeviceData.ratioMultiplier()*MGDeviceData.ratioMultiplier()));
                _xLimitZoomedIn = (950f / (1f+(MGDeviceData.ratioMultiplier()-1f)*0.5f));
                _zTopLimitZoomedOut = -385;
                _zTopLimitZoomedIn = 50;
                _zTopLimitMidFactor = 0f;
                _zBottomLimitZoomedOut = -1735;
                _zBottomLimitZoomedIn = -2500;
                _xLimitForCamRotateY = (1225f / MGDeviceData.ratioMultiplier());
                // ---------------------
                _mapZoomLevel = 3170f;
                break;
            case GROUND_CONFIG_PROFILE.square3x3:
                groundWidth = 3;
                groundHeight = 3;
                _xLimitZoomedOut = (1060f / MGDeviceData.ratioMultiplier());
                _xLimitZoomedIn = (1420f*MGDeviceData.ratioMultiplier())- MGDeviceData.ratioSurplusP()*1525f;
                _zTopLimitZoomedOut = 80;
                _zTopLimitZoomedIn = 800;
                _zTopLimitMidFactor = 0f;
                _zBottomLimitZoomedOut = -2200;
                _zBottomLimitZoomedIn = -3370;
                _xLimitForCamRotateY = (2400f / MGDeviceData.ratioMultiplier());
                // ---------------------
                _mapZoomLevel = 4200f;
                break;
            case GROUND_CONFIG_PROFILE.wide4x2:
                groundWidth = 4;
                groundHeight = 2;
                _xLimitZoomedOut = ((2000f / MGDeviceData.ratioMultiplier())- MGDeviceData.ratioSurplusP()*600f);
                _xLimitZoomedIn = (2000f*MGDeviceData.ratioMultiplier())- MGDeviceData.ratioSurplusP()*2200f;
                _zTopLimitZoomedOut = -580f;
                _zTopLimitZoomedIn = -50f;
                _zTopLimitMidFactor = 150f;
                _zBottomLimitZoomedOut = -1420f;
                _zBottomLimitZoomedIn = -2300f;
                _xLimitForCamRotateY = 2100;
                // ---------------------
                _mapZoomLevel = 4200f;
                break;
            default:
                break;
        }
        // ---------------------
        _cameraZoomLevel = _lvl.initialCameraZoom;
        if (_lvl.initialCameraTarget != null) {
            _mapScaleDistanceRange = _mapZoomLevel;
            _targetCamPosition = _lvl.initialCameraTarget.transform.position+new Vector3(0f, 1000f, -1000f);
            _currentCamPosition = _targetCamPosition;
            mapCamera.transform.position = _currentCamPosition;
        }

        // easeOverride forces a speed ratio of 1 so the camera lands on its target immediately.
        updateCamera(true);
        // ---------------------        
        groundCollider.transform.localScale = new Vector3(groundRTSize*sizerInfluencer*groundWidth*2f, 200f, groundDepth*sizerInfluencer*groundHeight*2f);
        groundCollider.transform.position = new Vector3(0f, -100f, 0f);
        
        MGBaseObject _ground;
        switch(_lvl.groundTexture) {
            case GROUND_TEXTURE.steamCrust:
                _ground = createObjectFromPrefab(OTTTDAssets.instance.ground_steamcrust);
                break;
            case GROUND_TEXTURE.horror:
                _ground = createObjectFromPrefab(OTTTDAssets.instance.ground_horror);
                break;
            case GROUND_TEXTURE.robo:
                _ground = createObjectFromPrefab(OTTTDAssets.instance.ground_robo);
                break;
            default:
                _ground = createObjectFromPrefab(OTTTDAssets.instance.ground_steamcrust);
                Debug.LogError("> invalid ground texture");
                break;
        }
        
        // The ground prefab is put on the groundDecals layer, one of the two layers the tile bake
        // cameras see, and queued in _groundBakeArray so renderGroundDecals bakes it into the
        // tiles and then destroys it.
        _ground.y = -500f;
        _ground.z = 500f;
        _ground.gameObject.layer = groundDecals.layer;
        _groundBakeArray.Add(_ground);
        
        // ---------------------   
        int _tileIndex = 0;
        // _tileIndex pairs each created render texture with _lvl.groundList in the x-then-y loop
        // order further down.
        if (_lvl.namedPositionalNodesContainer!=null) {
            foreach (Transform t in _lvl.namedPositionalNodesContainer.transform) {
                _namedPositionNodes.Add(t.gameObject.name, t.position);
            }
        }
        _solidScenery.AddRange(_lvl.getSolidScenery());
        // ---------------------
        _prefabDecalArray.AddRange(_lvl.getGroundDecals());
        // ---------------------
        for (int i=0; i<_lvl.wpBaseNodes.Count; i++) {
            // Each base node's chain is flattened, every waypoint is handed to the unit manager,
            // and then its editor GameObject is destroyed, so only the copied data remains.
            GameObject _node = _lvl.wpBaseNodes[i];
            GE_EditorWayPoint _wp = _node.GetComponent<GE_EditorWayPoint>();
            if (_wp != null) {
                List<GE_EditorWayPoint> _ewpList = new List<GE_EditorWayPoint>();
                _ewpList.Add(_wp);
                if (_wp.nextNode != null) {
                    linkWPNodesInList(_ewpList, _wp.nextNode);
                }
                for (int w=0; w<_ewpList.Count; w++) {
                    GE_EditorWayPoint _ewp = _ewpList[w];
                    _unitManager.addWaypoint(_ewp);
                    GameObject.Destroy(_ewp.gameObject);
                }
            }
        }
        // ---------------------
        foreach (Transform t in _lvl.towerPlacements.transform) {
            // Each placement gets an inactive install-point tower wrapped in a delayed deployment.
            // Placements without a GE_TowerPlacement use a plain reveal after 1 to 3.5 seconds;
            // tagged ones either deploy now or wait for handleCustomDeploy with their identifier.
            GE_TowerPlacement _towerPlacement = t.gameObject.GetComponent<GE_TowerPlacement>();
            GE_BaseTower _tower = _unitManager.spawnTowerFromPrefab(OTTTDAssets.instance.tower_installPoint);
            _tower.transform.position = t.position;
            _tower.gameObject.SetActive(false);
            GE_DelayedDeployment delayTDeploy = createTypedObjectFromPrefab<GE_DelayedDeployment>(OTTTDAssets.instance.delayedTowerDeployment);
            delayTDeploy.transform.position = t.transform.position;
            delayTDeploy.unit = _tower;
            delayTDeploy.dropBlurScale = 0.5f;
            delayTDeploy.motionLineOffsetWidth = 40f;
            delayTDeploy.landingSound = "towerThud";
            _delayedTowerPlacements.Add(delayTDeploy);
            
            if (_towerPlacement!=null) {
                if (_towerPlacement.identifierName!=string.Empty) {
                    // Only the first tower with a given identifier is recorded, so tutorial
                    // lookups by name find that one.
                    if (!_identifiableTowers.ContainsKey(_towerPlacement.identifierName)) {
                        _identifiableTowers.Add(_towerPlacement.identifierName, _tower);
                    }
                }
                
                // Prebuilt towers get their turret at once. Health is clamped to 0..1 and applied
                // as damage, e.g. healthBase 1000 with prebuiltHealthP 0.4 deals 600 special
                // damage. The weapon stays hidden until deployment.
                if (_towerPlacement.prebuiltTowerType!=GE_GameConst.towerArchType.unused_empty) {
                    _tower.installTurret(_towerPlacement.prebuiltTowerType, false, _towerPlacement.prebuiltLevel);
                    if (_towerPlacement.prebuiltHealthP!=1.0f) {
                        if (_towerPlacement.prebuiltHealthP<0f) {
                            _towerPlacement.prebuiltHealthP = 0f;                        }
                        if (_towerPlacement.prebuiltHealthP>1f) {
                            _towerPlacement.prebuiltHealthP = 1f;                        }
                        _tower.dealDamage(_tower.healthBase*(1f-_towerPlacement.prebuiltHealthP), GE_GameConst.dmgType.special);
                    }
                    if (_tower.getWPN()!=null) {
                        _tower.getWPN().gameObject.SetActive(false);
                    }
                }
                
                // The identifier becomes the deployment ID that handleCustomDeploy matches
                // against.
                delayTDeploy.deploymentID = _towerPlacement.identifierName;
                delayTDeploy.deployMSG = _tower.UnitName;
                delayTDeploy.markerScale = 3f;

                // Default-deployed towers with a turret start with a random 3 to 4 second delay;
                // held-back ones get a mode and delay but wait for handleCustomDeploy.
                if (_towerPlacement.deployedByDefault) {
                    if (_tower.hasInstallation()) {
                        delayTDeploy.setMode(GE_DelayedDeployment.ENUM_DelayMode.hasInstall_customDeploy, 3f+Random.value*1f);
                        delayTDeploy.initiateDeployment();
                    }
                }
                else {
                    if (_tower.hasInstallation()) {
                        delayTDeploy.setMode(GE_DelayedDeployment.ENUM_DelayMode.hasInstall_customDeploy, 3f);
                    }
                    else {
                        delayTDeploy.setMode(GE_DelayedDeployment.ENUM_DelayMode.noInstall_customReveal, 1f + Random.value*1f );
                    }
                }
            }
            else {
                delayTDeploy.setMode(GE_DelayedDeployment.ENUM_DelayMode.noInstall_normalReveal, 1f + Random.value*2.5f );
            }
            
            // The editor placement object is removed once its tower and deployment exist.
            GameObject.Destroy(t.gameObject);
        }
        // ---------------------
        _hqPosition = new Vector3(_lvl.hqPLacement.transform.position.x, 0f, _lvl.hqPLacement.transform.position.z);
        GE_HeroCorpHQ _HQUnit = null;
        if (!tutorialMode) {
            _HQUnit = _unitManager.spawnHQ(OTTTDAssets.instance.herocorp_hq);
            _HQUnit.setPosition(_hqPosition);
            _HQUnit.targetPosition = _hqPosition;
            _HQUnit.gameObject.SetActive(false);
            
            // Level numbers 1 to 4 get a damage dampening value; all other levels keep the
            // prefab's value.
            if (GE_Main.instance.getLevelNum()==1) { _HQUnit.dmgDampen = 0.5f; }
            if (GE_Main.instance.getLevelNum()==2) { _HQUnit.dmgDampen = 0.5f; }
            if (GE_Main.instance.getLevelNum()==3) { _HQUnit.dmgDampen = 0.7f; }
            if (GE_Main.instance.getLevelNum()==4) { _HQUnit.dmgDampen = 0.8f; }
            
            GE_DelayedDeployment delayDeploy = createTypedObjectFromPrefab<GE_DelayedDeployment>(OTTTDAssets.instance.delayedTowerDeployment);
            delayDeploy.transform.position = _HQUnit.transform.position;
            delayDeploy.unit = _HQUnit;
            delayDeploy.deployMSG = "mobile HQ inbound";
            delayDeploy.shakeVel = 200f;
            delayDeploy.landingSound = "hqThud";
            delayDeploy.setMode(GE_DelayedDeployment.ENUM_DelayMode.hasInstall_customDeploy, 1f);
            delayDeploy.initiateDeployment();
        }
        // ---------------------
        if (_HQUnit != null) {
            // A defence turret is added unless the level asks for none, _auto or rift; it is
            // parented to the HQ so it moves with it, and its base renderer is hidden.
            if (_lvl.hqDefenseType!=GE_GameConst.towerArchType.unused_empty) {
                if (_lvl.hqDefenseType!=GE_GameConst.towerArchType._auto && _lvl.hqDefenseType!=GE_GameConst.towerArchType.rift) {
                    GE_BaseTower _HQDefenseWeapon = GE_SubSys_UnitManager.instance.spawnTowerFromPrefab(OTTTDAssets.instance.tower_installPoint);
                    _HQDefenseWeapon.isHQTower = true;
                    _HQDefenseWeapon.transform.position = _HQUnit.towerLoc.transform.position;
                    _HQDefenseWeapon.transform.parent = _HQUnit.transform;
                    _HQDefenseWeapon.installTurret(_lvl.hqDefenseType, false, _lvl.hqDefenseLevel);
                    _HQDefenseWeapon.setCurrentWeaponRotation(Quaternion.Euler(new Vector3(0, 90, 0)));
                    _HQDefenseWeapon.baseObj.renderer.enabled = false;
                }
            }
        }
        // ---------------------
        GameObject.Destroy(_lvl.hqPLacement);
        _shadowCameras = new List<Camera>();
        
        // ---------------------
        for (int x=0; x<groundWidth; x++) {
            // One tile per (x, y): a render texture of groundRTSize, a material on the
            // Custom/MGFastTexture shader that shows it, and two disabled cameras rendered by
            // hand. groundList needs at least width × height entries, used in loop order.
            for (int y=0; y<groundHeight; y++) {
                RenderTextureFormat _rttFormat = RenderTextureFormat.Default;
                RenderTexture _rtt = new RenderTexture( (int)(groundRTSize), (int)(groundRTSize), 0, _rttFormat, RenderTextureReadWrite.Default);
                _rtt.useMipMap = false;
                _rtt.enableRandomWrite = false;
                _rtt.depth = 0;
                _rtt.anisoLevel = 1;
                _rtt.filterMode = FilterMode.Bilinear;
                // Marks the texture as one that will be rendered into without clearing, which the
                // Nothing clear flags below rely on.
                _rtt.MarkRestoreExpected();
                _rtt.Create();
                _rtt.name = "groundTex_"+x+"/"+y;
                _rttGroundTextures.Add(_rtt);
                Shader _bakeShader = Shader.Find("Custom/MGFastTexture");
                if (!_bakeShader) {
                    // If the shader lookup fails, the Material constructor on the next line still
                    // runs with whatever Shader.Find returned.
                    Debug.LogError ("GE_GameMap > ground instance - can't find shader: Unlit/Texture");
                }
                Material _bakeMat = new Material (_bakeShader);
                _bakeMat.name = "rtt"+_rtt.name;
                _bakeMat.SetTexture("_MainTex", _rtt);
                _rttGroundMaterials.Add(_bakeMat);
                _lvl.groundList[_tileIndex].renderer.material = _bakeMat;
                
                GameObject _cam = new GameObject("rttCam");
                Camera _camComponent = _cam.AddComponent<Camera>();

                _rttCameras.Add(_camComponent);
                _camComponent.gameObject.SetActive(false);
                // The mask starts at zero, so each XOR sets the bit of one layer: the tile camera
                // sees only the groundDecals and shrap layers.
                _camComponent.cullingMask = 0;
                _camComponent.cullingMask ^= 1 << LayerMask.NameToLayer("groundDecals");            
                _camComponent.cullingMask ^= 1 << LayerMask.NameToLayer("shrap");
                _camComponent.transparencySortMode = TransparencySortMode.Orthographic;
                _camComponent.renderingPath = RenderingPath.Forward;
                _camComponent.targetTexture = _rtt;
                // The bake camera sits at the same (0, 1000, -1000) offset and 45 degree pitch
                // used for the initial camera target, orthographic and parented under its tile.
                _camComponent.transform.position = _lvl.groundList[_tileIndex].gameObject.transform.position + new Vector3(0f, 1000f, -1000f);
                _camComponent.transform.rotation = Quaternion.Euler(new Vector3(45f, 0f ,0f));
                _camComponent.orthographic = true;
                // With size 512 and aspect 1 the view is 1024 units tall and 1024 wide per tile.
                _camComponent.orthographicSize = 512f;
                _camComponent.farClipPlane = 3000;
                _camComponent.aspect = 1f;
                // No clearing: every render adds on top of what the texture already holds, which
                // is how decals, shadows and later debris build up.
                _camComponent.clearFlags = CameraClearFlags.Nothing;
                _camComponent.backgroundColor = Color.cyan;
                _cam.transform.parent = _lvl.groundList[_tileIndex].gameObject.transform;
                
                GameObject _shadowCam = new GameObject("shadowCam");
                Camera _shadowCamComponent = _shadowCam.AddComponent<Camera>();
                _shadowCam.transform.parent = _lvl.groundList[_tileIndex].gameObject.transform;
                
                _shadowCameras.Add(_shadowCamComponent);
                _shadowCamComponent.gameObject.SetActive(false);
                _shadowCamComponent.cullingMask = 0;
                // The shadow camera looks straight down from 2000 above the tile, sees only the
                // solidColliders layer and writes into the same texture as the tile's bake camera.
                _shadowCamComponent.cullingMask ^= 1 << LayerMask.NameToLayer("solidColliders");
                _shadowCamComponent.targetTexture = _rtt;
                _shadowCamComponent.transform.position = _lvl.groundList[_tileIndex].gameObject.transform.position + new Vector3(0f, 2000f, 0f);
                _shadowCamComponent.transform.rotation = Quaternion.Euler(new Vector3(90f, 0f ,0f));
                _shadowCamComponent.orthographic = true;
                _shadowCamComponent.orthographicSize = 721.92f;
                _shadowCamComponent.farClipPlane = 10000;
                _shadowCamComponent.aspect = 0.709f;
                _shadowCamComponent.clearFlags = CameraClearFlags.Nothing;
                _shadowCamComponent.backgroundColor = Color.cyan;
                _tileIndex++;
            }
        }
        // Decals go in first and shadows are drawn over them. Build money is then read from the
        // mission, so it has to follow loadMission.
        renderGroundDecals();
        renderEnvironmentalShadows();
        _missionManager.clearMissionData();
        _missionManager.loadMission(missionName);
        if (tutorialMode) {
            GE_SubSys_MissionManager.instance.beginMission();
        }
        _buildMoney = _missionManager.startingCash;

        // Merges the meshes under the solid colliders container for static batching once the
        // scenery is back in place after the shadow bake.
        StaticBatchingUtility.Combine(_lvl.solidCollidersContainer);
        
        // Reports a start event with the level number plus one as two digits, e.g. level index 4
        // gives "05 - " followed by the map name.
        CALVAVEX_Tracking.Event("Game", "Start", (GE_Main.instance.getLevelNum()+1).ToString("D2")+" - "+mapName);

        MissionDuration = 0f;
    }

	/// <summary>
	/// Copies each ground render texture into a point-filtered Texture2D and discards the GPU
	/// contents; RestoreGroundTexturesFromBmp puts them back. The array is sized by the camera
	/// list, which holds one entry per tile just like the texture list.
	/// </summary>
	public void StoreGroundTexturesInBmp() {
		_unfocusTextures = new Texture2D[_rttCameras.Count];
		for (int i = _rttCameras.Count-1; i>=0; i--) {
			_unfocusTextures[i] = new Texture2D(_rttGroundTextures[i].width, _rttGroundTextures[i].height);	
			_unfocusTextures[i].filterMode = FilterMode.Point; 
			// ReadPixels reads from whatever RenderTexture.active is, so the tile texture is made
			// active for the read and cleared afterwards.
			RenderTexture.active = _rttGroundTextures[i];
			_unfocusTextures[i].ReadPixels(new Rect(0,0,_rttGroundTextures[i].width, _rttGroundTextures[i].height), 0, 0, false);
			_unfocusTextures[i].Apply();
			RenderTexture.active = null;
			_rttGroundTextures[i].DiscardContents();
		}
	}

	/// <summary>
	/// Blits the stored copies back only when their count still matches the current tiles; the
	/// copies are destroyed in either case and the field is nulled, so a second call does nothing.
	/// </summary>
	public void RestoreGroundTexturesFromBmp() {
        Debug.Log("--------------------------------------------- restore");
		if (_unfocusTextures != null) {
			if (_unfocusTextures.Length == _rttCameras.Count) {
				for (int i = _rttCameras.Count-1; i>=0; i--) {
					Graphics.Blit(_unfocusTextures[i], _rttGroundTextures[i]);	
				}
			}
			for (int i = _unfocusTextures.Length-1; i>=0; i--) {
				Destroy(_unfocusTextures[i]);
			}
		}
		_unfocusTextures = null;
	}

	/// <summary>
	/// Puts a spawned hero at the start point at 1.85 scale, facing and aiming 135 degrees, and
	/// links its hit-state materials.
	/// </summary>
	public void initHeroBasics(GE_BaseHero heroUnit, Vector3 inStartPosition) {
		heroUnit.setPosition(inStartPosition);
		heroUnit.transform.localScale = Vector3.one * 1.85f;
		heroUnit.setCurrentTurnRotation(Quaternion.Euler(new Vector3(0, 135, 0)));
		heroUnit.setCurrentTurnRotation(Quaternion.Euler(new Vector3(0, 135, 0)));
		heroUnit.setCurrentWeaponRotation(Quaternion.Euler(new Vector3(0, 135, 0)));
		heroUnit.findAndLinkHitStateMaterials(null);
	}
	
	/// <summary>
	/// Deactivates the hero placement markers without destroying them.
	/// </summary>
	public void hideSpawnPlacements() {
		foreach (Transform t in _lvl.heroPlacements.transform) {
			t.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Assigns one hero to each placement and drops it in with a delayed deployment. With autoStart
	/// the level's recommended heroes A to C are used in order; otherwise each placement takes the
	/// next active team slot not yet used. Every placement object is destroyed, with or without a
	/// hero.
	/// </summary>
	public void spawnHerocorp(bool autoStart=false) {
        List<GE_HeroDataFile> autoStartList = null;
        if (autoStart) {
            autoStartList = new List<GE_HeroDataFile>();
            if (_lvl.recommendedHeroA!=GE_HeroDataFile.ENUM_HeroClass.UNUSED) {
                autoStartList.Add(GE_GameData.getHerobyClass(_lvl.recommendedHeroA));
            }
            if (_lvl.recommendedHeroB!=GE_HeroDataFile.ENUM_HeroClass.UNUSED) {
                autoStartList.Add(GE_GameData.getHerobyClass(_lvl.recommendedHeroB));
            }
            if (_lvl.recommendedHeroC!=GE_HeroDataFile.ENUM_HeroClass.UNUSED) {
                autoStartList.Add(GE_GameData.getHerobyClass(_lvl.recommendedHeroC));
            }
        }
        int counter = 0;
        
        bool foundHero1 = false;
        bool foundHero2 = false;
        bool foundHero3 = false;
        
        float offset = 0f;

		// The placement is flattened to y = 0 before its position is used for the drop.
		foreach (Transform t in _lvl.heroPlacements.transform) {
			t.position = new Vector3(t.transform.position.x, 0f, t.transform.position.z);
            
            GE_HeroDataFile _heroData = null;
            if (autoStart && autoStartList!=null) {
                if (autoStartList.Count>counter) {
                    _heroData = autoStartList[counter];
                    counter++;
                }
            }
            else {
                // Slots are tried 1 to 3, taking the first one that is set, in the team and not
                // used yet: if slot 1 is -1, the first placement gets slot 2 and the second gets
                // slot 3.
                for (int i=0; i<3; i++) {
                    switch(i+1) {
                        case 1:
                        if (GE_GameData.getActiveHeroSlot1()>-1 && !foundHero1) {
                            if (GE_GameData.getHeroTeam().ContainsKey(GE_GameData.getActiveHeroSlot1())) {
                                _heroData = GE_GameData.getHeroTeam()[GE_GameData.getActiveHeroSlot1()];
                                foundHero1 = true;
                            }
                        }
                        break;
                        
                        case 2:
                        if (GE_GameData.getActiveHeroSlot2()>-1 && !foundHero2) {
                            if (GE_GameData.getHeroTeam().ContainsKey(GE_GameData.getActiveHeroSlot2())) {
                                _heroData = GE_GameData.getHeroTeam()[GE_GameData.getActiveHeroSlot2()];
                                foundHero2 = true;
                            }                            
                        }
                        break;

                        case 3:
                        if (GE_GameData.getActiveHeroSlot3()>-1 && !foundHero3) {
                            if (GE_GameData.getHeroTeam().ContainsKey(GE_GameData.getActiveHeroSlot3())) {
                                _heroData = GE_GameData.getHeroTeam()[GE_GameData.getActiveHeroSlot3()];
                                foundHero3 = true;
                            }
                        }
                        break;
                        
                    }
                    if (_heroData!=null) {
                        break;
                    }
                }
            }
            
            // The died-this-mission flag is cleared for every chosen hero; dead heroes get one
            // premium revive attempt, and a hero still dead after it is not spawned.
            if (_heroData!=null) {
                _heroData._diedDuringMission = false;
                if (_heroData.IsDead) {
                    GE_GameData.TryPremiumReviveHero(_heroData);
                }
            }
            
            if (_heroData!=null) {
                if (!_heroData.IsDead) {
                    // The prefab is looked up by the hero class name, and health, equipment and
                    // skills come from the data file before the unit is placed.
                    GE_BaseHero heroUnit = _unitManager.spawnHeroFromPrefab(OTTTDAssets.instance.getHeroTransformByName(_heroData.heroClass.ToString()));
                    heroUnit.UnitName = _heroData.heroName;
                    _heroData.xpAtStartOfMission = _heroData.xp;
                    heroUnit.datafile = _heroData;
                    heroUnit.setUnitHealth(heroUnit.datafile.getHeroHealth());
                    heroUnit.initEquipment();
                    heroUnit.initSkills();
                    // ---------------------------
                    initHeroBasics(heroUnit, t.transform.position);

                    string ability1Name = string.Empty;
                    string ability2Name = string.Empty;
                    string weaponName = string.Empty;
                    if (heroUnit.getActiveAbilities().Count>0) {
                        ability1Name = heroUnit.getActiveAbilities()[0].skillName;
                    }
                    if (heroUnit.getActiveAbilities().Count>1) {
                        ability2Name = heroUnit.getActiveAbilities()[1].skillName;
                    }
                    if (heroUnit.getWPN()!=null) {
                        weaponName = heroUnit.getWPN().weaponName;
                    }
                    // Missing abilities stay empty strings; sorting the pair makes the reported
                    // loadout the same whatever order the abilities are in.
                    string[] _abArr = new string[] {ability1Name, ability2Name };
                    System.Array.Sort(_abArr);
                    string _loadoutString = _abArr[0]+" / "+_abArr[1];
                    CALVAVEX_Tracking.Event("Game", "Hero Skill Loadout "+heroUnit.datafile.heroClass.ToString(), _loadoutString);
                    CALVAVEX_Tracking.Event("Game", "Hero Weapon Loadout "+heroUnit.datafile.heroClass.ToString(), weaponName);

                    // --------------------------

                    GE_DelayedDeployment _delayedHerocorpDeploy = createTypedObjectFromPrefab<GE_DelayedDeployment>(OTTTDAssets.instance.delayedTowerDeployment);
                    _delayedHerocorpDeploy.transform.position = t.transform.position;
                    _delayedHerocorpDeploy.unit = heroUnit;
                    _delayedHerocorpDeploy.dropBlurScale = 0.33f;
                    _delayedHerocorpDeploy.motionLineOffsetWidth = 25f;
                    _delayedHerocorpDeploy.landingSound = "heroThud";
                    _delayedHerocorpDeploy.deployPosition = _delayedHerocorpDeploy.transform.position;
                    // The hero is parked far above the map until its deployment lands at the
                    // placement, stored in deployPosition.
                    heroUnit.setPosition(new Vector3(0f, 10000f, 0f));
                    _delayedHerocorpDeploy.deployMSG = "hero inbound";
                    _delayedHerocorpDeploy.shakeVel = 50f;
                    _delayedHerocorpDeploy.markerScale = 2f;
                    // Each later hero lands 0.075 seconds after the previous one: 2.75, 2.825, 2.9
                    // seconds.
                    _delayedHerocorpDeploy.setMode(GE_DelayedDeployment.ENUM_DelayMode.hasInstall_customDeploy, 2.75f + offset);
                    _delayedHerocorpDeploy.initiateDeployment();

                    offset += 0.075f;
            
                    _delayedTowerPlacements.Add(_delayedHerocorpDeploy);
                }
            }
			GameObject.Destroy(t.gameObject);
		}
        
        
        // Records the class of each spawned hero in the first three array entries and keeps the
        // first three heroes in order as _key1hero to _key3hero; sorting makes the team event
        // independent of slot order.
        string[] statArray = new string[] {string.Empty, string.Empty, string.Empty};
        for (int i=0; i<_unitManager.getHeroes().Count; i++) {
            GE_BaseHero hero = (_unitManager.getHeroes()[i]) as GE_BaseHero;
            if (hero!=null) {
                statArray[i] = hero.datafile.heroClass.ToString();
            }
            if (i==0) {
                _key1hero = hero;
            }
            if (i==1) {
                _key2hero = hero;
            }
            if (i==2) {
                _key3hero = hero;
            }
        }
        System.Array.Sort(statArray);
        CALVAVEX_Tracking.Event("Game", "Team Loadout", statArray[0]+" / "+statArray[1]+" / "+statArray[2]);

        // From level 6 on, a second team event is sent tagged with the selected level.
        if (GE_Main.instance.getLevelNum()>=6) {
            CALVAVEX_Tracking.Event("Game", "Team Loadout "+GE_Main.instance.selectedLevel, statArray[0]+" / "+statArray[1]+" / "+statArray[2]);
        }
	}

    //--------------------------------- engine utilities
    
    public void handleEngineEvent(string inEventName, float inDuration) {
        // Runs a scripted action chosen by name, as called by mission or tutorial scripts; unknown
        // names only log a warning.
        switch(inEventName) {
            // Builds a fresh rocketeer data file and spawns a villain from it at the origin with
            // hero-like scale and facing, then starts its villain behaviour.
            case "spawnVillain":
            GE_HeroDataFile _villainData = GE_GameData.createNewHero(GE_HeroDataFile.ENUM_HeroClass.rocketeer);
            GE_BaseHero villain = _unitManager.spawnVillainFromPrefab(OTTTDAssets.instance.hero_rocketeer);
            Debug.Log("villainData: "+_villainData);
            villain.datafile = _villainData;
            villain.setUnitHealth(villain.datafile.getHeroHealth());
            villain.initSkills();
            villain.setPosition(Vector3.zero);
            villain.transform.localScale = Vector3.one * 1.85f;
            villain.setCurrentTurnRotation(Quaternion.Euler(new Vector3(0, 135, 0)));
            villain.setCurrentTurnRotation(Quaternion.Euler(new Vector3(0, 135, 0)));
            villain.setCurrentWeaponRotation(Quaternion.Euler(new Vector3(0, 135, 0)));

            Debug.Log("villain.datafile: "+villain.datafile);
            villain.initVillain();
            break;
            
            // Tech level is set to levelNum + 1 + (worldNum - 1) × 10, e.g. level 3 in world 2
            // gives 14; the tip shows only when this raised the stored level.
            case "latentTechUnlock":
            int _nextLevel = GE_Main.instance.getLevelNum()+1 + (GE_Main.instance.getWorldNum()-1)*10;
            Debug.Log("newTechlevel: "+_nextLevel);
        	bool _techChanged = (GE_GameData.getTechLevel()<_nextLevel)?true:false;
            GE_GameData.setTechLevel(_nextLevel, false);
            if (_techChanged) {
                UI_Screen_Gameplay.instance.showTechTip(_nextLevel, true);
            }
            break;
            
            // Queues two deployment IDs that Update fires if the HQ drops below half health.
            case "handHold_secondContact":
            _handHoldDeployments.Add("energyDeploy_handHold");
            _handHoldDeployments.Add("energyDeploy_handHoldB");
            break;
            
            // Deselects only when exactly one unit is selected and that unit is a hero.
            case "deselectHero":
            if (_unitManager!=null) {
                if (_unitManager.getSelectedUnits().Count==1) {
                    GE_BaseHero hero = (_unitManager.getSelectedUnits()[0]) as GE_BaseHero;
                    if (hero!=null) {
                        _unitManager.deselectUnits();
                    }
                }
            }
            break;
            
            // Starts every held deployment tagged deploy_B, deploy_C or deploy_D.
            case "tutorialEvent_revealBuildPoints":
            handleCustomDeploy("deploy_B");
            handleCustomDeploy("deploy_C");
            handleCustomDeploy("deploy_D");
            break;
            
            // Focuses the camera on the deploy_A tower for one second and puts a labelled marker
            // 330 units above it with a ground marker beneath.
            case "tutorialEvent_firstBuildPoint":
            if (_identifiableTowers.ContainsKey("deploy_A")) {
                targetCameraOnObject(_identifiableTowers["deploy_A"]  , 1f);
                UIO_HUDMapMarker _mapMarker = createLabelledMapMarker(_identifiableTowers["deploy_A"].transform.position + new Vector3(0f, 330f, 0f), "build a gatling tower here");
                _mapMarker.setGroundMarker(new Vector3(_mapMarker.transform.position.x, 0f, _mapMarker.transform.position.z));
            }
            break;
  
            // The drag-hint sprite is turned 90 degrees about X to lie flat on the ground at a
            // fixed map position.
            case "tutorialEvent_dragHint":
            _panDragHint = createSpriteNamed("gPanDragHint");
            _panDragHint.transform.Rotate(90f, 0f, 0f);
            _panDragHint.transform.position = new Vector3(-175f, 10f, 500f);
            break;
            
            // The tutorial version of the HQ drop: like the normal load path, but the HQ cannot
            // die, zoom is capped at 0.33 and the defence turret's base stays visible.
            case "tutorialEvent_HQInbound":
            GE_HeroCorpHQ _HQUnit = _unitManager.spawnHQ(OTTTDAssets.instance.herocorp_hq);
            _HQUnit.setPosition(_hqPosition);
            _HQUnit.targetPosition = _hqPosition;
            if (_cameraZoomLevel>0.33f) {
                _cameraZoomLevel = 0.33f;
            }
            _HQUnit.canDie = false;
            _HQUnit.gameObject.SetActive(false);
            
            GE_DelayedDeployment delayDeploy = createTypedObjectFromPrefab<GE_DelayedDeployment>(OTTTDAssets.instance.delayedTowerDeployment);
            delayDeploy.transform.position = _HQUnit.transform.position;
            delayDeploy.unit = _HQUnit;
            delayDeploy.deployMSG = "mobile HQ inbound";
            delayDeploy.shakeVel = 200f;
            delayDeploy.landingSound = "hqThud";
            delayDeploy.setMode(GE_DelayedDeployment.ENUM_DelayMode.hasInstall_customDeploy, 1f);
            delayDeploy.initiateDeployment();

            if (_lvl.hqDefenseType!=GE_GameConst.towerArchType.unused_empty) {
                if (_lvl.hqDefenseType!=GE_GameConst.towerArchType._auto && _lvl.hqDefenseType!=GE_GameConst.towerArchType.rift) {
                    GE_BaseTower _HQDefenseWeapon = GE_SubSys_UnitManager.instance.spawnTowerFromPrefab(OTTTDAssets.instance.tower_installPoint);
                    _HQDefenseWeapon.isHQTower = true;
                    _HQDefenseWeapon.transform.position = _HQUnit.towerLoc.transform.position;
                    _HQDefenseWeapon.transform.parent = _HQUnit.transform;
                    _HQDefenseWeapon.installTurret(_lvl.hqDefenseType, false, _lvl.hqDefenseLevel);
                    _HQDefenseWeapon.setCurrentWeaponRotation(Quaternion.Euler(new Vector3(0, 90, 0)));
                }
            }

            targetCameraOnObject(_HQUnit, 1f);
            break;
            
            // Heroes are spawned from the team slots, and the camera then goes to the HQ, which is
            // expected to exist from the earlier HQ event.
            case "tutorialEvent_spawnHero":
            spawnHerocorp();
            targetCameraOnObject(_unitManager.getHQ() , 1f);
            break;
            
            // The focus step reads tutorialTower_A straight from the dictionary, which throws if
            // that identifier was not placed.
            case "tutorialEvent_spawnTowers":
            handleCustomDeploy("tutorialTower_A");
            handleCustomDeploy("tutorialTower_B");
            if (_unitManager.getHeroes().Count>0) {
                targetCameraOnObject(_identifiableTowers["tutorialTower_A"] , 1f);
            }
            break;
            
            // Makes the first hero immune to death and points at it with a marker 260 units above.
            case "tutorialEvent_A":
            if (_unitManager.getHeroes().Count>0) {
                _unitManager.getHeroes()[0].canDie = false;
                UIO_HUDMapMarker _mapMarker = createLabelledMapMarker(_unitManager.getHeroes()[0].transform.position + new Vector3(0f, 260f, 0f), "tap unit to select");
                _mapMarker.setGroundMarker(new Vector3(_mapMarker.transform.position.x, 0f, _mapMarker.transform.position.z));
            }
            break;
            
            // Marks named node A as the move target and caps zoom at 0.8 so the marker stays in
            // view.
            case "tutorialEvent_B":
            if (_namedPositionNodes.ContainsKey("A")) {
                UIO_HUDMapMarker _mapMarker = createLabelledMapMarker(_namedPositionNodes["A"] + new Vector3(0f, 260f, -50f), "move unit to this location");
                _mapMarker.setGroundMarker(new Vector3(_mapMarker.transform.position.x, 0f, _mapMarker.transform.position.z));
                targetCameraOnObject(_mapMarker , 1f);
                
                if (_cameraZoomLevel>0.8f) {
                    _cameraZoomLevel = 0.8f;
                }
            }
            break;

            // Runs only when both node B and tutorialTower_B exist.
            case "tutorialEvent_E":
            if ( _namedPositionNodes.ContainsKey("B") && _identifiableTowers.ContainsKey("tutorialTower_B") ) {
                UIO_HUDMapMarker _mapMarker = createLabelledMapMarker(_namedPositionNodes["B"] + new Vector3(0f, 350f, 0f), "stand near tower to repair it");
                _mapMarker.setGroundMarker(new Vector3(_mapMarker.transform.position.x, 0f, _mapMarker.transform.position.z));
                targetCameraOnObject(_identifiableTowers["tutorialTower_B"] , 1f);
            }    
            break;
            
            // Checks whether any hero carries the ultratower ability; in tutorial mode it first
            // adds hero and ability cards for heroes that lack them.
            case "tutorialEvent_F":
            bool noUltraAbility1_F = true;
            foreach (GE_BaseHero hero in _unitManager.getHeroes()) {
                foreach (GE_BaseActiveAbility ability in hero.getActiveAbilities()) {
                    if (ability.skillName == "ultratower") {                    
                        noUltraAbility1_F = false;
                    }
                }
            }
            if (tutorialMode) {
                foreach (GE_BaseHero hero in _unitManager.getHeroes()) {
                    if (!hero.hasAbilitiesInUI) {
                        UI_Screen_Gameplay.instance.addHeroCard(hero);
                        UI_Screen_Gameplay.instance.addHeroAbilityCards(hero);
                        hero.hasAbilitiesInUI = true;
                    }
                }
            }
            // The marker is moved to the UI layer and placed beside the first hero's first ability
            // card, offset from the card by half the card's width plus half the marker's width.
            if ( _unitManager.getHeroes().Count>0 && !noUltraAbility1_F) {
                UIO_HUDMapMarker _mapMarker = createLabelledMapMarker(_identifiableTowers["tutorialTower_B"].transform.position + new Vector3(-130f, 160f, -50f), "tap ability to ready it", -1f, "gTutorialTipbox_B", 35f);
                _mapMarker.z = -50f;
                MGTools.recursiveLayerChange(_mapMarker.transform, "UI");
                GE_BaseHero hero = _unitManager.getHeroes()[0] as GE_BaseHero;
                if (hero!=null) {
                    if (hero.heroCard.abilityCardA!=null) {
                        _mapMarker.x = hero.heroCard.abilityCardA.x + (hero.heroCard.abilityCardA.w/2f) + (_mapMarker.w/2f);
                        _mapMarker.y = hero.heroCard.abilityCardA.y;
                    }
                }
            }
            break;
            
            // Points at tutorialTower_B only when some hero has ultratower and the tower exists.
            case "tutorialEvent_G":
            bool noUltraAbility2_G = true;
            foreach (GE_BaseHero hero in _unitManager.getHeroes()) {
                foreach (GE_BaseActiveAbility ability in hero.getActiveAbilities()) {
                    if (ability.skillName == "ultratower") {                    
                        noUltraAbility2_G = false;
                    }
                }
            }
            if (!noUltraAbility2_G && _identifiableTowers.ContainsKey("tutorialTower_B")) {
                UIO_HUDMapMarker _mapMarker = createLabelledMapMarker(_identifiableTowers["tutorialTower_B"].transform.position + new Vector3(0f, 295f, 0f), "target the ability on this tower");
                _mapMarker.setGroundMarker(new Vector3(_mapMarker.transform.position.x, 0f, _mapMarker.transform.position.z));
                targetCameraOnObject(_identifiableTowers["tutorialTower_B"] , 1f);
            }
            break;

            case "clearMarkers":
            clearMarkers();
            break;
            
            // zoomout0 zooms fully out; zoomout20 only lowers zoom to 0.2 when it is above that.
            case "zoomout0":
            _cameraZoomLevel = 0;
            break;

            case "zoomout20":
            if (_cameraZoomLevel>0.2f) {
                _cameraZoomLevel = 0.2f;
            }
            break;
            
            // Remaining waves are cleared first; the boss message, achievement and apocalypse mode
            // follow only when no other living shark boss is left among the enemies.
            case "sharkBossDown":
            _missionManager.clearRemainingWaves();
            bool sharkBossStillRemaining = false;
            foreach (GE_BaseUnit enemy in _unitManager.getEnemies()) {
                GE_SharkBoss _sb = enemy as GE_SharkBoss;
                if (_sb!=null) {
                    if (!_sb.isDead) {
                        sharkBossStillRemaining = true;
                    }
                }
            }
            Debug.Log("#################### SHARK BOSS DOWN sharkBossStillRemaining: "+sharkBossStillRemaining);
            if (!sharkBossStillRemaining) {
                // Level index 19 gets its own boss name and achievement.
                if (GE_Main.instance.getLevelNum()==19) {
                    UI_Screen_Gameplay.instance.setBossDefeated("ZOMBIE SHARKS");
                    AchievementManager.AchievementZombieSharksDefeated();
                }
                else {
                    UI_Screen_Gameplay.instance.setBossDefeated("SHARK BOSS");
                    AchievementManager.AchievementSharkBossDefeated();
                }
                _enemyApocalypseMode = true;
            }
            break;
            
            // The kraken clears remaining waves and starts apocalypse mode straight away, without
            // checking for other bosses.
            case "krakenDown":
            Debug.Log("kraken down");
            AchievementManager.AchievementKrakenDefeated();
            _missionManager.clearRemainingWaves();
            UI_Screen_Gameplay.instance.setBossDefeated("KRAKEN");
            _enemyApocalypseMode = true;
            break;
            
            default:
            Debug.LogWarning("unrecognized engine event: "+inEventName);
            break;
        }
    }

    /// <summary>
    /// Answers a scripted wait by name: true once the named tutorial or battle condition holds,
    /// false otherwise, including unknown names, which also log a warning.
    /// </summary>
    public bool getWaitConditionMet(string inEventName) {
        switch(inEventName) {
            case "tutorialCondition_camControl":
            // Passes once combined pan distance passes 800 units and removes the drag hint at that
            // moment.
            if ((_panDiffTotalX + _panDiffTotalZ)>800) {
                if (_panDragHint!=null) {
                    _panDragHint.destruct();
                    _panDragHint = null;
                }
                return true;
            }
            break;

            // True once the first hero is selected, and also true when there are no heroes at all.
            case "tutorialCondition_A":
            if (_unitManager.getHeroes().Count>0) {
                if (_unitManager.getHeroes()[0].isSelected) {
                    return true;
                }
            }
            else {
                return true;
            }
            break;

            case "tutorialCondition_B":
            if (_unitManager.getHeroes().Count>0 && _namedPositionNodes.ContainsKey("A")) {
                float sqrMag = (_unitManager.getHeroes()[0].transform.position-_namedPositionNodes["A"]).sqrMagnitude;
                // Squared distance compared with 100 × 100 = 10000, i.e. the hero stands within
                // 100 units of node A.
                if (sqrMag<(100f*100f)) {
                    return true;
                }
            }
            break;
            
            // Passes once the deploy_A tower has a turret installed.
            case "tutorialCondition_towerA_hasInstallation":
            if (_identifiableTowers.ContainsKey("deploy_A")) {
                if (_identifiableTowers["deploy_A"].hasInstallation()) {
                    return true;
                }
            }
            break;
            
            // Passes when tutorialTower_B is repaired above 96 percent health.
            case "tutorialCondition_E":
            if (_identifiableTowers.ContainsKey("tutorialTower_B")) {
                if (_identifiableTowers["tutorialTower_B"].getHealthP()>0.96f) { 
                    return true;
                }
            }
            break;
            
            // True when no hero has ultratower, so the step is passed, or when an ability has been
            // readied.
            case "tutorialCondition_F":
            bool noUltraAbility1 = true;
            foreach (GE_BaseHero hero in _unitManager.getHeroes()) {
                foreach (GE_BaseActiveAbility ability in hero.getActiveAbilities()) {
                    if (ability.skillName == "ultratower") {                    
                        noUltraAbility1 = false;
                    }
                }
            }
            if (noUltraAbility1) {
                return true;
            }
            
            if (_unitManager.getPreppedAbility()!=null) {
                return true;
            }
            break;
            
            case "tutorialCondition_G":
            if (_identifiableTowers.ContainsKey("tutorialTower_B")) {
                bool noUltraAbility2 = true;
                foreach (GE_BaseHero hero in _unitManager.getHeroes()) {
                    foreach (GE_BaseActiveAbility ability in hero.getActiveAbilities()) {
                        if (ability.skillName == "ultratower") {                    
                            noUltraAbility2 = false;
                        }
                    }
                }
                if (noUltraAbility2) { // if we haven't yet gotten a hero ultra ability, the following no longer applies...
                    return true;
                }
                // True if tutorialTower_B or any other tower carries a dmgBoost affector.
                GE_UnitAffector _aff = _identifiableTowers["tutorialTower_B"].getAffectorNamed("dmgBoost");
                if (_aff!=null) {
                    return true;
                }
                
                foreach (GE_BaseTower tower in _unitManager.getTowers()) {
                    _aff = tower.getAffectorNamed("dmgBoost");
                    if (_aff!=null) {
                        return true;
                    }
                }
            }
            break;
            
            // True once the unit manager holds no enemies.
            case "allEnemiesDead":
            if (_unitManager.getEnemies().Count<1) {
                return true;
            }
            break;
            
            default:
            Debug.LogWarning("unrecognized engine condition: "+inEventName);
            break;
        }
        return false;
    }

    /// <summary>
    /// Starts a 2 second tower install drop on an existing tower. An upgrade keeps the tower's ID
    /// at current level + 1; a transform takes the ID for the path, at that type's current level
    /// and at least 1, and wins if both flags are set; otherwise inBuildName is used.
    /// </summary>
    public GE_DelayedDeployment setTowerInstallationInMotion(GE_BaseTower inTower, string inBuildName, bool isUpgrade = false, bool isTransform = false, int inTransformPath = 0) {
        GE_DelayedDeployment _installDeploy = createTypedObjectFromPrefab<GE_DelayedDeployment>(OTTTDAssets.instance.delayedTowerDeployment);
        _installDeploy.transform.position = inTower.transform.position;
        _installDeploy.unit = inTower;
        _installDeploy.dropBlurScale = 0.5f;
        _installDeploy.motionLineOffsetWidth = 40f;
        _installDeploy.setMode(GE_DelayedDeployment.ENUM_DelayMode.towerInstall, 2f);

        if (isUpgrade) {
            _installDeploy.towerInstallationName = inTower.towerIDName;
            _installDeploy.installationLevel = inTower.getCurrentLevel()+1;
            inTower.setUpgradeNum();
        }
        if (isTransform) {
            _installDeploy.towerInstallationName = inTower.getTransformationIDByPathNum(inTransformPath);
            _installDeploy.installationLevel = inTower.getCurrentLevelByType(_installDeploy.towerInstallationName);
            if (_installDeploy.installationLevel<1) {
                _installDeploy.installationLevel = 1;
            }
        }
        if (!isTransform && !isUpgrade) {
            _installDeploy.towerInstallationName = inBuildName;
        }

        // The tower takes its new identity right away, before the drop lands, and keeps the
        // deployment in pendingDeployment; its build marker is hidden.
        inTower.setTowerIdentity(null, _installDeploy.towerInstallationName);
        inTower.pendingDeployment = _installDeploy;
        _installDeploy.shakeVel = 100f;
        _installDeploy.deployMSG = "tower inbound";
        _installDeploy.initiateDeployment();
        _delayedTowerPlacements.Add(_installDeploy);
        _installDeploy.markerScale = 3f;
        inTower.markerObj.SetActive(false);
        return _installDeploy;
    }

    /// <summary>
    /// Starts every deployment whose ID equals the tag, so several may fire at once; a missing tag
    /// is only logged.
    /// </summary>
    public void handleCustomDeploy(string inTag) {
        Debug.Log("custom deploy > inTag: "+inTag);
        bool foundTags = false;
        for (int i=0; i<_delayedTowerPlacements.Count; i++) {
            if (_delayedTowerPlacements[i].deploymentID==inTag) {
                _delayedTowerPlacements[i].initiateDeployment();
                foundTags = true;
            }
        }
        if (!foundTags) {
            Debug.Log("handleCustomDeploy > tag not found: "+inTag);
        }
    }

    /// <summary>
    /// Creates a tip marker with an uppercase label 50 units narrower than the box and shifted by
    /// xOffset; the default timer of -1 means no timer is set. Markers are tracked for
    /// clearMarkers.
    /// </summary>
    public UIO_HUDMapMarker createLabelledMapMarker(Vector3 inPosition, string inLabel, float inTimer = -1, string inBoxSprite = "gTutorialTipbox", float xOffset = 0) {
        UIO_HUDMapMarker _marker = createObjectFromPrefab(OTTTDAssets.instance.mapHUD_labeledMarker) as UIO_HUDMapMarker;
        _marker.transform.position = inPosition;
        _marker.setBoxSprite(inBoxSprite);
        if (_marker==null) {
            Debug.LogError("failed to make map marker");
            return null;
        }
        
        MGSpriteString _string = createCustomObject<MGSpriteString>("markerLabel");
        _string.lineWidth = _marker.w - 50;
        _string.transform.parent = _marker.transform;
        _string.LPZ();
        _string.lx = xOffset;
        _string.lz = -1f;
        _string.alignment = MGSpriteString.stringAlignment.center;
        _string.vertAlignment = MGSpriteString.stringVerticalAlignment.center;
        _string.setString(inLabel.ToUpper(), "font_OTTTD_heading", Color.white);
        
        if (inTimer!=-1) {
            _marker.setTimer(inTimer);
        }
        _mapMarkers.Add(_marker);
        
        return _marker;
    }
    
    /// <summary>
    /// Entries already destroyed elsewhere compare equal to null and are skipped before the list is
    /// emptied.
    /// </summary>
    public void clearMarkers() {
        foreach (UIO_HUDMapMarker _marker in _mapMarkers) {
            if (_marker!=null) {
                _marker.destruct();
            }
        }
        _mapMarkers.Clear();
    }


    /// <summary>
    /// Queues debris for renderGibs to bake into the ground textures.
    /// </summary>
    public void setDebrisForBake(GE_DynamicGroundRenderable inObj) {
        _debrisBakeArray.Add(inObj);
    }

    private void startGame(MGBaseObject obj) {
        _fxManager.reset();
    }
    
    /// <summary>
    /// Tears down the current level: objects, FX, mission data, lookups, bake cameras, render
    /// textures, materials and pending bake objects, and stops the cheat bursts. The shadow camera
    /// list may already be null because renderEnvironmentalShadows nulls it.
    /// </summary>
    public void clearMap() {
        // ----
        destructObjects();
        _fxManager.reset();
        // ----

        _missionManager.clearMissionData();
        _missionManager.setMissionState(GE_SubSys_MissionManager.missionState.suspended);

        _solidScenery.Clear();
        _namedPositionNodes.Clear();
        _identifiableTowers.Clear();
        _delayedTowerPlacements.Clear();

        foreach (Camera rttCam in _rttCameras) {
            GameObject.Destroy(rttCam.gameObject);
        }
        _rttCameras.Clear();

        if (_shadowCameras!=null) {
            foreach (Camera shadowCam in _shadowCameras) {
                GameObject.Destroy(shadowCam.gameObject);
            }
            _shadowCameras.Clear();
        }
        
        // Each render texture is released on the GPU before its object is destroyed.
        foreach (RenderTexture rtt in _rttGroundTextures) {
			rtt.Release();
            GameObject.Destroy(rtt);
        }
        _rttGroundTextures.Clear();
        
        foreach (Material rttMat in _rttGroundMaterials) {
            GameObject.Destroy(rttMat);
        }
        _rttGroundMaterials.Clear();
        
        foreach (MGBaseObject _debrisObj in _debrisBakeArray) {
            _debrisObj.destruct();
        }
        _debrisBakeArray.Clear();
        
        foreach (MGBaseObject _decal in _groundBakeArray) {
            _decal.destruct();
        }
        _groundBakeArray.Clear();
        
        foreach (GameObject go in _prefabDecalArray) {
            GameObject.Destroy(go);
        }
        _prefabDecalArray.Clear();
        
        _levelCheatGibNum = 0f;
        
    }
    
    /// <summary>
    /// Returns camera X and camera Z plus 1000, the same amount loadMapAndMission places the camera
    /// behind its target.
    /// </summary>
    public Vector2 getCamPosition() {
        return new Vector2(mapCamera.transform.position.x, mapCamera.transform.position.z + 1000);
    }

    /// <summary>
    /// Raycasts up to 10000 units against the groundPlane layer only; on a miss wc is set to zero
    /// and false is returned.
    /// </summary>
    public bool getGroundCoordinateFromScreenInput(Vector3 inInput, out Vector3 wc) {
        Ray r = mapCamera.ScreenPointToRay(inInput);
            RaycastHit hitInfo;
        int groundMask = 1 << LayerMask.NameToLayer("groundPlane");
            if (Physics.Raycast(r, out hitInfo, 10000f, groundMask)) {
                wc = hitInfo.point;
                return true;
            }
        wc = Vector3.zero;
        return false;
    }

    public void setSelectionRingScale(Vector3 inScale) {
        _selectionRingScale = inScale;
    }

    public void disablePan() {
        _panMap = false;
    }
    
    //---------------------------------------------------------------------------------------
    //-------------------- INPUT ------------------------------------------
    protected override bool handleDown(int tID, Vector3 tPosition) {
        // A touch down starts a pan for that finger and records the ground point under it;
        // updateCamera moves the view as the finger moves.
        base.handleDown( tID, tPosition );
            _activePanFingerID = tID;
            _panMap = true;
            getGroundCoordinateFromScreenInput(tPosition, out _panFrom);
        return false;
    }

    protected override bool handleMoved(Vector3 tVec, Vector3 tPosition) {
        base.handleMoved( tVec, tPosition );
        return false;
    }

    protected override bool handleUp(int tID, Vector3 tPosition) {
        base.handleUp( tID, tPosition );
        // On level 0, taps within 25 units of _levelCheatLoc are counted; the twentieth runs the
        // unlock-levels console command and starts 1000 frames of shrapnel bursts.
        if (GE_Main.instance.getLevelNum()==0) {
            Vector3 _wc;
            getGroundCoordinateFromScreenInput(tPosition, out _wc);
            if ( (_levelCheatLoc - _wc).magnitude < 25f) {
                _levelUnlockCheatNum ++;
                if (_levelUnlockCheatNum==20) {
                    GE_Main.instance.handleConsoleCommand_unlocklevels(new string[1]);
                    _levelCheatGibNum = 1000f;
                }
            }
        }
        
        
            // Panning stops only when the lifted finger is the one that started it, so a second
            // finger lifting does not end the pan.
            if (tID == _activePanFingerID) {
                _panMap = false;
            }
        return false;
    } 

    void approximateCameraCorrectionAfterZoomChange(float zoomDirection) {

    } 

    /// <summary>
    /// Zooms out by mag × 0.003 × ratio, e.g. mag 100 at ratio 1 lowers zoom by 0.3, clamped at 0;
    /// the pinch centre is stored so updateCamera keeps that ground point under the fingers.
    /// </summary>
    protected override bool handlePinchClose(float mag, float ratio, Vector3 centroid) {
        _screenCentroid = centroid;
        getGroundCoordinateFromScreenInput(centroid, out _worldZoomCentroid);
        _applyCorrectionForZoomCentroid = true;

        _cameraZoomLevel -= mag*0.003f*ratio;
        if (_cameraZoomLevel < 0) {
            _cameraZoomLevel = 0f;
        }
        if (_cameraZoomLevel > 0f) {
            approximateCameraCorrectionAfterZoomChange(-1f);
        }
        
        _mapScaleCurrent -= mag*0.003f*ratio;
        if (_mapScaleCurrent < _mapScaleMin) {
            _mapScaleCurrent = _mapScaleMin;
        }
        return false;
    }

    /// <summary>
    /// Zooms in by the same amount as a pinch close zooms out, clamped at 1, and map scale rises by
    /// the same step up to its maximum.
    /// </summary>
    protected override bool handlePinchOpen(float mag, float ratio, Vector3 centroid) {
        _screenCentroid = centroid;
        getGroundCoordinateFromScreenInput(centroid, out _worldZoomCentroid);
        _applyCorrectionForZoomCentroid = true;

        _cameraZoomLevel += mag*0.003f*ratio;
        if (_cameraZoomLevel > 1f) {
            _cameraZoomLevel = 1f;
        }
        if (_cameraZoomLevel < 1f) {
            approximateCameraCorrectionAfterZoomChange(1f);
        }
        
        _mapScaleCurrent += mag*0.003f*ratio;
        if (_mapScaleCurrent > _mapScaleMax) {
            _mapScaleCurrent = _mapScaleMax;
        }
        return false;
    }

    /// <summary>
    /// Each wheel notch moves zoom and map scale by 0.1 in the wheel's direction, clamped to their
    /// ranges; the pointer's ground point is kept for the centring correction.
    /// </summary>
    protected override bool handleMouseWheel(float wDelta, Vector3 mousePosition) {
        _screenCentroid = mousePosition;
        getGroundCoordinateFromScreenInput(mousePosition, out _worldZoomCentroid);
        _applyCorrectionForZoomCentroid = true;

        if (wDelta>0) {
            _mapScaleCurrent += 0.1f;
            if (_mapScaleCurrent > _mapScaleMax) {
                _mapScaleCurrent = _mapScaleMax;
            }
            if (_cameraZoomLevel<1f) {
                approximateCameraCorrectionAfterZoomChange(1f);
            }
            _cameraZoomLevel += 0.1f;
            if (_cameraZoomLevel > 1f) {
                _cameraZoomLevel = 1f;
            }
        }
        if (wDelta<0) {
            _mapScaleCurrent -= 0.1f;
            if (_mapScaleCurrent < _mapScaleMin) {
                _mapScaleCurrent = _mapScaleMin;
            }
            if (_cameraZoomLevel > 0f) {
                approximateCameraCorrectionAfterZoomChange(-1f);
            }
            _cameraZoomLevel -= 0.1f;
            if (_cameraZoomLevel < 0f) {
                _cameraZoomLevel = 0f;
            }
        }

        return false;
    }
    //-----------------------------------------------------
    
    public void targetCameraOnObject(MGBaseObject inObject, float inFocusVal) {
        // inFocusVal is both the focus time in seconds on each axis and the pull strength, which
        // updateCamera caps at 1.
        _focusValX = inFocusVal;
        _focusValY = inFocusVal;
        _focusObj  = inObject;     
    }

    public void targetCameraOnUnit(GE_BaseUnit inUnit, float inFocusVal) {
        targetCameraOnObject(inUnit, inFocusVal);
    }
    
    /// <summary>
    /// Works out XP, coins and gems. A win on level 5 gives 5 × 100 + 800 = 1300 XP; a loss before
    /// wave 1 gives 0; a loss at wave 4 of 10 gives 500 + 800 × 0.3 × 0.25 = 560. Each extra star
    /// over the record adds 500 XP.
    /// </summary>
    private void CalculateWinnings ( bool won, int ratingDifference, int inRating) {
        if ( won ) {
            XpToGive = GE_Main.instance.getLevelNum() * 100 + 800;
        } else if ( _missionManager.currentWave < 1 ) {
            XpToGive = 0;
        } else {
            XpToGive = (int)(GE_Main.instance.getLevelNum () * 100 + 800f * ( (float)(_missionManager.currentWave - 1) / _missionManager.totalWaves ) * 0.25f);
        }
        
        if ( ratingDifference > 0 ) {
            XpToGive += ratingDifference*500;
        }

        // Every living hero with fieldProfessor multiplies the XP again, so two such heroes
        // compound.
        foreach ( GE_BaseHero h in _unitManager.getHeroes ()) {
            if ( !h.isDead && h.datafile.skillRanks.ContainsKey("fieldProfessor")) {
                GE_HeroSkill skill = h.datafile.skillRanks["fieldProfessor"];
                XpToGive = (int)(XpToGive * ( 1f + ( GE_GameConst.getSkillVal_fieldProfessorMultiplier () + skill.skillRank*GE_GameConst.getSkillVal_fieldProfessorMultiplierInc ()) ));
            }
        }

        // Coins: a win on level 5 gives 5 × 550 + 2400 = 5150; a loss at wave 4 of 10 gives 1500 +
        // 2400 × 0.4 × 0.5 = 1980; each new star adds 1500 + 200 per level.
        if ( won ) {
            CoinsToGive = GE_Main.instance.getLevelNum () * 550 + 2400;
        } else {
            CoinsToGive = (int)(GE_Main.instance.getLevelNum () * 300 + 2400f * ( (float)_missionManager.currentWave / _missionManager.totalWaves ) * 0.5f);
        }
        
        if ( ratingDifference > 0 ) {
            CoinsToGive += ratingDifference*(1500 + GE_Main.instance.getLevelNum() * 200);
        }
        
        // Gems only for 3 stars, level number / 3 in integer division, e.g. level 5 gives 1 and
        // levels 0 to 2 give none.
        if ( inRating == 3 ) {
            GemsToGive = GE_Main.instance.getLevelNum() / 3;
        } else {
            GemsToGive = 0;
        }
    }

    /// <summary>
    /// Checks for match end. A win needs a running mission with no enemies and no waves left; stars
    /// come from HQ health, e.g. 0.7 gives 2 and 0.95 gives 3. A dead HQ is checked afterwards and
    /// turns the result into a loss.
    /// </summary>
    public void checkMissionParameters() {
        bool endMatch = false;
        if (GE_Main.instance.missionRunning()) {
            if (_unitManager.getEnemies().Count==0) {
                
                if (_missionManager.getWaves().Count==0) {
                    Debug.Log("### End of match: It appears that you won");                
                    endMatch = true;
                    wonLevel = true;
                    MGLocalStorage.setInt("didShowMessagesOnLevel"+GE_Main.instance.getLevelNum().ToString(), 1);
                    Rating = 1;
                    if (_unitManager.getHQ()!=null) {
                        if (_unitManager.getHQ().getHealthP()>0.5f) {
                            Rating = 2;
                        }
                        if (_unitManager.getHQ().getHealthP()>0.9f) {
                            Rating = 3;
                        }
                    }
                }
                else if (_missionManager.currentWaveEnemiesKilled() && _missionManager.currentWaveLeadout>0f) {
                    _missionManager.skipWaveLeadout();
                }
            }
        }
        if (_unitManager.getHQ()!=null) {
            if (_unitManager.getHQ().isDead) {
                Debug.Log("### End of match: You lost, sad for you");
                endMatch = true;
                wonLevel = false;
                targetCameraOnUnit(_unitManager.getHQ(), 1f);
                Rating = 0;
            }
        }
        
        
        if (endMatch) {
            Debug.Log("### End of match: collecting reward data");
            int newRank = Rating;
            // Only improvement over the stored record counts, so replaying for fewer stars gives a
            // difference of zero.
            int ratingDifference = newRank - GE_GameData.getLevelRecord(GE_Main.instance.getCurrentMap());
            if (ratingDifference < 0) {
                ratingDifference = 0;
            }
            CalculateWinnings(wonLevel, ratingDifference, newRank);
            
            GE_GameData.giveHeroCoins( CoinsToGive );
            GE_GameData.giveGems(GemsToGive);

            Debug.Log("### End of match: collecting hero data");
            UI_Screen_Gameplay.instance.setEndMatch(wonLevel, Rating, "3 STAR BONUS:", "HCI MG Mk1", "[machine gun]");
            // Surviving heroes are made invulnerable and the hero-down slow motion is cancelled so
            // the result screen is not interrupted.
            foreach (GE_BaseUnit heroUnit in _unitManager.getHeroes()) {
                if (heroUnit!=null) {
                    if (!heroUnit.isDead) {
                        heroUnit.canDie = false;
                    }
                }
            }
            
            _soldierDownSeq = 0f;
            GE_Main.instance.engineTimeScaleMultiplier = 1f;
            GE_GameData.dataSave_heroTeam();
            GE_GameData.setLevelRecord(GE_Main.instance.getCurrentMap(), Rating);	

			if (wonLevel == true) {
				GE_Main.instance.missionPass();
			} else {
				GE_Main.instance.missionFail();
			}


			if (wonLevel) {
				AchievementManager.AchievementLevelComplete(GE_Main.instance.getLevelNum());

				// Tower and HQ achievements are checked only on won levels above 1.
				if (GE_Main.instance.getLevelNum() > 1) {
					AchievementManager.AchievementHQHealth(_unitManager.getHQ().getHealthP());
					AchievementManager.AchievementTowerAchievements(!_achievement_TowerBuilt, _achievement_OnlyRockets, _achievement_NoUpgrades);
					AchievementManager.AchievementSafetyFirst(_unitManager.getTowers());
				}
			}
        }
    }

    /// <summary>
    /// Picks a unit under the screen point or else the closest ally within 250 units; a tower
    /// without a turret is refused. Otherwise it gets a basic shield affector with the given rank
    /// and lifespan and true is returned.
    /// </summary>
    public bool shieldHCAllyLocation(Vector3 inLocation, Vector3 inScreenPosition, GE_BaseHero inHero, int inRank, float inLifespan) {
        GE_BaseUnit unitTarget = _unitManager.findUnitAtScreenPosition(inScreenPosition);
        if (unitTarget==null) {
            unitTarget = _unitManager.getClosestHCAllyToLocationWithMaxRadius(inLocation, 250f, null);
        }
        if (unitTarget!=null) {
            GE_BaseTower _tower = unitTarget as GE_BaseTower;
            if (_tower!=null) {
                if (!_tower.hasInstallation()) {
                    return false;
                }
            }
            GE_UnitAffector_HCIBasicShield _shieldAffector = new GE_UnitAffector_HCIBasicShield();
            _shieldAffector.effectLifespan = inLifespan;
            _shieldAffector.effectRank = inRank;
            unitTarget.addAffector(_shieldAffector);
            return true;
        }
        return false;
    }
    
    public void spawnClusterBombsAtLocation(Vector3 inLocation, int inNumBombs) {
    }
    
    /// <summary>
    /// Each rocket picks its own random enemy, so one enemy can be targeted by several; with no
    /// enemies nothing is launched.
    /// </summary>
    public void createRockethell(int numRockets) {
        if (_unitManager.getEnemies().Count>0) {
            for (int i=0; i<numRockets; i++) {
                GE_BaseUnit target = MGTools.getRandomElementFromList(_unitManager.getEnemies());
                spawnHellRocketAtTarget(target);
            }
        }        
    }

    /// <summary>
    /// Mines get a small random height of up to 3 units above the given point.
    /// </summary>
    public GE_LandMine deployLandMine(Vector3 inLocation) {
        GE_LandMine _landMine = createTypedObjectFromPrefab<GE_LandMine>(OTTTDAssets.instance.projectile_landMine);
        _landMine.transform.position = inLocation + new Vector3(0f, Random.value * 3f, 0f);
        return _landMine;
    }

    public GE_LandMine deployFireMine(Vector3 inLocation) {
        GE_LandMine _landMine = createTypedObjectFromPrefab<GE_LandMine>(OTTTDAssets.instance.projectile_fireMine);
        _landMine.transform.position = inLocation;
        return _landMine;
    }

    /// <summary>
    /// A fire-only 3500 damage missile at half size and half blast radius, dropped from 5000 to
    /// 7500 units above the origin onto the target.
    /// </summary>
    public void spawnHellRocketAtTarget(GE_BaseUnit inTarget) {
        GE_LongRangeMissile _lrm = createTypedObjectFromPrefab<GE_LongRangeMissile>(OTTTDAssets.instance.projectile_LRM);
        _lrm.dmgPhysical = 0f;
        _lrm.dmgFire = 3500f;
        _lrm.dmgEnergy = 0f;
        _lrm.AOERadius *= 0.5f;
        _lrm.transform.localScale = new Vector3(_lrm.transform.localScale.x * 0.5f, _lrm.transform.localScale.y * 0.5f, _lrm.transform.localScale.z * 0.5f); 
        _lrm.transform.position = new Vector3(0f, 5000f + Random.value*2500f, 0f);
        _lrm.transform.LookAt(Vector3.down);
        _lrm.launch(_lrm.transform.position, _lrm.transform.rotation, inTarget, 2.5f, 2.5f, null, Vector3.zero);
    }
    
    /// <summary>
    /// Takes a pooled field for the type, moves it and sets its type each time, since cloak and
    /// enemyCloak share one pool. An exhausted pool or an unlisted type returns null with an error.
    /// </summary>
    public GE_DynamicForce_ConstantField spawnConstantFieldAtLocation(Vector3 inLocation, GE_BaseUnit inUnit, GE_DynamicForce_ConstantField.ENUM_FieldType inType) {
        GE_DynamicForce_ConstantField _field = null;
        switch(inType) {
            case GE_DynamicForce_ConstantField.ENUM_FieldType.cloak:
            _field = _objPool_cloakingFields.getAvailableObject<GE_DynamicForce_ConstantField>();
            break;
            case GE_DynamicForce_ConstantField.ENUM_FieldType.enemyCloak:
            _field = _objPool_cloakingFields.getAvailableObject<GE_DynamicForce_ConstantField>();
            break;
            case GE_DynamicForce_ConstantField.ENUM_FieldType.disruption:
            _field = _objPool_disruptionFields.getAvailableObject<GE_DynamicForce_ConstantField>();
            break;
            case GE_DynamicForce_ConstantField.ENUM_FieldType.quantum:
            _field = _objPool_quantumFields.getAvailableObject<GE_DynamicForce_ConstantField>();
            break;
        }

        if (_field!=null) {
            _field.transform.position = inLocation;
            _field.fieldType = inType;
            _field.updateNearbyUnits();
        }
        else {
            Debug.LogError("couldn't make GE_DynamicForce_ConstantField type: "+inType);
        }
        return _field;
    }

    /// <summary>
    /// Every listed wave type uses the same shockwave prefab; setWaveType is what tells them apart.
    /// Unlisted types log an error and return null.
    /// </summary>
    public GE_DynamicForce_BlastWave spawnBlastWave(Vector3 inLocation, GE_DynamicForce_BlastWave.ENUM_WaveType inType) {
        GE_DynamicForce_BlastWave _wave = null;
        
        switch(inType) {

            case GE_DynamicForce_BlastWave.ENUM_WaveType.cripple:
            _wave = createTypedObjectFromPrefab<GE_DynamicForce_BlastWave>(OTTTDAssets.instance.dynForce_fluxShockwave);
            break;
            
            case GE_DynamicForce_BlastWave.ENUM_WaveType.heroBerserk:
            _wave = createTypedObjectFromPrefab<GE_DynamicForce_BlastWave>(OTTTDAssets.instance.dynForce_fluxShockwave);
            break;

            case GE_DynamicForce_BlastWave.ENUM_WaveType.enemyBerserk:
            _wave = createTypedObjectFromPrefab<GE_DynamicForce_BlastWave>(OTTTDAssets.instance.dynForce_fluxShockwave);
            break;
            
            case GE_DynamicForce_BlastWave.ENUM_WaveType.energy:
            _wave = createTypedObjectFromPrefab<GE_DynamicForce_BlastWave>(OTTTDAssets.instance.dynForce_fluxShockwave);
            break;

            case GE_DynamicForce_BlastWave.ENUM_WaveType.healHeroes:
            _wave = createTypedObjectFromPrefab<GE_DynamicForce_BlastWave>(OTTTDAssets.instance.dynForce_fluxShockwave);
            break;

            case GE_DynamicForce_BlastWave.ENUM_WaveType.repairTowers:
            _wave = createTypedObjectFromPrefab<GE_DynamicForce_BlastWave>(OTTTDAssets.instance.dynForce_fluxShockwave);
            break;

            case GE_DynamicForce_BlastWave.ENUM_WaveType.shock:
            _wave = createTypedObjectFromPrefab<GE_DynamicForce_BlastWave>(OTTTDAssets.instance.dynForce_fluxShockwave);
            break;
            
            case GE_DynamicForce_BlastWave.ENUM_WaveType.shield:
            _wave = createTypedObjectFromPrefab<GE_DynamicForce_BlastWave>(OTTTDAssets.instance.dynForce_fluxShockwave);
            break;

            case GE_DynamicForce_BlastWave.ENUM_WaveType.antiReality:
            _wave = createTypedObjectFromPrefab<GE_DynamicForce_BlastWave>(OTTTDAssets.instance.dynForce_fluxShockwave);
            break;

            case GE_DynamicForce_BlastWave.ENUM_WaveType.hack:
            _wave = createTypedObjectFromPrefab<GE_DynamicForce_BlastWave>(OTTTDAssets.instance.dynForce_fluxShockwave);
            break;

            case GE_DynamicForce_BlastWave.ENUM_WaveType.fire:
            _wave = createTypedObjectFromPrefab<GE_DynamicForce_BlastWave>(OTTTDAssets.instance.dynForce_fluxShockwave);
            break;

            default:
            Debug.LogError("spawnBlastWave > bad wave type: "+inType);
            break;
        }
        
        if (_wave!=null) {
            _wave.setWaveType(inType);
            _wave.transform.position = inLocation;
        }
        return _wave;
    }
    
    /// <summary>
    /// Throws out gibs with random force, spin and position jitter, each trailing an explosion
    /// entrail, and marks them explosive with the given fire damage.
    /// </summary>
    public void genExplosiveGibs(Vector3 inPosition, int numGibs, float inDMG) {
        for (int i=0; i<numGibs; i++) {
            float upforce = 0.8f + UnityEngine.Random.value;
            // Scaling by count - 0.0001 keeps the index below the count even when Random.value
            // returns 1, e.g. 4 prefabs gives at most floor(3.9999) = 3.
            int gibShrapSelection = (int)Mathf.Floor(UnityEngine.Random.value * ((OTTTDAssets.instance.shrap_horror_meaty.Count)-0.0001f) );
            GE_ExplodedShrap _gibs = (createObjectFromPrefab(OTTTDAssets.instance.shrap_horror_meaty[gibShrapSelection]) as GE_ExplodedShrap);
            // nonRenderShrap is not in the tile cameras' culling mask, so these gibs are not baked
            // into the ground.
            _gibs.gameObject.layer = LayerMask.NameToLayer("nonRenderShrap");
            _gibs.isExplosive = true;
            _gibs.explosiveFireDMG = inDMG;
            Vector3 gibForce = new Vector3(MathLib.rsplit, upforce, MathLib.rsplit);
            bool useQuadraticVelocity = true;
            _gibs.setForce(useQuadraticVelocity, gibForce*1.33f);
            _gibs.transform.position = inPosition + new Vector3(MathLib.rsplit*10f, MathLib.rsplit*20f, MathLib.rsplit*10f);
            _gibs.transform.rotation = Quaternion.Euler(new Vector3(UnityEngine.Random.value*360, UnityEngine.Random.value*360, UnityEngine.Random.value*360));
            GE_FX_ExplosionEntrail _ent = _fxManager.spawnExplosionEntrail(_gibs.gameObject);
            // Lifespan L falls between 0.5 and 7.5 seconds; the fade value is L/8 moved halfway to
            // 1, e.g. L = 4 gives 0.5 and then 0.75.
            _ent.lifespan = 0.5f + UnityEngine.Random.value * 7f;
            _ent.entrailFadeBy = _ent.lifespan / 8f;
            _ent.entrailFadeBy += (1f - _ent.entrailFadeBy) * 0.5f;
            _ent.useSmokeyPuffs = true;
        }
    }

    /// <summary>
    /// Targets the enemy under the screen point or else the closest enemy within 250 units; returns
    /// false when neither exists.
    /// </summary>
    public bool ruinEnemyAtLocation(Vector3 inLocation, Vector3 inScreenPosition, float inDuration, float inDMG) {
        GE_BaseUnit unitTarget = null; 
        unitTarget = _unitManager.findEnemyByScreenPosition(inScreenPosition);
        if (unitTarget==null) {
            unitTarget = _unitManager.getClosestEnemyToLocationWithMaxRadius(inLocation, 250f);
        }
        // ---------------
        if (unitTarget!=null) {
            unitTarget.ruin(inDuration, inDMG);
            return true;
        }
        return false;
    }
    
    /// <summary>
    /// Same targeting; the missile drops from 5000 to 6000 units above the origin and is credited
    /// to inHero.
    /// </summary>
    public bool spawnLRMAtLocation(Vector3 inLocation, Vector3 inScreenPosition, GE_BaseHero inHero, float lrmDMG) {
        GE_BaseUnit unitTarget = null;        
        unitTarget = _unitManager.findEnemyByScreenPosition(inScreenPosition);
        if (unitTarget==null) {
            unitTarget = _unitManager.getClosestEnemyToLocationWithMaxRadius(inLocation, 250f);
        }
        
        if (unitTarget!=null) {
            GE_LongRangeMissile lrm = (createObjectFromPrefab(OTTTDAssets.instance.projectile_LRM) as GE_LongRangeMissile);
            lrm.dmgFire = lrmDMG;
            lrm.transform.position = new Vector3(0f, 5000f + UnityEngine.Random.value*1000f, 0f);
            lrm.transform.LookAt(Vector3.down);
            lrm.launch(lrm.transform.position, lrm.transform.rotation, unitTarget, 2.5f, 2.5f, inHero, Vector3.zero);
            return true;
        }
        return false;
    }
    
    /// <summary>
    /// Collects enemies whose ground position lies within 200 units, squared as 40000; the cannon
    /// is created only if at least one is found.
    /// </summary>
    public bool initiateSatCannon(Vector3 inLocation, GE_BaseHero inHero, float inLifespan) {
        List<GE_BaseUnit> _targetsInRadius = new List<GE_BaseUnit>();
        for (int i=0; i<_unitManager.getEnemies().Count; i++) {
            GE_BaseUnit unit = _unitManager.getEnemies()[i];
            if ((unit.groundPosition - inLocation).sqrMagnitude<200f*200f) {
                _targetsInRadius.Add(unit);
            }
        }
        // ------------------------
        if (_targetsInRadius.Count>0) {
            GE_DynamicForce_SatCannon _cannon = createTypedObjectFromPrefab<GE_DynamicForce_SatCannon>(OTTTDAssets.instance.dynForce_satCannon);
            _cannon.lifeSpan = inLifespan;
            _cannon.transform.position = new Vector3(inLocation.x, 0.1f, inLocation.z);
            _cannon.setTargetUnits(_targetsInRadius);
            return true;
        }
        return false;
    }
    
    /// <summary>
    /// Same targeting as ruinEnemyAtLocation; adds a mark affector with the given lifespan.
    /// </summary>
    public bool markEnemy(Vector3 inLocation, Vector3 inScreenPosition, GE_BaseHero inHero, float inLifespan) {
        GE_BaseUnit unitTarget = null;
        unitTarget = _unitManager.findEnemyByScreenPosition(inScreenPosition);
        if (unitTarget==null) {
            unitTarget = _unitManager.getClosestEnemyToLocationWithMaxRadius(inLocation, 250f);
        }

        if (unitTarget!=null) {
            GE_UnitAffector_Mark _markAffector = new GE_UnitAffector_Mark();
            _markAffector.effectLifespan = inLifespan;
            unitTarget.addAffector(_markAffector);
            return true;
        }
        return false;
    }
    
    /// <summary>
    /// The blip is put on the ground at y = 0.5 under the given point.
    /// </summary>
    public GE_groundTargetWarningBlip createGroundWarningBlipAtLocation(Vector3 inPosition, bool inUseTimer=true) {
        GE_groundTargetWarningBlip _blip = createObjectFromPrefab(OTTTDAssets.instance.mapHUD_groundTargetWarningBlip) as GE_groundTargetWarningBlip;
        _blip.transform.position = new Vector3(inPosition.x, 0.5f, inPosition.z);
        _blip.useTimer = inUseTimer;
        return _blip;
    }
    
    public void spawnBombStrikeAtLocation(Vector3 inLocation, string inType, int numBombs) {
        float groundRadius = 250f;
        for (int i=0; i<numBombs; i++) {
            // ------------------------
            float _sourceX = MathLib.rsplit * groundRadius;
            // Each bomb starts at a random horizontal offset scaled by 250 and at 2500 + i × 250
            // plus up to 125 units high, so later bombs fall from higher up; a warning blip marks
            // its spot.
            float _sourceZ =  MathLib.rsplit * groundRadius;

            GE_MortarShell _bomb = null;
            if (inType=="fire") {
                _bomb = (createObjectFromPrefab(OTTTDAssets.instance.projectile_fireBomb) as GE_MortarShell);
            }
            if (inType=="electro") {
                _bomb = (createObjectFromPrefab(OTTTDAssets.instance.projectile_electroBomb) as GE_MortarShell);
            }
            if (inType=="frag") {
                _bomb = (createObjectFromPrefab(OTTTDAssets.instance.projectile_impactBomb) as GE_MortarShell);
            }
            
            // Random.value is drawn twice, so fire is about 33 percent, electro about 22 percent
            // and frag about 45 percent; each damage type is then multiplied by 1.33.
            if (inType=="deathpocalypse") {
                if (Random.value<0.33f) {
                    _bomb = (createObjectFromPrefab(OTTTDAssets.instance.projectile_fireBomb) as GE_MortarShell);
                }
                else if (Random.value<0.33f) {
                    _bomb = (createObjectFromPrefab(OTTTDAssets.instance.projectile_electroBomb) as GE_MortarShell);
                }
                else {
                    _bomb = (createObjectFromPrefab(OTTTDAssets.instance.projectile_impactBomb) as GE_MortarShell);
                }
                if (_bomb!=null) {
                    _bomb.dmgEnergy *= 1.33f;
                    _bomb.dmgPhysical *= 1.33f;
                    _bomb.dmgFire *= 1.33f;
                }
            }

            // An unknown type fails on the first bomb and returns, so none are spawned.
            if (_bomb==null) {
                Debug.LogError("spawnBombStrikeAtLocation > bad bomb type: "+inType);
                return;
            }
            _bomb.transform.position = inLocation + new Vector3(_sourceX, 2500 + i*250 + UnityEngine.Random.value*125f, _sourceZ);
            createGroundWarningBlipAtLocation(_bomb.transform.position, true);
        }
    }
    // ------------------------------------
    public void spawnAirSupportAtLocation(Vector3 inLocation, GE_BaseHero heroUnit, float duration) {
        // The chopper enters 250 units beyond the zoomed-in X limit on the same side as the hero.
        float _spawnX = 0f;
        if (heroUnit.transform.position.x < 0f) {
            _spawnX = -_xLimitZoomedIn - 250f;
        }
        else {
            _spawnX = _xLimitZoomedIn + 250f;
        }

        GE_HCChopper _chopper = _unitManager.spawnHCIVehicle(OTTTDAssets.instance.herocorp_chopper, new Vector3(_spawnX, 0f, 0f)) as GE_HCChopper;
        _chopper.targetPosition = inLocation;
        _chopper.spawnerUnit = heroUnit;
        _chopper.supportTimer = duration;
    }

    /// <summary>
    /// Targets a unit under the screen point or else the closest ally within 250 units, refusing
    /// towers without a turret. The mine spawns 100 units above the target and is linked back to it
    /// as a hero or tower.
    /// </summary>
    public GE_DefenderMine spawnDefenderMineAtLocation(Vector3 inLocation, GE_BaseHero heroUnit, Vector3 inScreenPosition) {
        GE_BaseUnit unitTarget = _unitManager.findUnitAtScreenPosition(inScreenPosition);
        if (unitTarget==null) {
            unitTarget = _unitManager.getClosestHCAllyToLocationWithMaxRadius(inLocation, 250f, null);
        }
        if (unitTarget!=null) {
            GE_BaseTower _tower = unitTarget as GE_BaseTower;
            if (_tower!=null) {
                if (!_tower.hasInstallation()) {
                    unitTarget = null;
                }
            }
        }

        if (unitTarget!=null) {
            GE_DefenderMine _dMine = _unitManager.spawnHCIVehicle(OTTTDAssets.instance.herocorp_defenderMine, unitTarget.transform.position + new Vector3(0f, 100f, 0f)) as GE_DefenderMine;
            _dMine.spawnerUnit = unitTarget;
            GE_BaseHero hero = unitTarget as GE_BaseHero;
            if (hero!=null) {
                hero.setDefenderMine(_dMine);
            }
            GE_BaseTower tower = unitTarget as GE_BaseTower;
            if (tower!=null) {
                tower.setDefenderMine(_dMine);
            }
            return _dMine;
        }
        return null;
    }
    
    /// <summary>
    /// Every 0.5 seconds it renders one tile's bake camera, lowers each debris object's render
    /// count and removes and destroys those that drop below 1. Tiles are visited in turn, so a
    /// count equal to the tile count covers every tile once.
    /// </summary>
    private void renderGibs() {
        if (_debrisBakeArray.Count>0) {
            _debrisBakeTimer -= MGTime.deltaTime;
            if (_debrisBakeTimer<0) {
                _debrisBakeTimer = 0.5f;
                _rttCameras[_debrisBakeIndex].gameObject.SetActive(true);
                _rttCameras[_debrisBakeIndex].Render();
                _rttCameras[_debrisBakeIndex].gameObject.SetActive(false);
                // Iterating backwards lets RemoveAt run without skipping entries.
                for (int i = _debrisBakeArray.Count-1; i>=0; i--) {
                    GE_DynamicGroundRenderable _debris = _debrisBakeArray[i];
                    _debris.groundRenderCount--;
                    if (_debris.groundRenderCount<1) {
                        _debrisBakeArray.RemoveAt(i);
                        _debris.destruct();
                    }
                }
                _debrisBakeIndex++;
                if (_debrisBakeIndex>(_rttGroundTextures.Count-1)) {
                    _debrisBakeIndex = 0;
                }
            }
        }
    }
    
    /// <summary>
    /// One-time bake done at load: decal prefabs are shown, each tile camera renders once, then the
    /// baked ground objects are destroyed and the decals hidden, and both lists are emptied.
    /// </summary>
    private void renderGroundDecals() {
        if (_groundBakeArray.Count>0 || _prefabDecalArray.Count>0) {

            for (int i = _prefabDecalArray.Count-1; i>=0; i--) {
                _prefabDecalArray[i].gameObject.SetActive(true);
            }
            for (int i = _rttCameras.Count-1; i>=0; i--) {
                Camera _camComponent = _rttCameras[i];
                _camComponent.gameObject.SetActive(true);
                _camComponent.Render();
                _camComponent.gameObject.SetActive(false);
            }

            for (int i = _groundBakeArray.Count-1; i>=0; i--) {
                _groundBakeArray[i].destruct();
            }
            _groundBakeArray.Clear();

            for (int i = _prefabDecalArray.Count-1; i>=0; i--) {
                _prefabDecalArray[i].gameObject.SetActive(false);
            }
            _prefabDecalArray.Clear();
        }
    }
    
    /// <summary>
    /// Bakes scenery shadows into the tiles: non-casters are hidden and casters get shadowMaterial.
    /// The casters are slid across 25 steps, with all shadow cameras rendering at each step, which
    /// smears a shadow onto the textures. Everything is then restored and the shadow cameras
    /// destroyed.
    /// </summary>
    private void renderEnvironmentalShadows() {
        if (_shadowCameras==null) {
            Debug.LogError("renderEnvironmentalShadows > _shadowCameras List is null");
            return;
        }

        for (int i = _solidScenery.Count-1; i>=0; i--) {
            GE_BaseScenery _scenery = _solidScenery[i];
            if (_scenery.castShadow == false) {
                _scenery.gameObject.SetActive(false);
            }
            else {
                _scenery.originalScale = _scenery.transform.localScale; 
                _scenery.originalPosition = _scenery.transform.localPosition;

                _scenery.originalMaterial = _scenery.renderer.sharedMaterial;
                _scenery.renderer.sharedMaterial = shadowMaterial;
            }
        }

        float shadowPosStartX = -2.5f;
        float shadowPosEndX = 70f;

        float shadowPosStartZ = -2.5f;
        float shadowPosEndZ = -70f;

        float shadowScaleStart = 1f;
        float shadowScaleEnd = 1f;
        
        int steps = 25;
        for (int i=0; i<steps; i++) {
            // p runs from 0 to 24/25 = 0.96 and sets how far along the shadow path each caster is
            // drawn at this step.
            float p = ((float)i/steps);
//--------------------------

            for (int j = _solidScenery.Count-1; j>=0; j--) {
                // Shadow length defaults to the scenery's multiplier; auto-adjust uses height /
                // 250 clamped to 0.1..2.5, e.g. a height of 500 gives 2. With length 1 at p = 0.48
                // the offset is X = -2.5 + 72.5 × 0.48 ≈ 32.3 and Z = -2.5 - 67.5 × 0.48 ≈ -34.9.
                GE_BaseScenery _scenery = _solidScenery[j];
                if (_scenery.castShadow) {
                    float shadowLength = _scenery.shadowLengthMultiplyer;
                    if (_scenery.autoAdjustShadow) {
                        if (_scenery.renderer!=null) {
                            shadowLength = _scenery.renderer.bounds.size.y/250f;
                            if (shadowLength<0.1f) {
                                shadowLength = 0.1f;
                            }
                            if (shadowLength>2.5f) {
                                shadowLength = 2.5f;
                            }
                        }
                    }
                    // Start and end scale are both 1, so the scale step keeps the original scale.
                    _scenery.transform.localScale = _scenery.originalScale * (shadowScaleStart + (shadowScaleEnd - shadowScaleStart) * p * shadowLength);
                    _scenery.transform.localPosition = _scenery.originalPosition + new Vector3(shadowPosStartX + (shadowPosEndX - shadowPosStartX) * p * shadowLength, 0f, shadowPosStartZ + (shadowPosEndZ - shadowPosStartZ) * p * shadowLength);
                }            
            }
            
            for (int j = _shadowCameras.Count-1; j>=0; j--) {
                Camera _shadowCam = _shadowCameras[j];
                _shadowCam.gameObject.SetActive(true);
                _shadowCam.Render();
                _shadowCam.gameObject.SetActive(false);
            }
//--------------------------
        }


        for (int i = _solidScenery.Count-1; i>=0; i--) {
            GE_BaseScenery _scenery = _solidScenery[i];
            if (_scenery.castShadow == false) {
                _scenery.gameObject.SetActive(true);
            }
            else {
                _scenery.renderer.sharedMaterial = _scenery.originalMaterial;
                _scenery.transform.localScale = _scenery.originalScale; 
                _scenery.transform.localPosition = _scenery.originalPosition;
                _scenery.gameObject.SetActive(true);
            }
        }
        
        // ----
        for (int i = _shadowCameras.Count-1; i>=0; i--) {
            // The shadow cameras are used only for this bake; the list is nulled, which is why
            // clearMap checks it for null.
            Destroy(_shadowCameras[i].gameObject);
        }
        _shadowCameras.Clear();
        _shadowCameras = null;
    }
    
    /// <summary>
    /// Each frame: caps zoom by performance, applies pan and focus to the target, clamps it to
    /// zoom-blended limits, eases the camera toward target plus zoom offset, applies shake, derives
    /// clip planes, field of view and rotation, corrects for the zoom centre, and copies everything
    /// to the HUD camera.
    /// </summary>
    private void updateCamera(bool easeOverride = false) {
        
        // Zoom caps per performance setting: low 0.6, medium 0.7, high 0.75; extreme is not
        // capped.
        if (GE_Main.currentPerformanceSetting==GE_Main.performanceSetting.low) {
            if (_cameraZoomLevel > 0.6f) {
                _cameraZoomLevel = 0.6f;
            }
        }
        if (GE_Main.currentPerformanceSetting==GE_Main.performanceSetting.medium) {
            if (_cameraZoomLevel > 0.7f) {
                _cameraZoomLevel = 0.7f;
            }
        }
        if (GE_Main.currentPerformanceSetting==GE_Main.performanceSetting.high) {
            if (_cameraZoomLevel > 0.75f) {
                _cameraZoomLevel = 0.75f;
            }
        }
        // The ground point under the finger is compared with last frame's, and the target moves
        // the opposite way so the ground follows the finger; absolute distances are added for the
        // tutorial pan condition.
        if ( _panMap ) {
            Vector3 _panTo;
            getGroundCoordinateFromScreenInput(_lastInputPosition, out _panTo);
            Vector3 _wDiff = _panTo - _panFrom;
            _panDiffTotalX += Mathf.Abs(_wDiff.x);
            _panDiffTotalZ += Mathf.Abs(_wDiff.z);
            _targetCamPosition = new Vector3(_targetCamPosition.x - _wDiff.x, _targetCamPosition.y, _targetCamPosition.z - _wDiff.z);
        }

        // Focus timers count down by frame time, and pull strength is the timer capped at 1. The
        // pull is the ground gap from screen centre to the object, scaled by how far off-centre
        // the object is on screen. For example, an object 200 pixels right of centre on a 1000
        // wide screen gives 0.4 on X.
        if (_focusValX > 0 || _focusValY > 0 ) {
        	_focusAdjustmentP = 0.4f;
            _focusValX -= MGTime.deltaTime;
            _focusValY -= MGTime.deltaTime;
            float _propX = _focusValX;
            if (_propX>1) {
                _propX = 1f;
            }
            float _propY = _focusValY;
            if (_propY>1) {
                _propY = 1f;
            }

            if (_focusObj) {
                Vector3 _screenCtr;
                Vector3 _screenCtrPos = new Vector3(Screen.width/2f, Screen.height/2f, 0);
                getGroundCoordinateFromScreenInput( _screenCtrPos, out _screenCtr);
                Vector3 _worldCorrector = _focusObj.transform.position-_screenCtr;

                Vector3 _objectPosition = instance.mapCamera.WorldToScreenPoint(_focusObj.transform.position);
                Vector3 _pDistance = _screenCtrPos-_objectPosition;

                float _px = 0f;
                float _py = 0f;
                if (Mathf.Abs(_pDistance.x)>0f) {
                    _px = Mathf.Abs(_pDistance.x/(Screen.width/2f));
                }
                if (Mathf.Abs(_pDistance.y)>0f) {
                    _py = Mathf.Abs(_pDistance.y/(Screen.height/2f));
                }
                // -------------------------------------
                if (_px<1f) {
                    // Once the object is within the 0.4 band on an axis, that timer loses 10
                    // percent per frame so the focus fades out.
                    if (_px<_focusAdjustmentP) {
                        _focusValX *= 0.9f;
                    }
                }
                if (_py<1f) {
                    if (_py<_focusAdjustmentP) {
                        _focusValY *= 0.9f;
                    }
                }
                _targetCamPosition = Vector3.Lerp(_targetCamPosition, new Vector3(_targetCamPosition.x + _worldCorrector.x*_px*_propX, _targetCamPosition.y, _targetCamPosition.z + _worldCorrector.z*_py*_propY), MGTime.delta10);
            }
        }
        // NaN coordinates are reset to zero so one bad value does not stick in the eased
        // positions.
        if (float.IsNaN(_targetCamPosition.x)) { _targetCamPosition.x = 0; }
        if (float.IsNaN(_targetCamPosition.y)) { _targetCamPosition.y = 0; }
        if (float.IsNaN(_targetCamPosition.z)) { _targetCamPosition.z = 0; }

        if (float.IsNaN(_currentCamPosition.x)) { _currentCamPosition.x = 0; }
        if (float.IsNaN(_currentCamPosition.y)) { _currentCamPosition.y = 0; }
        if (float.IsNaN(_currentCamPosition.z)) { _currentCamPosition.z = 0; }

        // The target height is fixed at 1000; zoom changes the height only through zoomVector.
        _targetCamPosition = new Vector3(_targetCamPosition.x, 1000f, _targetCamPosition.z);

        _mapScaleDistanceRange = _mapZoomLevel;
        
        // X limit blends from zoomed out to zoomed in by zoom; with the field defaults 410 and 810
        // at zoom 0.5 the target X is clamped to ±610.
        float _screenXLimit = _xLimitZoomedOut + (_xLimitZoomedIn - _xLimitZoomedOut) * _cameraZoomLevel;
        if (_targetCamPosition.x > _screenXLimit) { _targetCamPosition.x = _screenXLimit; }
        if (_targetCamPosition.x < -_screenXLimit) { _targetCamPosition.x = -_screenXLimit; }

        // A triangle weight that is 0 at zoom 0 and 1 and peaks at 1 at zoom 0.5; for wide4x2 at
        // zoom 0.5 the top limit is -580 + 530 × 0.5 - 150 = -465.
        float _excessZF = 1f - Mathf.Abs(_cameraZoomLevel - 0.5f)/0.5f;
        float _screenZLimitTop = _zTopLimitZoomedOut + (_zTopLimitZoomedIn - _zTopLimitZoomedOut) * _cameraZoomLevel - _excessZF * _zTopLimitMidFactor;
        if (_targetCamPosition.z > _screenZLimitTop) { _targetCamPosition.z = _screenZLimitTop; }

        float _screenZLimitBottom = _zBottomLimitZoomedOut + (_zBottomLimitZoomedIn - _zBottomLimitZoomedOut) * _cameraZoomLevel;
        if (_targetCamPosition.z < _screenZLimitBottom) { _targetCamPosition.z = _screenZLimitBottom; }

        // Raises the camera and pulls it back by (1 - zoom) × range each; at zoom 0 with range
        // 4200 it sits 4200 higher and 4200 further back, and at zoom 1 there is no offset.
        Vector3 zoomVector = new Vector3(0f, -(1f - _cameraZoomLevel) * -_mapScaleDistanceRange, (1f - _cameraZoomLevel) * -_mapScaleDistanceRange);
        
        // The camera covers frame time × 15 of the remaining gap, about a quarter per frame at 60
        // frames per second, at most all of it; easeOverride snaps it.
        float _speedRatio = MGTime.deltaTime * 15f;
        if (_speedRatio>1f) {
            _speedRatio = 1f;
        }
        if (easeOverride) {
            _speedRatio = 1f;
        }
		_currentCamPosition = _currentCamPosition + (_targetCamPosition + zoomVector - _currentCamPosition)*_speedRatio;
        
        // -------- camera shake
        if (_camShakeAmp>0.01f) {
            // Amplitude loses a tenth of itself per delta unit and the phase steps by 0.5, giving
            // a fading vertical wobble.
            _camShakeAmp -= 0.1f * _camShakeAmp * MGTime.deltaP;
            _camShakeSin += _camShakeFreq * MGTime.deltaP;
            _camShake = Mathf.Sin(_camShakeSin) * _camShakeAmp;

        }
        else {
            _camShake = 0;
        }
        
        
        mapCamera.transform.position = _currentCamPosition + new Vector3(0f, _camShake, 0f);
        // Re-reading the ground point after the camera moved makes the next frame's pan delta
        // measure only new finger motion.
        if ( _panMap ) {
            getGroundCoordinateFromScreenInput(_lastInputPosition, out _panFrom);
        }
        
        // Height above target as a share of the zoom range, clamped and inverted, so 0 means fully
        // out and 1 fully in. Fully out gives near 900, far 2.5 × range and field of view 10;
        // fully in gives near 150, far 1.5 × range and field of view 17.5.
        float ttSRange = (_currentCamPosition.y - _targetCamPosition.y) / _mapScaleDistanceRange;
        if (ttSRange < 0f) { ttSRange = 0f; }
        if (ttSRange > 1f) { ttSRange = 1f; }

        ttSRange = 1f - ttSRange;
        float ttSRSquared = ttSRange*ttSRange;
        float ttSRCubed = ttSRange*ttSRange*ttSRange;

        mapCamera.nearClipPlane = 900 - (900 - 150.00f) * ttSRange;
        mapCamera.farClipPlane = _mapScaleDistanceRange * 2.5f  - _mapScaleDistanceRange * ttSRange;
        mapCamera.fieldOfView = 10.00f + ttSRCubed*7.5f;

        // Pitch is 45 degrees, lowered up to 5 when zoomed in and tilted by Z; yaw follows X over
        // _xLimitForCamRotateY. At X equal to that divisor the yaw is -10.5 degrees zoomed out and
        // -16.5 zoomed in.
        float z2rotationMod = (_currentCamPosition.z+1400)/1024f;
        float x2rotationMod = (_currentCamPosition.x / _xLimitForCamRotateY) * 0.7f;
        float x2rotationModOuter = (_currentCamPosition.x / _xLimitForCamRotateY) * 1.1f;

        float x2rotationModFinal = x2rotationMod+(x2rotationModOuter-x2rotationMod)*ttSRSquared;
        mapCamera.transform.rotation = Quaternion.Euler(new Vector3(45f - ttSRCubed*5f + z2rotationMod*5f*ttSRCubed, -15f*x2rotationModFinal  ,0f));
        
        
        
        
        // After the zoom step, the ground point under the stored screen centre is found again and
        // the camera is moved back by the drift, the target scaled by 1/speed ratio and the
        // current position by the speed ratio, so the pinched spot stays under the fingers.
        if (_applyCorrectionForZoomCentroid) {
            Vector3 _worldZoomCentroidNext;
            getGroundCoordinateFromScreenInput(_screenCentroid, out _worldZoomCentroidNext);
            Vector3 _diff = _worldZoomCentroidNext-_worldZoomCentroid;
            _targetCamPosition += new Vector3(-_diff.x, 0f, -_diff.z) / _speedRatio;

            _currentCamPosition += (new Vector3(-_diff.x, 0f, -_diff.z) * _speedRatio);
		    mapCamera.transform.position = _currentCamPosition + new Vector3(0f, _camShake, 0f);

            _applyCorrectionForZoomCentroid = false;
        }
        
        // -----
        HUDOLCamera.transform.position = mapCamera.transform.position;
        // The HUD overlay camera mirrors the map camera so overlays project exactly onto the
        // scene.
        HUDOLCamera.transform.rotation = mapCamera.transform.rotation;
        HUDOLCamera.nearClipPlane = mapCamera.nearClipPlane;
        HUDOLCamera.farClipPlane = mapCamera.farClipPlane;
        HUDOLCamera.fieldOfView = mapCamera.fieldOfView;
    }
    
    /// <summary>
    /// Runs the per-frame work only after init has finished; base.Update runs last.
    /// </summary>
    public override void Update () {
        if (!initialised) {
            return;
        }
        // The ground restore waits out a number of frames, counted here, before blitting the
        // stored textures back.
        if (_groundRestoreNeeded) {
            _groundRestoreTimer ++;
            if (_groundRestoreTimer >15f) {
                RestoreGroundTexturesFromBmp();
                _groundRestoreNeeded = false; 
            }
        }

        if (GE_Main.instance.missionRunning()) {
            MissionDuration += MGTime.deltaTime; 
        }
        
        timeSig += MGTime.deltaTime;
        if (timeSig>=float.MaxValue) {
            timeSig = 0f;
        }

        bool showSelectedUnitAbilityReadouts = false;

        // The hint flashes only in the first quarter of each second: for example timeSig 0.15
        // gives 18 % 120 = 18, under 30, and 12 % 20 = 12, over 10, so it shows blue; the rest of
        // the time it is white.
        if (_panDragHint!=null) {
            if (((int)(timeSig*120f)%120)<(30)) {
                if (((int)(timeSig*80f)%20)>(10)) {
                    MGMeshUtil.setMeshColorOnGameObject(_panDragHint.gameObject, OTTTDAssets.gcol_btnBlue);
                } else {
                    MGMeshUtil.setMeshColorOnGameObject(_panDragHint.gameObject, Color.white);
                }
            }
            else {
                MGMeshUtil.setMeshColorOnGameObject(_panDragHint.gameObject, Color.white);
            }
        }
        // -------------------------------------
        if (_enemyApocalypseMode) {
            // About once a second one random enemy takes maximum fire, energy and physical damage.
            _enemyApocalypseTimer += MGTime.deltaTime;
            if (_enemyApocalypseTimer>(1f)) {
                _enemyApocalypseTimer = 0f;
                if (_unitManager.getEnemies().Count>0) {
                    GE_BaseUnit _unit = MGTools.getRandomElementFromList<GE_BaseUnit>(_unitManager.getEnemies());
                    if (_unit!=null) {
                        _unit.dealDamage(float.MaxValue, GE_GameConst.dmgType.fire);
                        if (_unit!=null) {
                            _unit.dealDamage(float.MaxValue, GE_GameConst.dmgType.energy);
                        }
                        if (_unit!=null) {
                            _unit.dealDamage(float.MaxValue, GE_GameConst.dmgType.physical);
                        }
                    }
                }
            }
        }
        // -------------------------------------        
        if (_missionManager.missionIsRunning) {
            // Hand-hold deployments fire all at once when the HQ falls below half health, then the
            // list is cleared so the help and its message come only once.
            _levelIntroTime += MGTime.deltaTime;
            if (_handHoldDeployments.Count>0) {
                if (_unitManager.getHQ()!=null) {
                    if (_unitManager.getHQ().getHealthP()<0.5f) {
                        for (int i=0; i<_handHoldDeployments.Count; i++) {
                            handleCustomDeploy(_handHoldDeployments[i]);
                        }
                        _handHoldDeployments.Clear();
                        UI_Screen_Gameplay.instance.setCustomHUDMSG("your HQ has taken heavy damage! we're helping you out, just this once.", 6.5f);
                    }
                }
            }
        }
        // -------------------------------------
    
        List<GE_BaseUnit> selectedUnits = _unitManager.getSelectedUnits();
        // Rings are matched to selected units by index: the list grows as needed, surplus rings
        // are destroyed, and units without showSelectionRing leave their ring where it was. Rings
        // sit 0.2 units above the unit.
        if (selectedUnits.Count>0) {
            for (int i=0; i<selectedUnits.Count; i++) {
                if (selectedUnits[i]!=null) {
                    if (selectedUnits[i].showSelectionRing) {
                        while (_selectionRings.Count<(i+1)) {
                            MGBaseObject selectionRingInstance = createObjectFromPrefab(OTTTDAssets.instance.ui_selectionRingUnit);
                            _selectionRings.Add(selectionRingInstance);
                        }
                        _selectionRings[i].transform.localScale =  _selectionRingScale;
                        _selectionRings[i].transform.position = selectedUnits[i].transform.position + new Vector3(0f, 0.2f, 0f);
                    }
                }
            }
            if (_selectionRings.Count>selectedUnits.Count) {
                for (int i=_selectionRings.Count-1; i>=selectedUnits.Count; i--) {
                    _selectionRings[i].destruct();
                    _selectionRings.RemoveAt(i);
                }
            }
        }
        else {
            for (int i=0; i<_selectionRings.Count; i++) {
                _selectionRings[i].destruct();
            }
            _selectionRings.Clear();
        }
        
        if (selectedUnits.Count==1) {
            showSelectedUnitAbilityReadouts = true;
        }
        
        if (_unitRangeDisplay!=null) {
            // The range ring scales with attack radius × 0.98 / 100 × 2, e.g. a radius of 300
            // gives 5.88, and sits just above the ground under the only selected unit.
            if (showSelectedUnitAbilityReadouts && selectedUnits[0] != null) {
                _unitRangeDisplay.transform.localScale = new Vector3(1f, 1f, 1f) * ((selectedUnits[0].attackRadius*0.98f))/100f * 2f;
                _unitRangeDisplay.transform.position = new Vector3(selectedUnits[0].transform.position.x, 1f, selectedUnits[0].transform.position.z) ;
                _unitRangeDisplay.transform.Translate(new Vector3(0, 0.1f, 0f));
                if (!_unitRangeDisplayActive) {
                    _unitRangeDisplay.gameObject.SetActive(true);
                    _unitRangeDisplayActive = true;
                }
            }
            else {
                if (_unitRangeDisplayActive) {
                    _unitRangeDisplay.gameObject.SetActive(false);
                    _unitRangeDisplayActive = false;
                }
            }
        }

        // The camera is updated before the debris bake in the same frame.
        updateCamera();
        renderGibs();


        // Uses unscaled time because the sequence itself changes the time scale. For the first 1.3
        // seconds the multiplier falls 0.05 per frame toward 0.25; in the last 1.5 seconds it
        // climbs back linearly, e.g. 0.75 seconds left gives 0.25 + 0.5 × 0.75 = 0.625. At zero
        // the died panel opens.
        if (_soldierDownSeq>0f) {
            _soldierDownSeq -= MGTime.deltaTimeUnscaled;
            if (_soldierDownSeq<1.5f) {
                GE_Main.instance.engineTimeScaleMultiplier = 0.25f + (1f - _soldierDownSeq/1.5f)*0.75f;
            }
            else {
                if (GE_Main.instance.engineTimeScaleMultiplier>0.25f) {
                    GE_Main.instance.engineTimeScaleMultiplier -= 0.05f;
                }
            }
            if (_soldierDownSeq<=0f) {
                UI_Screen_Gameplay.instance.OpenHeroDiedPanel(_deadHero.datafile);
            }

        }
        
        // One small burst per frame at the tap spot until the count runs out.
        if (_levelCheatGibNum>0f) {
            _fxManager.createShrapExplosionAt(_levelCheatLoc+new Vector3(0f, 40f, 0f), 1, UnityEngine.Random.value * 5f, OTTTDAssets.instance.shrap_mechanical, Vector3.up*5f);
            _levelCheatGibNum--;

        }
        
        base.Update();
    }


    //--------------------------------------------------------------------
    //--------------------- achievements ----------------------------------
    private bool _achievement_TowerBuilt = false;
    /// <summary>
    /// These flags are reset at the start of loadMapAndMission and read by the tower achievement
    /// check on a win.
    /// </summary>
    private bool _achievement_OnlyRockets = false;    
    private bool _achievement_NoUpgrades = false;    
    /// <summary>
    /// The first three heroes in unit manager order, set in spawnHerocorp.
    /// </summary>
    private GE_BaseHero _key1hero;
    private GE_BaseHero _key2hero;
    private GE_BaseHero _key3hero;

    /// <summary>
    /// Only-rockets turns on when the first tower built is rocket, AA battery or needler, and any
    /// other type turns it off for good. No-upgrades turns on at the first build and is cleared by
    /// TowerUpgraded.
    /// </summary>
    public void TowerBuilt(GE_GameConst.towerArchType inTowerType) {
        if (inTowerType==GE_GameConst.towerArchType.rocket
            ||
            inTowerType==GE_GameConst.towerArchType.AABattery
            ||
            inTowerType==GE_GameConst.towerArchType.needler)
        {
            if (!_achievement_TowerBuilt) {
                _achievement_OnlyRockets = true;
            }
        }
        else {
            _achievement_OnlyRockets = false;
        }
        
        if (!_achievement_TowerBuilt) {
            _achievement_NoUpgrades = true;
        }
        _achievement_TowerBuilt = true;
    }
    
    public void TowerUpgraded() {
        _achievement_NoUpgrades = false;
    }
    
    /// <summary>
    /// Applies the big-head scaling to every hero.
    /// </summary>
    public void BigHeadMode() {
        foreach (GE_BaseUnit hero in _unitManager.getHeroes()) {
            BigHeadMode(hero as GE_BaseHero);
        }
    }
    
    /// <summary>
    /// Every transform below the hero whose name contains "head" is scaled to 3 on each axis; the
    /// name check is case-sensitive.
    /// </summary>
    public void BigHeadMode(GE_BaseHero hero) {
        foreach (Transform t in hero.transform.GetComponentsInChildren<Transform>()) {
            if (t.name.Contains("head")) {
                t.localScale = Vector3.one * 3;
            }
        }
    }
}
