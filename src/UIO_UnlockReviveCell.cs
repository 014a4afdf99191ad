/*
 * Builds a grid cell announcing a hero's death, with a free revive button and a 3D model of the
 * hero that can be turned. initGridCell creates everything under an underlay and wires the revive
 * button to the caller's callback and an invisible drag area to heroDrag. heroDrag and RotateHero
 * share the _heroDrag flag, so the model turns only while a press that began on that area is held
 * and RotateHero is called from outside.
 */
using UnityEngine;
using System;

public class UIO_UnlockReviveCell : MGBaseObject
{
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
	
	/// <summary>
	/// Model created in initGridCell and turned by RotateHero; null until initGridCell runs.
	/// </summary>
	GE_BaseHero _deadHero;

	public void initGridCell(GE_HeroDataFile inHeroData, float inWidth,  Action<MGUIInteraction> inCallbackYes) 
	{
		//BG Underlay
		UIO_VariableWidthObject underlay = _uiScreen.createCustomObject<UIO_VariableWidthObject>("gEndLevelBGUnderlay");
		underlay.transform.parent = transform;
		underlay.LPZ();
		// The widths are fixed at 708 for the underlay and 700 for the background, and the
		// underlay is stretched 1.925 times vertically.
		underlay.initObject("gEndScreenUnderlayMid","gEndScreenUnderlayMid","","",708,OTTTDAssets.gcol_deepRed,0,0,"");
		underlay.transform.localScale = new Vector3(1,1.925f,1);
		
		UIO_VariableWidthObject bg = _uiScreen.createCustomObject<UIO_VariableWidthObject>("gEndLevelBG");
		bg.initObject("gHeroDiedLeft","gHeroDiedMid","",inHeroData.heroName.ToUpper() + " IS DEAD",700,OTTTDAssets.gcol_uiRed,0f,-260,"font_OTTTD_heading");
		bg.centerText();
		bg.transform.parent = underlay.transform;
		bg.lz = -10;
		
		//set up hero model
		_deadHero = _uiScreen.createTypedObjectFromPrefab<GE_BaseHero>(OTTTDAssets.instance.getHeroTransformByName(inHeroData.heroClass.ToString()));
		// The prefab is looked up by the hero class's enum name and given the hero's data and
		// equipment. It is turned 180 degrees about Y, scaled by 4 and placed 150 units toward
		// negative z from the background. Its hit box is switched off, it and all its children
		// move to the UI layer, and one Update runs right away.
		_deadHero.isInUI = true;
		_deadHero.datafile = inHeroData;
		_deadHero.initEquipment();
		_deadHero.transform.parent = bg.transform;
		_deadHero.transform.position = bg.transform.position + new Vector3(0,5,-150);
		_deadHero.transform.localScale = Vector3.one * 4;
		_deadHero.setCurrentWeaponRotation(Quaternion.Euler(0,180,0));
		_deadHero.setCurrentTurnRotation(Quaternion.Euler(0,180,0));
		_deadHero.hitBox.enabled = false;
		MGTools.recursiveLayerChange(_deadHero.transform,"UI");
		_deadHero.Update();
		
		// The square is stretched to bg.w across and 60 times vertically. Its renderer is then
		// switched off, so it is invisible but still has the drag interaction attached.
		MGBaseObject ctrlArea = _uiScreen.createSpriteNamed("gWhiteSquare");
		ctrlArea.transform.parent = bg.transform;
		ctrlArea.transform.localScale = new Vector3(bg.w / ctrlArea.w,60,1);
		ctrlArea.LPZ();
		ctrlArea.ly = bg.w2 * 0.5f;
		ctrlArea.lz = -25f;
		
		_uiScreen.setObjectInteraction(ctrlArea,MGUIInteraction.interactionPhase.all,heroDrag);
		ctrlArea.GetComponent<MeshRenderer>().enabled = false;
		
		MGSpriteString deadMessage = _uiScreen.createCustomObject<MGSpriteString>("heroDeadMessage");
		deadMessage.transform.parent = bg.transform;
		deadMessage.vertAlignment = MGSpriteString.stringVerticalAlignment.center;
		deadMessage.lineWidth = bg.w - 50;
		deadMessage.alignment = MGSpriteString.stringAlignment.center;
		deadMessage.setString(GE_GameData.GetRandomFreeReviveMessage(),"font_OTTTD_body",OTTTDAssets.gcol_uiRed, true);
		deadMessage.LPZ();
		deadMessage.y = bg.objTitle.borderBottom - 65;

		MGBaseObject reviveBtn = _uiScreen.createFittedLabeledRectangularBtn("",Color.white,OTTTDAssets.gcol_btnTextLabelDarkBlue,bg);
		reviveBtn.transform.parent = bg.transform;
		reviveBtn.LPZ();
		reviveBtn.lx = 0f;
		reviveBtn.ly = -bg.h2 + reviveBtn.h2 + 7.5f;
		_uiScreen.setObjectInteraction(reviveBtn,MGUIInteraction.interactionPhase.all,inCallbackYes, OTTTDAssets.sfx.sfx_uiPositive,1.1f);
		
		MGSpriteString priceIndicator = _uiScreen.createCustomObject<MGSpriteString>("gemCost");
		priceIndicator.transform.parent = reviveBtn.transform;
		priceIndicator.alignment = MGSpriteString.stringAlignment.left;
		priceIndicator.setString("FREE REVIVE","font_OTTTD_subHeading",OTTTDAssets.gcol_btnTextLabelDarkBlue, true);
		priceIndicator.LPZ();
		priceIndicator.lz = -1;
		
		MGBaseObject priceIcon = _uiScreen.createSpriteNamed("gGemIcon");
		priceIcon.transform.parent = reviveBtn.transform;
		priceIcon.LPZ();
		priceIcon.lz = -1;
		
		MGSpriteString priceValue = _uiScreen.createCustomObject<MGSpriteString>("gemCost");
		priceValue.transform.parent = reviveBtn.transform;
		priceValue.alignment = MGSpriteString.stringAlignment.right;
		priceValue.setString("x0","font_OTTTD_heading",OTTTDAssets.gcol_btnTextLabelDarkBlue, true);
		priceValue.LPZ();
		priceValue.lz = -1;
		
		// Centres the price row on the button. For example, with an indicator 120 wide, an icon w
		// of 30 and a value 20 wide, totalWidth is 180: the indicator starts at lx -90, the
		// right-aligned value ends at lx 85, and the gem icon sits just left of the value.
		float totalWidth = priceIndicator.stringWidth + 10f + priceIcon.w + priceValue.stringWidth;
		
		priceIndicator.lx = -totalWidth * 0.5f;
		priceValue.lx = totalWidth * 0.5f - 5f;
		priceIcon.x = priceValue.borderLeft - priceIcon.w2 + 5;

		UI_Transition_Item.TemplateButton(reviveBtn.gameObject,true,0.3f);
		
		UI_Transition_Item.TemplateTextSlide(bg.objTitle.transform);
	}

	public override void Update ()
	{
		base.Update ();
	}
	
	bool _heroDrag;
	/// <summary>
	/// Only the down and up phases change the flag; any other phase leaves it as it is.
	/// </summary>
	void heroDrag(MGUIInteraction uiInteraction)
	{
		if(uiInteraction.currentPhase == MGUIInteraction.interactionPhase.down)
		{
			_heroDrag = true;
		} else if(uiInteraction.currentPhase == MGUIInteraction.interactionPhase.up)
		{
			_heroDrag = false;
		}
	}
	
	public void RotateHero(Vector3 tVec)
	{
		// Subtracts tVec.x degrees about Y, e.g. a turn angle of 180 and a tVec.x of 5 gives 175.
		// The weapon rotation is then copied from the turn rotation so the two stay aligned.
		// Nothing happens unless a drag is in progress and the model exists.
		if(_heroDrag)
		if(_deadHero != null)
		{
			_deadHero.setCurrentTurnRotation(Quaternion.Euler(_deadHero.getCurrentTurnRotation().eulerAngles - Vector3.up * tVec.x));
			_deadHero.setCurrentWeaponRotation(_deadHero.getCurrentTurnRotation());
		}
	}
}
