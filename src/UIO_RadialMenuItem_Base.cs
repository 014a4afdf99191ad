using UnityEngine;

/// <summary>
/// This component is a radial menu item button used by radial menus around towers and level selectable locations around the map
/// derive from this class to create various items with unique functionality.
/// </summary>
public class UIO_RadialMenuItem_Base : MGBaseObject
{

#region PROPERTIES
    public ENUM_FrameType frameType;
    /// <summary>
    /// The tower type of the current radial item.
    /// </summary>
    public GE_GameConst.towerArchType towerArchType
    {
        get { return _towerArchType; }
    }
    /// <summary>
    /// Is this radial menu item enabled?
    /// </summary>
    public bool btnEnabled;
    [HideInInspector]
    public MGBaseObject btnIcon;

    /// <summary>
    /// Has the required tech-node for this item been unlocked?
    /// </summary>
    public bool techUnlocked = true;
#endregion
#region VAR
    public MGBaseObject baseGraphic;
    public float capsuleYOffset =-75.0f;
    private MGBaseObject _costBG;
    protected MGSpriteString _costDisplay;
    protected GE_GameConst.towerArchType _towerArchType;
    protected string _towerName;
    protected GE_BaseTower _tower;

#endregion VAR
#region INIT
    /// <summary>
    /// Use the init method to declare variables and top level resources, override this method to implement more specific functions
    /// </summary>
    public override void init()
    {
        btnEnabled = true;
        base.init();
    }

    /// <summary>
    /// Initialize the tower button as a specific build tower type (p.e. rocket, needler, gatling...)
    /// the tower type is used to create the background art.
    /// </summary>
    /// <param name="inTower">Optional, the tower that this button applies to, p.e. tower to build, tower to repair...</param>
    /// <param name="inTowerArchType">Optional archtype specified in case there are multiple cases where a single tower
    /// might have multiple radial options - P.E. a tower might have to render on a floor or at a higher level based on how many
    /// levels up the tower is, this archType overrides the default tower archtype.</param>
    /// <param name="inTowerName">Optional tower name to specify is the same as above.</param>
    public void setTower(GE_BaseTower inTower, GE_GameConst.towerArchType inTowerArchType = GE_GameConst.towerArchType._auto, string inTowerName = "")
    {
        // An empty atlas name is left only when frameType is neither damageType nor small.
        string atlasStr = string.Empty;
        GE_GameConst.towerArchType buildType = inTowerArchType;

        // With the default _auto arch type inTower must be non-null, since its towerType is read
        // here.
        if (buildType == GE_GameConst.towerArchType._auto)
        {
            buildType = inTower.towerType;
        }

        if(frameType == ENUM_FrameType.damageType)
        {
            atlasStr = "gTowerBuildFrameBlue";

            // Arch types without a case, such as shieldEmitter and healthGun, keep the blue frame
            // set above.
            switch (buildType)
            {
                case GE_GameConst.towerArchType.gatling:
                    atlasStr = "gTowerBuildFrameImpact";
                    break;
                case GE_GameConst.towerArchType.blamwitzer:
                    atlasStr = "gTowerBuildFrameImpact";
                    break;
                case GE_GameConst.towerArchType.velocadrone:
                    atlasStr = "gTowerBuildFrameImpact";
                    break;
                case GE_GameConst.towerArchType.pulseCannon:
                    atlasStr = "gTowerBuildFrameEnergy";
                    break;
                case GE_GameConst.towerArchType.omnicannon:
                    atlasStr = "gTowerBuildFrameEnergy";
                    break;
                case GE_GameConst.towerArchType.disruptorchet:
                    atlasStr = "gTowerBuildFrameEnergy";
                    break;
                case GE_GameConst.towerArchType.rocket:
                    atlasStr = "gTowerBuildFrameFire";
                    break;
                case GE_GameConst.towerArchType.needler:
                    atlasStr = "gTowerBuildFrameFire";
                    break;
                case GE_GameConst.towerArchType.AABattery:
                    atlasStr = "gTowerBuildFrameFire";
                    break;
                case GE_GameConst.towerArchType.shock:
                    atlasStr = "gTowerBuildFrameEnergy";
                    break;
                case GE_GameConst.towerArchType.shieldEmitter:
                    break;
                case GE_GameConst.towerArchType.healthGun:
                    break;
                default:
                    break;
            }
        }

        // A small frame overrides any damage-type frame, whatever the tower type.
        if(frameType == ENUM_FrameType.small)
        {
            atlasStr = "gTowerBuildSmallBtn";
        }


        // The button takes its width and height from this base sprite, so size-dependent layout
        // must run after setTower.
        baseGraphic = _uiScreen.createSpriteNamed(atlasStr);
        baseGraphic.transform.parent = transform;
        baseGraphic.LPZ();
        baseGraphic.lz = 1.0f;

        _w = baseGraphic.w;
        _h = baseGraphic.h;

        _tower = inTower;

        // An explicit arch type wins over the tower's own; with _auto, _tower must be non-null
        // here.
        if (inTowerArchType != GE_GameConst.towerArchType._auto)
        {
            _towerArchType = inTowerArchType;
        }
        else
        {
            _towerArchType = _tower.towerType;
        }

        // An empty name falls back to the tower's UnitName, which again needs a non-null tower.
        if (inTowerName != string.Empty)
        {
            _towerName = inTowerName;
        }
        else
        {
            _towerName = _tower.UnitName;
        }
    }
#endregion INIT
#region INTERACTION
    /// <summary>
    /// Set the button enabled state (rendering the base sprite blue)
    /// </summary>
    public void setEnabledState()
    {
        // The early return makes repeated calls cheap, since the update loops call this every
        // frame.
        if (btnEnabled == true) return;

        btnEnabled = true;
        MGMeshUtil.setRecursiveMeshColorOnAllObjectsIn(gameObject, Color.white);
    }

    /// <summary>
    /// Set the button disabled state (rendering the base sprite dark).
    /// </summary>
    public void setDisabledState()
    {
        // Guarded like setEnabledState, so the recursive recolour only runs on a state change.
        if (btnEnabled == false) return;

        btnEnabled = false;
        MGMeshUtil.setRecursiveMeshColorOnAllObjectsIn(gameObject, OTTTDAssets.gcol_transparency50);
    }

    /// <summary>
    /// Hides the cost display.
    /// </summary>
    public void hideCost() {
        // The references are not cleared after destruct, so a later setCost does not create a new
        // capsule or digits.
        if (_costBG != null)
        {
            _costBG.destruct();
        }

        if (_costDisplay != null)
        {
            _costDisplay.destruct();
        }
    }

    /// <summary>
    /// Set the cost displayed on the radial menu button
    /// </summary>
    /// <param name="inCost"></param>
    public void setCost(float inCost)
    {
        // The capsule is created once and reused; the digits are parented to it, so it must exist
        // first.
        if (_costBG == null)
        {
            _costBG = _subSystem.createSpriteNamed("gMoneyCapsuleFrame");
            _costBG.transform.parent = transform;
            _costBG.LPZ();
            _costBG.ly = capsuleYOffset;
        }

        if (_costDisplay == null)
        {
            _costDisplay = _subSystem.createCustomObject<MGSpriteString>("tower cost");
            _costDisplay.transform.parent = _costBG.transform;
            _costDisplay.LPZ();
            _costDisplay.alignment = MGSpriteString.stringAlignment.center;
        }

        // The digit colour follows btnEnabled at the time of the call, so call this after the
        // state is set.
        _costDisplay.SetDigitSequence(inCost, "font_OTTTD_body", btnEnabled ? Color.white : OTTTDAssets.gcol_transparency50);
    }
#endregion INTERACTION
#region LOOP
    /// <summary>
    /// Use the Update loop to make changes to the class each frame.
    /// </summary>
    public override void Update()
    {
        base.Update();
    }
#endregion LOOP
    public enum ENUM_FrameType
    {
        damageType,
        small
    }
}
