/*
 * Builds a grid cell telling the player that a hero has skill points to spend. initGridCell stores
 * the cell size in _w and _h, which the w and h overrides return. It then stacks an underlay, a
 * titled background and a general description. The portrait row, the VIEW and close buttons and
 * the hero name are built only when hero data is passed. The two caller callbacks are attached to
 * those buttons, so all click handling comes from the caller.
 */
using UnityEngine;
using System;

public class UIO_UnlockSkillCell : MGBaseObject
{
	/// <summary>
	/// Assigned from initGridCell's hero data when that is not null; otherwise it keeps its earlier
	/// value.
	/// </summary>
	public GE_HeroDataFile heroData;
	public int heroIndex;
	
	public override void init ()
	{
		base.init ();
	}
	
	public override float w{
		get{return _w;}
	}
	
	public override float h{
		get{return _h;}
	}
	
	public void initGridCell(GE_HeroDataFile inHeroData, float inWidth,  Action<MGUIInteraction> inCallbackYes, Action<MGUIInteraction> inCallbackNo = null) 
	{
		// The width comes from the caller; the height is read from the underlay once it has been
		// set up and stretched.
		_w = inWidth;

		//BG Underlay
		UIO_VariableWidthObject underlay = _uiScreen.createCustomObject<UIO_VariableWidthObject>("NewSkillUnderlay");
		underlay.transform.parent = transform;
		underlay.LPZ();
		underlay.z = z;
		// The underlay is 8 wider than the background created next.
		underlay.initObject("gEndScreenUnderlayMid","gEndScreenUnderlayMid","","",inWidth + 8,OTTTDAssets.gcol_deepBlue,0,0,"");
		underlay.transform.localScale = new Vector3(1,1.925f,1);
		_h = underlay.h;
		
		UIO_VariableWidthObject bg = _uiScreen.createCustomObject<UIO_VariableWidthObject>("gEndLevelBG");
		bg.initObject("gHeroDiedLeft","gHeroDiedMid","","NEW SKILL POINTS AVAILABLE!",inWidth,OTTTDAssets.gcol_btnBlue,0f,-260,"font_OTTTD_heading");
		bg.centerText();
		bg.transform.parent = underlay.transform;
		bg.lz = -5;
		
		MGSpriteString skillDescription = _uiScreen.createCustomObject<MGSpriteString>("skillDescription");
		skillDescription.transform.parent = bg.transform;
		skillDescription.lineWidth = bg.w - 60;
		skillDescription.alignment = MGSpriteString.stringAlignment.center;
		skillDescription.vertAlignment = MGSpriteString.stringVerticalAlignment.center;
		skillDescription.setString("Has gained his first skill points to spend. Skill points are used to power up your hero and give them new abilities to use in missions.","font_OTTTD_subHeading",OTTTDAssets.gcol_btnBlue,true);
		skillDescription.LPZ();
		skillDescription.lx = 0;
		skillDescription.ly = bg.w2 * 0.3f;
		
		MGBaseObject heroCellPortrait = null;
		// With null hero data only the underlay, the background and the general description exist,
		// and no callbacks are attached.
		if(inHeroData != null)
		{		
			heroData = inHeroData;
			//Hero Icon
			switch(inHeroData.heroClass)
			{
			// Each listed class has its own portrait sprite; any other class only logs an error.
			case GE_HeroDataFile.ENUM_HeroClass.assault:
				heroCellPortrait = _uiScreen.createSpriteNamed("gHeroCellPortraitAssault");
				break;
			case GE_HeroDataFile.ENUM_HeroClass.bombardier:
				heroCellPortrait = _uiScreen.createSpriteNamed("gHeroCellPortraitBombardier");
				break;
			case GE_HeroDataFile.ENUM_HeroClass.engineer:
				heroCellPortrait = _uiScreen.createSpriteNamed("gHeroCellPortraitEngineer");
				break;
			case GE_HeroDataFile.ENUM_HeroClass.recon:
				heroCellPortrait = _uiScreen.createSpriteNamed("gHeroCellPortraitRecon");
				break;
			case GE_HeroDataFile.ENUM_HeroClass.rocketeer:
				heroCellPortrait = _uiScreen.createSpriteNamed("gHeroCellPortraitRocketeer");
				break;
			case GE_HeroDataFile.ENUM_HeroClass.saboteur:
				heroCellPortrait = _uiScreen.createSpriteNamed("gHeroCellPortraitSaboteur");
				break;
			case GE_HeroDataFile.ENUM_HeroClass.scientist:
				heroCellPortrait = _uiScreen.createSpriteNamed("gHeroCellPortraitScientist");
				break;
			default:
				Debug.Log("#### ERROR: bad hero class type");
				break;
			}
			
			heroCellPortrait.transform.parent = bg.transform;
			heroCellPortrait.LPZ();
			heroCellPortrait.transform.localScale = Vector3.one * 0.8f;
			heroCellPortrait.x = bg.borderLeft + heroCellPortrait.w2 + 5;
			heroCellPortrait.ly = bg.lBorderBottom + 121;
			// The badge shows the hero's unspent skill point count, the same number the skill
			// circle further down displays.
			_uiScreen.setNotificationOnObject(heroCellPortrait,heroData.getNumUnspentSkillPoints(),false, true);

		
			MGBaseObject vertDiv = _uiScreen.createSpriteNamed("gDividerVertThick");
			vertDiv.transform.parent = bg.transform;
			// The divider's vertical scale is the portrait's h plus 5, divided by the divider's
			// own h.
			vertDiv.transform.localScale = new Vector3(1,(heroCellPortrait.h + 5) / vertDiv.h,1);
			vertDiv.LPZ();
			vertDiv.x = heroCellPortrait.borderRight + 15;
			vertDiv.ly = heroCellPortrait.ly;
			MGMeshUtil.setMeshColorOnGameObject(vertDiv.gameObject, OTTTDAssets.gcol_btnBlue);
		
			MGSpriteString sprClassString = _uiScreen.createCustomObject<MGSpriteString>("HeroClass");
			sprClassString.transform.parent = bg.transform;
			sprClassString.alignment = MGSpriteString.stringAlignment.center;
			sprClassString.setString(inHeroData.heroClass.ToString().ToUpper(),"font_OTTTD_subHeading",OTTTDAssets.gcol_btnBlue,true);
			sprClassString.LPZ();
			// The row at the portrait's ly runs portrait, divider, class name, a second divider at
			// -0.25 × bg.w2, then the "SKILL POINTS:" label and the skill circle.
			sprClassString.lx = -bg.w2 * 0.5f + 15;
			sprClassString.ly = heroCellPortrait.ly;
			
			MGBaseObject vertDiv1 = _uiScreen.createSpriteNamed("gDividerVertThick");
			vertDiv1.transform.parent = bg.transform;
			vertDiv1.transform.localScale = new Vector3(1,(heroCellPortrait.h + 5) / vertDiv1.h,1);
			vertDiv1.LPZ();
			vertDiv1.x = -bg.w2 * 0.25f;
			vertDiv1.ly = heroCellPortrait.ly;
			MGMeshUtil.setMeshColorOnGameObject(vertDiv1.gameObject, OTTTDAssets.gcol_btnBlue);
		
			MGBaseObject skillCircle = _uiScreen.createSkillCircle(heroData.getNumUnspentSkillPoints(),1);
			skillCircle.transform.parent = bg.transform;
			skillCircle.LPZ();
			
			MGSpriteString spriteStringSKILLS = _uiScreen.createCustomObject<MGSpriteString>("SkillText");
			spriteStringSKILLS.transform.parent = bg.transform;
			spriteStringSKILLS.lineWidth = bg.w - 60;
			spriteStringSKILLS.alignment = MGSpriteString.stringAlignment.left;
			spriteStringSKILLS.setString("SKILL POINTS: ","font_OTTTD_heading",Color.white,true);
			spriteStringSKILLS.LPZ();
			spriteStringSKILLS.lx = bg.w2 * 0.375f - (spriteStringSKILLS.w2) - 40;
			spriteStringSKILLS.ly = heroCellPortrait.ly;
			
			// The circle is placed only after the label text is set, because its x is the label's
			// right border plus 50.
			skillCircle.x = spriteStringSKILLS.borderRight + 50;
			skillCircle.ly = heroCellPortrait.ly;
			
			MGSpriteString redCircleDescription = _uiScreen.createCustomObject<MGSpriteString>("redCircleDescription");
			redCircleDescription.transform.parent = bg.transform;
			redCircleDescription.lineWidth = bg.w * 0.7f;
			redCircleDescription.vertAlignment = MGSpriteString.stringVerticalAlignment.center;
			redCircleDescription.setString("[See the circle on the portrait? this means your hero has skill points to spend]","font_OTTTD_body",OTTTDAssets.gcol_btnBlue,true);
			redCircleDescription.LPZ();
			redCircleDescription.lx = heroCellPortrait.lBorderLeft + 10;
			redCircleDescription.ly = heroCellPortrait.lBorderBottom - 40;
			
			MGBaseObject heroView = _uiScreen.createLabeledRectangularBtn("VIEW",OTTTDAssets.gcol_btnOrange,OTTTDAssets.gcol_btnTextLabelDarkBlue);
			heroView.transform.parent = bg.transform;
			heroView.LPZ();
			heroView.x = bg.borderRight - heroView.w2 - 7.5f;
			heroView.y = bg.borderBottom + (heroView.h2) + 7.5f;
			heroView.lz = -1;
			// The hero class, cast to int, is passed as the last argument of the interaction
			// setup, together with inCallbackYes.
			_uiScreen.setObjectInteraction(heroView,MGUIInteraction.interactionPhase.all,inCallbackYes, OTTTDAssets.sfx.sfx_uiPositive,1.5f,"",(int)inHeroData.heroClass);
			
			MGBaseObject vertDiv2 = _uiScreen.createSpriteNamed("gDividerVertThick");
			vertDiv2.transform.parent = bg.transform;
			// This divider is sized from the VIEW button's h plus 13 and sits 7.5 left of the
			// button's left border.
			vertDiv2.transform.localScale = new Vector3(1,(heroView.h + 13) / vertDiv2.h,1);
			vertDiv2.LPZ();
			vertDiv2.x = heroView.borderLeft - 7.5f;
			vertDiv2.ly = heroView.ly;
			MGMeshUtil.setMeshColorOnGameObject(vertDiv2.gameObject, OTTTDAssets.gcol_btnBlue);
			
			MGBaseObject closeButton = _uiScreen.createSpriteNamed("gBtnClose");
			closeButton.transform.parent = bg.transform;
			closeButton.lx = bg.w2 - closeButton.w2;
			closeButton.ly = bg.h2 - closeButton.h2;
			closeButton.lz = heroView.lz;
			// inCallbackNo defaults to null when the caller leaves it out, and it is passed to the
			// close button unchanged.
			_uiScreen.setObjectInteraction(closeButton,MGUIInteraction.interactionPhase.all,inCallbackNo, OTTTDAssets.sfx.sfx_uiNegative,2.0f);

			MGSpriteString skillDescription2 = _uiScreen.createCustomObject<MGSpriteString>("skillDescription");
			skillDescription2.transform.parent = bg.transform;
			skillDescription2.lineWidth = bg.w - 60;
			skillDescription2.alignment = MGSpriteString.stringAlignment.center;
			skillDescription2.vertAlignment = MGSpriteString.stringVerticalAlignment.center;
			skillDescription2.setString(inHeroData.heroName.ToUpper(),"font_OTTTD_heading",OTTTDAssets.gcol_btnBlue,true);
			skillDescription2.LPZ();
			skillDescription2.lx = 0;
			// The hero name shares the close button's ly, so it sits in the same row.
			skillDescription2.ly = closeButton.ly;

			// The two buttons get 0.3 and 0.4 as their transition value, and the title gets the
			// text slide.
			UI_Transition_Item.TemplateButton(heroView.gameObject,true,0.3f);
			UI_Transition_Item.TemplateButton(closeButton.gameObject,true,0.4f);
			
			UI_Transition_Item.TemplateTextSlide(bg.objTitle.transform);

		}
	}
	
	public override void Update ()
	{
		base.Update ();
	}
}
