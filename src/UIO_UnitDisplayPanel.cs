/*
 * Builds and fills a panel describing one unit: its name, health, three resistance values, a
 * damage-type icon and a DPS figure. createSubObjects must run before setUnit, because setUnit
 * writes into the children it creates. The resistance row is laid out once, right to left from the
 * background's right border, with each element placed from the previous one's left border. Each
 * setUnit call then repositions the health items from the name, and the weapon icon and DPS text
 * from the impact icon.
 */
using UnityEngine;

public class UIO_UnitDisplayPanel : MGBaseObject 
{
	MGSpriteString _unitName;
	MGBaseObject _healthIcon;
	MGSpriteString _unitHealth;
	MGBaseObject _resImpactIcon;
	MGBaseObject _resFireIcon;
	MGBaseObject _resEnergyIcon;
	MGSpriteString _resImpactAmount;
	MGSpriteString _resEnergyAmount;
	MGSpriteString _resFireAmount;
	MGSpriteString _DMG;
	MGSpriteString _DPS;
	MGBaseObject _wpnIcon;
	/// <summary>
	/// Checked and set at the start of createSubObjects, so a second call returns at once and the
	/// children are built only once per panel.
	/// </summary>
	bool _hasSubObjects;
	public MGBaseObject panelBG;

	public override void init ()
	{
		base.init ();
	}
	
	public void createSubObjects()
	{
		if(_hasSubObjects)return;
		_hasSubObjects = true;
		
		panelBG = _uiScreen.createSpriteNamed("gUnitDisplayBG");
		panelBG.transform.parent = transform;
		panelBG.LPZ();
		panelBG.lz = 1;
		
		_unitName = _parentSystem.createCustomObject<MGSpriteString>("unit name");
		_unitName.transform.parent = transform;
		_unitName.LPZ();
		_unitName.lx = -panelBG.w2 + 10;
		
		_healthIcon = _uiScreen.createSpriteNamed("gHealthIcon");
		_healthIcon.transform.parent = transform;
		_healthIcon.LPZ();
		
		_unitHealth = _uiScreen.createCustomObject<MGSpriteString>("healthBase");
		_unitHealth.transform.parent = transform;
		_unitHealth.LPZ();
		
		//Res Fire
		_resFireAmount = _uiScreen.createCustomObject<MGSpriteString>("resFireAmount");
		// Each amount first gets the text "99" so the icon beside it can be placed against that
		// width; setUnit changes the text later but never these x positions.
		_resFireAmount.transform.parent = transform;
		_resFireAmount.alignment = MGSpriteString.stringAlignment.right;
		_resFireAmount.setString("99","font_OTTTD_subHeading",Color.white,true);
		_resFireAmount.LPZ();
		_resFireAmount.x = panelBG.borderRight - 10;
		
		_resFireIcon = _uiScreen.createSpriteNamed("gIconFireResist");
		_resFireIcon.transform.parent = transform;
		_resFireIcon.LPZ();
		_resFireIcon.x = _resFireAmount.borderLeft - _resFireIcon.w2 - 3;
		_resFireIcon.ly = 2;
		
		//res energy
		_resEnergyAmount = _uiScreen.createCustomObject<MGSpriteString>("resEnergyAmount");
		// Placed 13 left of the fire icon's left border, continuing the chain leftward; the impact
		// block repeats the same steps.
		_resEnergyAmount.transform.parent = transform;
		_resEnergyAmount.alignment = MGSpriteString.stringAlignment.right;
		_resEnergyAmount.setString("99","font_OTTTD_subHeading",Color.white,true);
		_resEnergyAmount.LPZ();
		_resEnergyAmount.x = _resFireIcon.borderLeft - 13;
		
		
		_resEnergyIcon = _uiScreen.createSpriteNamed("gIconEnergyResist");
		_resEnergyIcon.transform.parent = transform;
		_resEnergyIcon.LPZ();
		_resEnergyIcon.x = _resEnergyAmount.borderLeft - _resEnergyIcon.w2 - 3;
		_resEnergyIcon.ly = 2;
		
		//res Impact
		_resImpactAmount = _uiScreen.createCustomObject<MGSpriteString>("resImpactAmount");
		_resImpactAmount.transform.parent = transform;
		_resImpactAmount.alignment = MGSpriteString.stringAlignment.right;
		_resImpactAmount.setString("99","font_OTTTD_subHeading",Color.white,true);
		_resImpactAmount.LPZ();
		_resImpactAmount.x = _resEnergyIcon.borderLeft - 13;
		
		_resImpactIcon = _uiScreen.createSpriteNamed("gIconImpactResist");
		_resImpactIcon.transform.parent = transform;
		_resImpactIcon.LPZ();
		_resImpactIcon.x = _resImpactAmount.borderLeft - _resImpactIcon.w2 - 3;
		_resImpactIcon.ly = 2;
		
		// The "9999" text sets the width used to put the DPS 18 left of the impact icon; setUnit
		// moves it again when the unit has a weapon.
		_DPS = _parentSystem.createCustomObject<MGSpriteString>("DPS display");
		_DPS.transform.parent = transform;
		_DPS.alignment = MGSpriteString.stringAlignment.left;
		_DPS.setString("9999","font_OTTTD_heading",Color.white,true);
		_DPS.LPZ();
		_DPS.x = _resImpactIcon.borderLeft - _DPS.stringWidth - 18;
		
		_wpnIcon = _parentSystem.createSpriteNamed("gIconImpact");
		_wpnIcon.transform.parent = transform;
		_wpnIcon.LPZ();
		_wpnIcon.x = _DPS.borderLeft - 20f;
		_wpnIcon.lz -=1;
		
		_hasSubObjects = true;
	}
	
	public void setUnit(GE_BaseUnit unit)
	{
		//Set name
		_unitName.transform.localScale = Vector3.one;
		// The name is written at scale one and then shrunk to 0.65. The health icon is placed from
		// the name's right border, so a longer name pushes the health display further right.
		_unitName.setString(unit.UnitName.ToUpper(),"font_OTTTD_heading", Color.white,true);
		_unitName.transform.localScale = Vector3.one * 0.65f;
		
		//set health
		_healthIcon.x = _unitName.borderRight + _healthIcon.w2 + 10f;
		
		_unitHealth.lx = _healthIcon.lBorderRight + 8f;
		// Current and base health are cast to int and clamped to 0..999999, e.g. health 12.7 of 40
		// reads "12/40".
		_unitHealth.setString(Mathf.Clamp((int)unit.getHealth(), 0, 999999) + "/" + Mathf.Clamp((int)unit.healthBase, 0, 999999),"font_OTTTD_subHeading", Color.white,true);
		
		//set resist phys
		float resPhys = Mathf.Floor((1f - unit.phys_dmg_multiplyer) * 100f);
		// Resistance is (1 - multiplier) × 100, floored and capped at 99: a multiplier of 0.25
		// shows 75, and 0 gives 100, shown as 99. There is no lower bound, so 1.5 shows -50.
		if(resPhys > 99) resPhys = 99;
		_resImpactAmount.setString(resPhys.ToString(),"font_OTTTD_subHeading", Color.white,true);
		
		//set resist energy
		float resEn = Mathf.Floor((1f - unit.energy_dmg_multiplyer) * 100f);
		if(resEn > 99) resEn = 99;
		_resEnergyAmount.setString(resEn.ToString(),"font_OTTTD_subHeading", Color.white,true);
		
		//set resist fire
		float resFire = Mathf.Floor((1f - unit.fire_dmg_multiplyer) * 100f);
		if(resFire > 99) resFire = 99;
		_resFireAmount.setString(resFire.ToString(),"font_OTTTD_subHeading", Color.white,true);
		
		//set weapon icon
		GE_BaseWeapon wpn = unit.getWPN();
		// With no weapon, the DPS text and the weapon icon keep their previous contents and
		// positions.
		if(wpn != null)
		{
			float total = wpn.physicalDamage + wpn.energyDamage + wpn.fireDamage;
			total += unit.additionalDamage;
			total *= wpn.getCurrentDMGBonusMultiplier();
			
			// Each check overwrites the sprite, so with mixed damage fire wins over energy and
			// energy over physical; with no positive damage the icon keeps its old sprite.
			if(wpn.physicalDamage > 0) 	_wpnIcon.swapSpriteDataByName("gIconImpact");
			if(wpn.energyDamage > 0) 	_wpnIcon.swapSpriteDataByName("gIconEnergy");
			if(wpn.fireDamage > 0) 		_wpnIcon.swapSpriteDataByName("gIconFire");
			
			_DPS.transform.localScale = Vector3.one;
			_DPS.setString(unit.unitDPS.ToString(), "font_OTTTD_heading", Color.white,true);
			wpn.resetLastBoostedTimePForDPSCalc();
			
			// The icon sits a fixed 110 left of the impact icon, and the DPS text 5 right of the
			// icon's right border.
			_wpnIcon.lx = _resImpactIcon.lx - 110f;
			
			_DPS.lx = _wpnIcon.lBorderRight + 5f;
		}
	}
	
	public override void Update ()
	{
		base.Update ();
	}
}
