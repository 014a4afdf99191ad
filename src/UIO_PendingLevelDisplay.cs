/*
 * Builds a mission-briefing overlay for the level about to be played and spins a decorative planet
 * while it is shown. initDisplay looks up the arrangement prefab for the current level number. For
 * the steamCrust and horror grounds it adds a faded world icon and a planet placed in front of the
 * map camera. It then stacks text lines down the screen, each sliding in a little later than the
 * one before, with a random contract value and a random weather and wifi pair. CreateString reads
 * and advances the shared _ystack and _delayStack, so initDisplay resets both before the first
 * line. Update turns the planet every frame once it exists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIO_PendingLevelDisplay : MGBaseObject
{
    private GE_LevelArrangement _level;

    private MGBaseObject _planetPrefab;

    /// <summary>
    /// Distance below the screen's top border where the next line goes; it grows by each line's
    /// height plus 5.
    /// </summary>
    private float _ystack;

    /// <summary>
    /// Seconds before the next line starts sliding in: 0.1 more per line, with an extra 0.7 at each
    /// section break.
    /// </summary>
    private float _delayStack;

    private List<UI_Transition_Item> transitions;

    private Vector3 _planetRot = new Vector3(1f, 0.7f, 0.1f);

    public void initDisplay()
    {
        MGBaseObject worldIcon = null;
        // The current level number indexes the game level list, and that entry's prefabName finds
        // the prefab; when nothing is found, no icon, planet or located line is made.
        Transform levelPrefab = OTTTDAssets.instance.getLevelByName(GE_GameData.getGameLevels()[GE_Main.instance.getLevelNum()].prefabName);
        if (levelPrefab != null)
        {
            _level = levelPrefab.GetComponent<GE_LevelArrangement>();
            if (_level != null)
            {
                if (_level.groundTexture == GE_GameMap.GROUND_TEXTURE.steamCrust)
                {
                    worldIcon = _uiScreen.createSpriteNamed("gWorldIconSC");
                }
                if (_level.groundTexture == GE_GameMap.GROUND_TEXTURE.horror)
                {
                    worldIcon = _uiScreen.createSpriteNamed("gWorldIconHL");
                }
                // Only the steamCrust and horror grounds have a world icon and a planet; other
                // grounds show neither.
                if (worldIcon != null)
                {
                    worldIcon.transform.parent = transform;
                    worldIcon.lx = 0f;
                    worldIcon.ly = 0f;
                    worldIcon.z = -25f;
                    worldIcon.transform.localScale = Vector3.one * 7f;
                    MGMeshUtil.setMeshColorOnGameObject(worldIcon.gameObject, OTTTDAssets.gcol_transparency25);
                    _planetPrefab = _uiScreen.createObjectFromPrefab(GE_GameData.GetPlanetPrefab(_level.groundTexture));
                    _planetPrefab.transform.parent = transform;
                    // Placed 2000 units ahead of the map camera, 100 to its right and 50 below it,
                    // using the camera pose at this moment only; later camera moves do not carry
                    // the planet along.
                    _planetPrefab.transform.position = GE_GameMap.instance.mapCamera.transform.position + GE_GameMap.instance.mapCamera.transform.forward * 2000f + GE_GameMap.instance.mapCamera.transform.right * 100f + GE_GameMap.instance.mapCamera.transform.up * -50f;
                    _planetPrefab.transform.localScale = Vector3.one * 1.5f;
                    // Starts from the planet prefab's own rotation, which Update then keeps
                    // turning.
                    _planetPrefab.transform.rotation = GE_GameData.GetPlanetPrefab(_level.groundTexture).transform.rotation;
                    MGTools.recursiveLayerChange(_planetPrefab.transform, "Default");
                }
            }
        }
        // Reset before the first line, so the first line sits 40 below the top border and starts
        // sliding after 0.5 seconds.
        _ystack = 40f;
        _delayStack = 0.5f;
        CreateString("CONNECTING..........");
        CreateString("OPENING TRANS-DIMENSIONAL RIFT...");
        CreateString("LOCATING DESTINATION...", true);
        CreateString("------------------------------------------------");
        // The located line needs the level; without it the briefing goes on without that line.
        if (_level != null)
        {
            CreateString(_level.GetWorldName() + " DIMENSION LOCATED. RIFT OPEN");
        }
        CreateString("------------------------------------------------", true);
        _delayStack += 0.7f;
        CreateString("BRIEF: DESTROY PROBABLE THREAT");
        // The integer Range excludes its upper bound, so the figure is 10 to 99, for example
        // "$42,000,000,000".
        CreateString("CONTRACT VALUE: $" + UnityEngine.Random.Range(10, 100) + ",000,000,000");
        // Range(0, 3) gives 0, 1 or 2, so each weather and wifi pair is equally likely.
        switch (UnityEngine.Random.Range(0, 3))
        {
            case 0:
                CreateString("WEATHER: CLOUDY WITH A CHANCE OF RAIN");
                CreateString("WIFI: PATCHY");
                break;
            case 1:
                CreateString("WEATHER: CLEAR. GOOD BEACH WEATHER");
                CreateString("WIFI: A-OK");
                break;
            case 2:
                CreateString("WEATHER: GIB STORM INBOUND");
                CreateString("WIFI: NO CHANCE");
                break;
        }
        CreateString("TIME FRAME: ASAP", true);
        _delayStack += 0.7f;
        CreateString("ARE YOU READY?");
        // Runs after every line has been queued, so the intro transition covers the whole
        // briefing.
        UI_Transition_Item.Trigger(gameObject, UI_Transition_Item.eTriggerType.intro);
    }

    private void CreateString(string inString, bool trailingLineSpace = false)
    {
        MGSpriteString textObj = _uiScreen.createCustomObject<MGSpriteString>("text");
        textObj.transform.parent = transform;
        textObj.alignment = MGSpriteString.stringAlignment.left;
        textObj.setString(inString, "font_OTTTD_body", Color.white);
        textObj.LPZ();
        textObj.x = _uiScreen.leftBorder + 50f;
        // Measured down from the top border, so each later line sits lower on screen.
        textObj.y = _uiScreen.topBorder - _ystack;
        UI_Transition_Item.TemplateTextSlide(textObj.transform, 0.001f / inString.Length * inString.Length, _delayStack);
        // Example: with a 30-unit string height _ystack goes from 40 to 75, and a trailing space
        // adds another 35, which leaves a blank line's gap.
        _ystack += textObj.stringHeight + 5f;
        if (trailingLineSpace)
        {
            _ystack += textObj.stringHeight + 5f;
        }
        // Gives start delays of 0.5, 0.6, 0.7 and so on, until an extra 0.7 is added at a break.
        _delayStack += 0.1f;
    }

    public override void Update()
    {
        if (_planetPrefab != null)
        {
            // Turns about the fixed (1, 0.7, 0.1) axis by five times the UI frame time, so the
            // speed follows the UI clock and not the frame rate.
            _planetPrefab.transform.Rotate(_planetRot, MGTime.deltaTimeUI * 5f);
        }
    }
}
