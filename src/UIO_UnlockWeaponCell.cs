/*
 * Builds a popup cell that announces a newly available weapon. The cell has a stretched underlay,
 * a titled banner, a burst sprite and the weapon's own 3D model moved into the UI layer and placed
 * on the banner. When hero data is given, it also adds the hero class portrait and name, the
 * weapon description, a damage row, a VIEW button wired to the yes callback and a close button
 * wired to the no callback. The caller supplies the width, and the height comes from the underlay;
 * the w and h overrides report both.
 */
using UnityEngine;
using System;

public class UIO_UnlockWeaponCell : MGBaseObject
{
	public GE_HeroDataFile	heroData;
	public int				heroIndex;
	
	public UIO_UnlockWeaponCell()
	{
	}
	
	public override void init()
	{
		base.init();
	}
	
	/// <summary>
	/// These return the values initGridCell stores, so they hold the cell's size only after that
	/// call.
	/// </summary>
	public override float w { get { return (_w); } }	
	public override float h { get { return (_h); } }
	
	public void initGridCell(GE_HeroDataFile inHeroData, GE_BaseWeapon inWeapon, float inWidth, Action<MGUIInteraction> inCallbackYes, Action<MGUIInteraction> inCallbackNo = null)
	{
		_w = inWidth;
		
		UIO_VariableWidthObject newCell = _uiScreen.createCustomObject<UIO_VariableWidthObject>("NewWeaponUnderlay");
		newCell.transform.parent 	= transform;
		newCell.LPZ();
		newCell.z 					= z;
		// The underlay is 8 units wider than the requested width, so it shows around the banner.
		newCell.initObject("gEndScreenUnderlayMid", "gEndScreenUnderlayMid", string.Empty, string.Empty, (inWidth + 8), OTTTDAssets.gcol_deepBlue, 0, 0);
		newCell.transform.localScale = new Vector3(1, 1.925f, 1);
		
		// Read after the vertical stretch above, so the height reflects the underlay as drawn.
		_h = newCell.h;
		
		UIO_VariableWidthObject newWeaponCell = _uiScreen.createCustomObject<UIO_VariableWidthObject>("gEndLevelBG");
		// The title is the weapon name in upper case followed by " AVAILABLE!", e.g. "LASER
		// AVAILABLE!".
		newWeaponCell.initObject("gHeroDiedLeft", "gHeroDiedMid", string.Empty, inWeapon.weaponName.ToUpper() + " AVAILABLE!",
			 									inWidth, OTTTDAssets.gcol_btnBlue, 0, -260, "font_OTTTD_heading");
		newWeaponCell.centerText();
		newWeaponCell.transform.parent 	= newCell.transform;
		newWeaponCell.lz 				= -5;
		
		MGBaseObject circleBurst = _uiScreen.createSpriteNamed("gCellBurst");
		circleBurst.transform.parent 			= newWeaponCell.transform;
		circleBurst.ly 							= newWeaponCell.h * 0.24f;
		circleBurst.lz							= 1;
		// The scale is derived from the sprite's own size, so the burst always spans the full
		// banner width and 55% of its height.
		circleBurst.transform.localScale 		= new Vector3(newWeaponCell.w / circleBurst.w, (newWeaponCell.h * 0.55f) / circleBurst.h, 1);
		
		// The model is switched to the UI layer and put under the banner before it is sized, so it
		// moves with the banner.
		MGTools.recursiveLayerChange(inWeapon.transform, "UI");
		inWeapon.transform.parent 		= newWeaponCell.transform;
		inWeapon.transform.rotation 	= Quaternion.Euler(270, 90, 10);
		inWeapon.LPZ();
		Bounds weaponBounds 			= inWeapon.GetComponent<MeshRenderer>().bounds;
		// This targets a model height of 35% of the banner height; for a banner h of 200 and a
		// bounds height of 14, the scale is 70 / 14 = 5.
		inWeapon.transform.localScale  	= (Vector3.one * (newWeaponCell.h * 0.35f)) / weaponBounds.size.y;
		// Bounds are read again because rescaling changed them; the new centre is then used to
		// offset the model.
		weaponBounds 					= inWeapon.GetComponent<MeshRenderer>().bounds;
		inWeapon.lx 					= -weaponBounds.center.x;
		// The model is raised by 0.3 of the banner's w2, less its bounds centre height.
		inWeapon.ly 					= ((newWeaponCell.w2 * 0.3f) - weaponBounds.center.y);
		inWeapon.lz 					= -50;
		
		MGBaseObject heroClassIcon = null;
		
		// Without hero data only the banner, burst and model are built, so no buttons exist and
		// neither callback is wired.
		if (inHeroData != null)
		{
			heroData = inHeroData;
			
			// Each hero class maps to its own portrait sprite.
			switch (inHeroData.heroClass)
			{
				case GE_HeroDataFile.ENUM_HeroClass.assault:
					heroClassIcon = _uiScreen.createSpriteNamed("gHeroCellPortraitAssault");
					break;
				case GE_HeroDataFile.ENUM_HeroClass.bombardier:
					heroClassIcon = _uiScreen.createSpriteNamed("gHeroCellPortraitBombardier");
					break;
				case GE_HeroDataFile.ENUM_HeroClass.engineer:
					heroClassIcon = _uiScreen.createSpriteNamed("gHeroCellPortraitEngineer");
					break;
				case GE_HeroDataFile.ENUM_HeroClass.recon:
					heroClassIcon = _uiScreen.createSpriteNamed("gHeroCellPortraitRecon");
					break;
				case GE_HeroDataFile.ENUM_HeroClass.rocketeer:
					heroClassIcon = _uiScreen.createSpriteNamed("gHeroCellPortraitRocketeer");
					break;
				case GE_HeroDataFile.ENUM_HeroClass.saboteur:
					heroClassIcon = _uiScreen.createSpriteNamed("gHeroCellPortraitSaboteur");
					break;
				case GE_HeroDataFile.ENUM_HeroClass.scientist:
					heroClassIcon = _uiScreen.createSpriteNamed("gHeroCellPortraitScientist");
					break;
				default:
					Debug.Log("#### ERROR: bad hero class type");
					break;
			}
			
			heroClassIcon.transform.parent		= newWeaponCell.transform;
			heroClassIcon.LPZ();
			heroClassIcon.transform.localScale 	= Vector3.one * 0.8f;
			// x is set from the banner's world-space left border, while ly is local to the banner.
			heroClassIcon.x 					= (newWeaponCell.borderLeft + heroClassIcon.w2) + 5;
			heroClassIcon.ly 					= newWeaponCell.lBorderBottom + 121;
			
			MGBaseObject heroSplit = _uiScreen.createSpriteNamed("gDividerVertThick");
			heroSplit.transform.parent 			= newWeaponCell.transform;
			// The divider is scaled to the class icon's height plus 5, whatever the sprite's own
			// height.
			heroSplit.transform.localScale		= new Vector3(1, (heroClassIcon.h + 5) / heroSplit.h, 1);
			heroSplit.LPZ();
			heroSplit.x 						= heroClassIcon.borderRight + 15;
			heroSplit.ly 						= heroClassIcon.ly;
			
			MGMeshUtil.setMeshColorOnGameObject(heroSplit.gameObject, OTTTDAssets.gcol_btnBlue, false);
			
			MGSpriteString heroClass = _uiScreen.createCustomObject<MGSpriteString>("HeroClass");
			heroClass.transform.parent				= newWeaponCell.transform;
			heroClass.alignment						= MGSpriteString.stringAlignment.center;
			heroClass.setString(inHeroData.heroClass.ToString().ToUpper(), "font_OTTTD_subHeading", OTTTDAssets.gcol_btnBlue, true);
			heroClass.LPZ();
			// The class name, the weapon divider and the description sit at -0.5, -0.25 and 0.375
			// of the banner's w2, all level with the class icon.
			heroClass.lx							= (-newWeaponCell.w2 * 0.5f) + 15;
			heroClass.ly							= heroClassIcon.ly;
			
			MGBaseObject weaponSplit = _uiScreen.createSpriteNamed("gDividerVertThick");
			weaponSplit.transform.parent 			= newWeaponCell.transform;
			weaponSplit.transform.localScale		= new Vector3(1, (heroClassIcon.h + 5) / weaponSplit.h, 1);
			weaponSplit.LPZ();
			weaponSplit.x 							= -newWeaponCell.w2 * 0.25f;
			weaponSplit.ly 							= heroClassIcon.ly;
			
			MGMeshUtil.setMeshColorOnGameObject(weaponSplit.gameObject, OTTTDAssets.gcol_btnBlue, false);
			
			MGSpriteString weaponDescription = _uiScreen.createCustomObject<MGSpriteString>("weaponDescription");
			weaponDescription.transform.parent 		= newWeaponCell.transform;
			weaponDescription.lineWidth 			= newWeaponCell.w2 + 20;
			weaponDescription.alignment 			= MGSpriteString.stringAlignment.center;
			weaponDescription.vertAlignment			= MGSpriteString.stringVerticalAlignment.center;
			weaponDescription.setString(inWeapon.weaponDescription, "font_OTTTD_body", OTTTDAssets.gcol_btnBlue, true);
			weaponDescription.LPZ();
			weaponDescription.lx 					= newWeaponCell.w2 * 0.375f;
			weaponDescription.ly 					= heroClassIcon.ly;
			
			MGSpriteString damageLabel 		= _uiScreen.createCustomObject<MGSpriteString>("weaponDescription");
			damageLabel.transform.parent 	= newWeaponCell.transform;
			damageLabel.setString("DAMAGE:", "font_OTTTD_subHeading", OTTTDAssets.gcol_btnBlue, true);
			damageLabel.LPZ();
			damageLabel.lx 					= heroClassIcon.lBorderLeft + 10;
			// The damage row sits 40 units below the class icon's bottom border.
			damageLabel.ly 					= heroClassIcon.lBorderBottom - 40;
			
			string		damageIconResource 	= string.Empty;
			Color		damageColor 		= Color.white;
			
			// The checks run physical, then energy, then fire, and a later positive type replaces
			// an earlier one, so a weapon with both energy and fire damage shows the fire icon and
			// colour.
			if (inWeapon.physicalDamage > 0)
			{
				damageIconResource 	= "gIconImpact";
				damageColor 		= OTTTDAssets.gcol_dmgImpact;
			}
			if (inWeapon.energyDamage > 0)
			{
				damageIconResource 	= "gIconEnergy";
				damageColor 		= OTTTDAssets.gcol_dmgEnergy;
			}
			if (inWeapon.fireDamage > 0)
			{
				damageIconResource 	= "gIconFire";
				damageColor 		= OTTTDAssets.gcol_dmgFire;
			}
			
			MGBaseObject damageIcon = _uiScreen.createSpriteNamed(damageIconResource);
			damageIcon.transform.parent = newWeaponCell.transform;
			damageIcon.LPZ();
			damageIcon.x 					= (damageLabel.borderRight + damageIcon.w2) + 10;
			damageIcon.ly 					= damageLabel.ly;
			damageIcon.transform.localScale = Vector3.one * 1.33f;
			
			MGSpriteString weaponDamage 	= _uiScreen.createCustomObject<MGSpriteString>("weaponDamage");
			weaponDamage.transform.parent 	= newWeaponCell.transform;
			weaponDamage.LPZ();
			weaponDamage.lx 				= damageIcon.lBorderRight + 5;
			weaponDamage.ly 				= damageLabel.ly;
			// The number shown is the weapon's dps, coloured by the damage type chosen above.
			weaponDamage.setString(inWeapon.dps.ToString(), "font_OTTTD_heading", damageColor, true);
			
			MGBaseObject add_btn = 	_uiScreen.createLabeledRectangularBtn("VIEW", OTTTDAssets.gcol_btnOrange, OTTTDAssets.gcol_btnTextLabelDarkBlue, 
																false, 1, 1, "font_OTTTD_heading");
			add_btn.transform.parent = newWeaponCell.transform;
			add_btn.LPZ();
			// This pins the VIEW button 7.5 units inside the banner's bottom-right corner.
			add_btn.x = newWeaponCell.borderRight - add_btn.w2 - 7.5f;
			add_btn.y = newWeaponCell.borderBottom + add_btn.h2 + 7.5f;
			add_btn.lz = -1.0f;
			// Along with the yes callback, the interaction is given the weapon name and the hero
			// class as an int.
			_uiScreen.setObjectInteraction(add_btn, MGUIInteraction.interactionPhase.all, inCallbackYes, OTTTDAssets.sfx.sfx_uiPositive, 1.5f, inWeapon.weaponName, (int)inHeroData.heroClass);
			
			MGBaseObject add_divider = _uiScreen.createSpriteNamed("gDividerVertThick");
			add_divider.transform.parent = newWeaponCell.transform;
			// The divider is made 13 units taller than the button and placed just left of it.
			add_divider.transform.localScale = new Vector3(1, (add_btn.h + 13) / add_divider.h, 1);
			add_divider.LPZ();
			add_divider.x = add_btn.borderLeft - 7.5f;
			add_divider.ly = add_btn.ly;
			
			MGMeshUtil.setMeshColorOnGameObject(add_divider.gameObject, OTTTDAssets.gcol_btnBlue, false);
			
			MGBaseObject btn_close 	= _uiScreen.createSpriteNamed("gBtnClose");
			btn_close.transform.parent = newWeaponCell.transform;
			btn_close.lx = newWeaponCell.w2 - btn_close.w2;
			btn_close.ly = newWeaponCell.h2 - btn_close.h2;
			btn_close.lz = add_btn.lz;
			// inCallbackNo defaults to null and is passed through unchanged.
			_uiScreen.setObjectInteraction(btn_close, MGUIInteraction.interactionPhase.all, inCallbackNo, OTTTDAssets.sfx.sfx_uiNegative);
			
			UI_Transition_Item.TemplateButton(add_btn.gameObject, true, 0.3f);
			UI_Transition_Item.TemplateButton(btn_close.gameObject, true, 0.4f);
			UI_Transition_Item.TemplateTextSlide(newWeaponCell.objTitle.transform);
		}
	}
	
	
	public override void Update()
	{
		base.Update();
	}
}
