/*
 * Builds one hero cell for a grid, then keeps its revive countdown current. initGridCell stretches
 * a three-part frame to the requested width. If the hero has data, it adds a class portrait, a
 * name bar and a class and level label. A dead hero then gets a red portrait, a revive button, an
 * HH:MM:SS countdown and a gem cost. A living hero gets a skill-point badge and a row of damage,
 * resistance and health figures. Update does work only after initGridCell has built the countdown
 * for a dead hero; it ticks once a second and calls the stored revive callback once that time has
 * run out.
 */
using UnityEngine;
using System;

public class UIO_HeroGridCell : MGBaseObject
{

#region PROPERTIES

    public override float w { get { return _w; } }
    public override float h { get { return _h; } }

    public UIO_VariableWidthObject heroName { get { return _heroName; } }
#endregion PROPERTIES

    public enum ENUM_GridCellType
	{
		grid3x3,
		grid2x3,
	}

    public MGBaseObject _contentContainer;
    public GE_HeroDataFile heroData;

    public MGBaseObject _portrait;
    private MGSpriteString _reviveTime;
    private System.Action<MGUIInteraction> _reviveMethod;

    private UIO_VariableWidthObject _heroName;

    public int heroIndex;

    /// <summary>
    /// Starts at one so the first countdown refresh comes one second after the cell appears. Update
    /// adds one instead of resetting, so leftover time carries over: a timer at -0.02 becomes 0.98.
    /// </summary>
    private float _secondsTimer = 1.0f;

#region INIT
    public override void init()
    {
        base.init();
    }

    public void initGridCell(GE_BaseHero inHero, float inWidth, ENUM_GridCellType inType, System.Action<MGUIInteraction> reviveMethod, bool compactMode = true)
    {
        string hcLeftFrameName = string.Empty;
        string hcRightFrameName = string.Empty;
        string hcMidFrameName = string.Empty;

        // The 3x3 cell's right frame is its left sprite mirrored by a negative x scale; the 2x3
        // cell has a right sprite of its own and keeps a scale of 1.
        float directionX = 1;

        switch (inType)
        {
            case ENUM_GridCellType.grid2x3:
                hcLeftFrameName = "gHeroCellFrameLeft";
                hcRightFrameName = "gHeroCellFrameRight";
                hcMidFrameName = "gHeroCellFrameMid";
                break;
            case ENUM_GridCellType.grid3x3:
                hcLeftFrameName = "gHero9GridFrameLeft";
                hcRightFrameName = hcLeftFrameName;
                hcMidFrameName = "gHero9GridFrameMid";
                directionX = -1;
                break;
            default:
                break;
        }

        // Only the width is fixed here; the height is taken from the left frame sprite below.
        _w = inWidth;

		_contentContainer = _uiScreen.createCustomObject<MGBaseObject> ("container");
		_contentContainer.transform.parent = transform;
		_contentContainer.LPZ();

		MGBaseObject leftFrameObj = _uiScreen.createSpriteNamed (hcLeftFrameName);
		leftFrameObj.transform.parent = _contentContainer.transform;
		// Centres the left frame at -inWidth/2 plus half its width so its left edge meets the
		// cell's left edge: inWidth 200 and a frame 20 wide give x = -90.
		leftFrameObj.transform.localPosition = new Vector3 ( -inWidth/2.0f + leftFrameObj.w/2.0f, 0, 0);
		MGMeshUtil.setMeshColorOnGameObject (leftFrameObj.gameObject, OTTTDAssets.gcol_btnBlue);

		_h = leftFrameObj.h;
		
		MGBaseObject rightFrameObj = _uiScreen.createSpriteNamed (hcRightFrameName);
		rightFrameObj.transform.parent = _contentContainer.transform;
		// Uses half the right frame's width to put its right edge on the cell's right edge,
		// mirroring the left frame.
		rightFrameObj.transform.localPosition = new Vector3 (inWidth/2.0f - rightFrameObj.w2, 0, 0);
		rightFrameObj.transform.localScale = new Vector3 (directionX, 1, 1);
        MGMeshUtil.setMeshColorOnGameObject(rightFrameObj.gameObject, OTTTDAssets.gcol_btnBlue);

		MGBaseObject midFrameObj = _uiScreen.createSpriteNamed (hcMidFrameName);
		midFrameObj.transform.parent = _contentContainer.transform;
		// The mid piece is scaled to fill what the two end frames leave: inWidth 200, ends 20 wide
		// each and a mid sprite 10 wide give an x scale of 16. Mathf.Abs takes the right frame's
		// width as a magnitude because that frame may carry an x scale of -1.
		midFrameObj.transform.localScale = new Vector3 ( (inWidth - leftFrameObj.w - Mathf.Abs(rightFrameObj.w))/midFrameObj.w, 1, 1);
		// Its centre is the left frame's right edge plus half the mid piece's width.
		midFrameObj.transform.localPosition = new Vector3 ( leftFrameObj.x + leftFrameObj.w2 + midFrameObj.w2, 0, 0);
		MGMeshUtil.setMeshColorOnGameObject (midFrameObj.gameObject, OTTTDAssets.gcol_btnBlue);

        // portrait container

        _portrait = null;

        // With a null hero, heroData keeps whatever value the public field already held.
        if (inHero != null)
        {
            heroData = inHero.datafile;
        }

        if (heroData != null && heroData.IsDead)
        {
            // The dead check further down reads IsDead again after this call, so whatever state
            // this call leaves decides which layout is built.
            GE_GameData.TryPremiumReviveHero(heroData);
        }

        // Everything else needs a hero with a data file; without one the cell is only the empty
        // frame.
        if (inHero != null && inHero.datafile != null)
        {
            switch (inHero.datafile.heroClass)
            {
                case GE_HeroDataFile.ENUM_HeroClass.assault:
                    _portrait = _uiScreen.createSpriteNamed("gHeroCellPortraitAssault");
                    break;
                case GE_HeroDataFile.ENUM_HeroClass.bombardier:
                    _portrait = _uiScreen.createSpriteNamed ("gHeroCellPortraitBombardier");
				    break;
			    case GE_HeroDataFile.ENUM_HeroClass.engineer:
                    _portrait = _uiScreen.createSpriteNamed ("gHeroCellPortraitEngineer");
				    break;
			    case GE_HeroDataFile.ENUM_HeroClass.recon:
                    _portrait = _uiScreen.createSpriteNamed ("gHeroCellPortraitRecon");
				    break;
			    case GE_HeroDataFile.ENUM_HeroClass.rocketeer:
                    _portrait = _uiScreen.createSpriteNamed ("gHeroCellPortraitRocketeer");
				    break;
			    case GE_HeroDataFile.ENUM_HeroClass.saboteur:
                    _portrait = _uiScreen.createSpriteNamed ("gHeroCellPortraitSaboteur");
				    break;
			    case GE_HeroDataFile.ENUM_HeroClass.scientist:
                    _portrait = _uiScreen.createSpriteNamed ("gHeroCellPortraitScientist");
				    break;

                default:
				    Debug.Log("#### ERROR: bad hero class type");
				    break;
            }

            _heroName = _uiScreen.createCustomObject<UIO_VariableWidthObject>("HeroName");
            // The name bar spans the full cell width and shows the name in upper case.
            _heroName.initObject("gThinTitleBarMid", "gThinTitleBarMid", string.Empty, inHero.datafile.heroName.ToUpper(), w, OTTTDAssets.gcol_btnBlue, -27, 14);
            _heroName.transform.parent = _contentContainer.transform;
            _heroName.transform.localPosition = Vector3.zero;

            _heroName.x = x;
            // Aligns the name bar's top with the cell's top edge.
            _heroName.y = borderTop - _heroName.h2;

            _portrait.transform.parent = _contentContainer.transform;
            // The portrait hangs below the name bar, 3 units in from the bar's left edge.
            _portrait.lx = _heroName.lBorderLeft + _portrait.w2 + 3;
            _portrait.ly = _heroName.lBorderBottom - _portrait.h2;

            MGSpriteString screenTitle = _uiScreen.createCustomObject<MGSpriteString>("screenTitle");
            screenTitle.transform.parent = _contentContainer.transform;
            screenTitle.alignment = MGSpriteString.stringAlignment.left;
            // In compact mode the level drops to a second line: "RECON\nLVL 5" rather than "RECON
            // LVL 5", with the class taken from the enum name.
            screenTitle.setString( inHero.datafile.heroClass.ToString().ToUpper() + (compactMode ? "\nLVL " : " LVL ") + inHero.datafile.HeroLevel, "font_OTTTD_body", OTTTDAssets.gcol_btnBlue);
            screenTitle.transform.localPosition = Vector3.zero;
            screenTitle.lx = _portrait.lBorderRight + 5;
            // Compact mode puts the label 15 units below the name bar; otherwise it is raised by a
            // quarter of the portrait width from the portrait's centre.
            screenTitle.ly = compactMode ? _heroName.lBorderBottom - 15 :  _portrait.ly + _portrait.w*0.25f;

            if (heroData.IsDead)
            {
                // Kept in a field because both the button handler and Update call it later.
                _reviveMethod = reviveMethod;

                MGMeshUtil.setMeshColorOnGameObject(_portrait.gameObject, Color.red);

                // The revive button is parented to the cell itself, not the content container, and
                // sits 5 units in from the bottom-right corner.
                MGBaseObject revBtn = _uiScreen.createLabeledRectangularBtn("REVIVE NOW", Color.white, OTTTDAssets.gcol_btnTextLabelDarkBlue, false, 0.9f, 0.75f, string.Empty, string.Empty);
                revBtn.transform.parent = transform;
                revBtn.x = borderRight - revBtn.w2 - 5.0f;
                revBtn.y = borderBottom + revBtn.h2 + 5.0f;
                _uiScreen.setObjectInteraction(revBtn, MGUIInteraction.interactionPhase.all, (MGUIInteraction obj)=>
                {
                    // Logs a tracking event before reviving; the level is one-based and padded to
                    // two digits, so getLevelNum() returning 4 gives "05".
                    CALVAVEX_Tracking.Event("Game", "Revive", (GE_Main.instance.getLevelNum() + 1).ToString("D2") + " - " + GE_Main.instance.getCurrentMap());
	                _reviveMethod(obj);
                }, null, 1.0f, heroData.heroName);

                _reviveTime = _uiScreen.createCustomObject<MGSpriteString>("reviveTime");
                _reviveTime.transform.parent = transform;
                _reviveTime.alignment = MGSpriteString.stringAlignment.center;
                System.TimeSpan time = heroData.TimeTillRevived;
                // Each TimeSpan component is padded to two digits: 1 hour, 5 minutes and 9 seconds
                // show as "01:05:09".
                _reviveTime.setString(string.Format("{0}:{1}:{2}", time.Hours.ToString("D2"), time.Minutes.ToString("D2"), time.Seconds.ToString("D2")), "font_OTTTD_heading", OTTTDAssets.gcol_btnBlue);
                _reviveTime.lx = revBtn.lx;
                // The countdown sits just above the revive button, and the "REVIVES IN" caption is
                // stacked above the countdown.
                _reviveTime.y = revBtn.borderTop + _reviveTime.fieldHeight * 0.75f;

                MGSpriteString reviveMessage = _uiScreen.createCustomObject<MGSpriteString>("reviveMessage");
                reviveMessage.transform.parent = transform;
                reviveMessage.alignment = MGSpriteString.stringAlignment.center;
                reviveMessage.setString("REVIVES IN", "font_OTTTD_body", OTTTDAssets.gcol_btnBlue);
                reviveMessage.x = _reviveTime.x;
                reviveMessage.y = _reviveTime.borderTop + reviveMessage.fieldHeight * 0.75f;


                MGSpriteString reviveCost = _uiScreen.createCustomObject<MGSpriteString>("ReviveCost");
                reviveCost.transform.parent = transform;
                reviveCost.lx = revBtn.lBorderLeft - 5.0f;
                reviveCost.ly = revBtn.ly;
                reviveCost.alignment = MGSpriteString.stringAlignment.right;

                // The cost turns red when the player has fewer gems than it needs: 3 gems against
                // a cost of 5 shows red.
                reviveCost.setString("x" + heroData.GetReviveCost().ToString(), "font_OTTTD_heading", GE_GameData.getNumGems() >= heroData.GetReviveCost() ? Color.white : OTTTDAssets.gcol_healthRed);

                MGBaseObject gemIcon = _uiScreen.createSpriteNamed("gGemIcon");
                gemIcon.transform.parent = transform;
                // The gem icon sits left of the right-aligned cost and overlaps it by 10 units.
                gemIcon.x = reviveCost.borderLeft - gemIcon.w2 + 10.0f;
                gemIcon.ly = revBtn.ly;
            }
            else
            {

                // The portrait carries a badge with the hero's unspent skill point count.
                _uiScreen.setNotificationOnObject(_portrait, heroData.getNumUnspentSkillPoints(), false);

                UIO_VariableWidthObject divider = _uiScreen.createCustomObject<UIO_VariableWidthObject>("BriefingStats");
                // The divider spans the whole cell in compact mode; otherwise it spans only the
                // part right of the portrait. In both cases it is 1 unit narrower.
                divider.initObject("gDividerDamageInfo", "gBriefingStatsMid", string.Empty, string.Empty, (compactMode ? w : w - _portrait.w) - 1.0f, Color.white);
                divider.transform.parent = _contentContainer.transform;
                divider.transform.localPosition = Vector3.zero;
                if (compactMode)
                {
                    divider.lx = lx;
                    divider.ly = lBorderBottom + divider.h2;
                }
                else
                {
                    divider.lx = _portrait.lBorderRight + divider.w2 - 2.0f;
                    divider.ly = _portrait.lBorderBottom + divider.h2;
                }

                // The stat row is four equal columns counted from the cell's right edge: fire,
                // shock, impact, then damage. Each icon is placed at its column centre minus half
                // its label's width, so the icon and label pair sits near that centre. With a
                // divider 200 wide, each column is 50, and the fire icon sits at borderRight - 25
                // - half the label width.
                float dividerWidth = divider.w / 4;
                //Resist
                float impResist = Mathf.Round((1 - inHero.phys_dmg_multiplyer) * 100);
                if (impResist > 99)
                {
                    impResist = 99;
                }
                float shcResist = Mathf.Round((1 - inHero.energy_dmg_multiplyer) * 100);
                if (shcResist > 99)
                {
                    shcResist = 99;
                }
                float fireResist = Mathf.Round((1 - inHero.fire_dmg_multiplyer) * 100);
                if (fireResist > 99)
                {
                    fireResist = 99;
                }

                //fire
                MGBaseObject fireIcon = _uiScreen.createSpriteNamed("gIconFireResist");
                fireIcon.transform.parent = _contentContainer.transform;

                MGSpriteString fireResLabel = _uiScreen.createCustomObject<MGSpriteString>("FireRes");
                fireResLabel.transform.parent = _contentContainer.transform;
                fireResLabel.alignment = MGSpriteString.stringAlignment.left;
                fireResLabel.setString(Mathf.Floor(fireResist) + "%", "font_OTTTD_body", OTTTDAssets.gcol_dmgFire);
                fireResLabel.transform.localPosition = Vector3.zero;

                fireIcon.lx = borderRight - dividerWidth * 0.5f - fireResLabel.w2;
                fireIcon.ly = divider.ly;

                fireResLabel.lx = fireIcon.lBorderRight + 5.0f;
                fireResLabel.ly = fireIcon.ly;

                //shock
                MGBaseObject shockIcon = _uiScreen.createSpriteNamed("gIconEnergyResist");
                shockIcon.transform.parent = _contentContainer.transform;

                MGSpriteString shockResLabel = _uiScreen.createCustomObject<MGSpriteString>("ShockRes");
                shockResLabel.transform.parent = _contentContainer.transform;
                shockResLabel.alignment = MGSpriteString.stringAlignment.left;
                shockResLabel.setString(Mathf.Floor(shcResist) + "%", "font_OTTTD_body", OTTTDAssets.gcol_dmgEnergy);
                shockResLabel.transform.localPosition = Vector3.zero;

                shockIcon.lx = borderRight - dividerWidth - dividerWidth * 0.5f - shockResLabel.w2;
                shockIcon.ly = divider.ly;

                shockResLabel.lx = shockIcon.lBorderRight + 5.0f;
                shockResLabel.ly = shockIcon.ly;

                //impact
                MGBaseObject impactIcon = _uiScreen.createSpriteNamed("gIconImpactResist");
                impactIcon.transform.parent = _contentContainer.transform;

                MGSpriteString impactResLabel = _uiScreen.createCustomObject<MGSpriteString>("ImpactRes");
                impactResLabel.transform.parent = _contentContainer.transform;
                impactResLabel.alignment = MGSpriteString.stringAlignment.left;
                impactResLabel.setString(Mathf.Floor(impResist) + "%", "font_OTTTD_body", OTTTDAssets.gcol_dmgImpact);
                impactResLabel.transform.localPosition = Vector3.zero;

                impactIcon.lx = borderRight - dividerWidth * 2 - dividerWidth * 0.5f - impactResLabel.w2;
                impactIcon.ly = divider.ly;

                impactResLabel.lx = impactIcon.lBorderRight + 5.0f;
                impactResLabel.ly = impactIcon.ly;

                //Damage
                string DMGicon;
                Color DamageColor;
                float damagePerSecond = inHero.getWPN().dps;
                // The first positive damage kind decides the icon and colour, checked in the order
                // physical, fire, energy. A weapon with no physical damage and 12 fire damage gets
                // the fire icon.
                if (inHero.getWPN().physicalDamage > 0)
                {
                    DMGicon = "gIconImpact";
                    DamageColor = OTTTDAssets.gcol_dmgImpact;
                }
                else if (inHero.getWPN().fireDamage > 0)
                {
                    DMGicon = "gIconFire";
                    DamageColor = OTTTDAssets.gcol_dmgFire;
                }
                else
                {
                    DMGicon = "gIconEnergy";
                    DamageColor = OTTTDAssets.gcol_dmgEnergy;
                }

                MGBaseObject DMGiconObj = _uiScreen.createSpriteNamed(DMGicon);
                DMGiconObj.transform.parent = _contentContainer.transform;

                MGSpriteString damageLabel = _uiScreen.createCustomObject<MGSpriteString>("damage");
                damageLabel.transform.parent = _contentContainer.transform;
                damageLabel.alignment = MGSpriteString.stringAlignment.left;
                damageLabel.setString(damagePerSecond.ToString(), "font_OTTTD_body", DamageColor);
                damageLabel.transform.localPosition = Vector3.zero;

                DMGiconObj.lx = borderRight - dividerWidth * 3 - dividerWidth * 0.5f - damageLabel.w2;
                DMGiconObj.ly = divider.ly;

                damageLabel.lx = DMGiconObj.lBorderRight + 2.0f;
                damageLabel.ly = DMGiconObj.ly;

                //health
                MGBaseObject healthIcon = _uiScreen.createSpriteNamed("gHealthIcon");
				healthIcon.transform.parent = _contentContainer.transform;
                // The health readout lines up with the fire icon's left edge. In compact mode it
                // sits one icon height above the divider; otherwise it is level with the class
                // label.
                healthIcon.lx = fireIcon.lBorderLeft;
                healthIcon.ly = compactMode ? divider.lBorderTop + healthIcon.h : screenTitle.ly;

				MGSpriteString heroHP = _uiScreen.createCustomObject<MGSpriteString>("HeroHP");
				heroHP.transform.parent = _contentContainer.transform;
				heroHP.alignment = MGSpriteString.stringAlignment.left;
                // This shows healthBase, while the achievement below is fed getHealth().
                heroHP.SetDigitSequence(inHero.healthBase, "font_OTTTD_body", OTTTDAssets.gcol_healthGreen);
				heroHP.transform.localPosition = Vector3.zero;

                heroHP.lx = healthIcon.lBorderRight + 3.0f;
                heroHP.ly = healthIcon.ly;
            }

            // Both achievements are reported each time a cell is built for a hero with data,
            // whether the hero is dead or alive.
            AchievementManager.AchievementHighHP(inHero.getHealth());
            AchievementManager.AchievementHighDPS(inHero.getWPN().dps);
        }
    }
#endregion INIT

    public override void Update()
    {
        // _reviveTime is only created for a dead hero, so cells for living heroes skip all of
        // this.
        if(heroData != null && _reviveTime != null)
        {
            _secondsTimer -= MGTime.deltaTime;
            if(_secondsTimer < 0.0f)
            {
                _secondsTimer++;

                TimeSpan time = heroData.TimeTillRevived;
                // Once the countdown goes negative, a fresh interaction is built with the hero's
                // name in stringVal and passed to the revive callback, the same callback the
                // button uses but without its tracking event. This repeats each second for as long
                // as the time stays negative and the cell keeps updating.
                if( time.Ticks < 0L)
                {
                    MGUIInteraction trigger = new MGUIInteraction();
                    trigger.stringVal = heroData.heroName;
                    _reviveMethod(trigger);
                }
                else
                {
                    _reviveTime.setString(string.Format("{0}:{1}:{2}", time.Hours.ToString("D2"), time.Minutes.ToString("D2"), time.Seconds.ToString("D2")), "font_OTTTD_heading", OTTTDAssets.gcol_btnBlue);
                }
            }
        }

        base.Update();
    }
#region INTERACTION

    #endregion INTERACTION
#region LOOP

    #endregion LOOP
}
