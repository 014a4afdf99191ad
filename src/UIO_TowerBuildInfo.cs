using UnityEngine;

/// <summary>
/// Fills in the name, description and damage pie for one tower. Each call to setTowerInfo creates
/// new child objects and does not remove earlier ones.
/// </summary>
public class UIO_TowerBuildInfo : MGBaseObject 
{
	public GameObject nameParent;
	public GameObject descriptionParent;
	public GameObject dmgPieParent;

	MGSpriteString _towerName;
	MGSpriteString _towerDescription;
	UIO_WPNDMGPie _dmgPie;

	public void setTowerInfo(GE_BaseTower inTower)
	{
		_towerName = _parentSystem.createCustomObject<MGSpriteString>("tower name");
		_towerName.transform.parent = nameParent.transform;
		_towerName.transform.localPosition = Vector3.zero;
		_towerName.setString(inTower.buildName,"font_OTTTD_heading", Color.white,true);
		
		_towerDescription = _parentSystem.createCustomObject<MGSpriteString>("tower desc.");
		_towerDescription.lineWidth = 200f;
		_towerDescription.transform.parent = descriptionParent.transform;
		_towerDescription.transform.localPosition = Vector3.zero;
		_towerDescription.setString(inTower.buildDescription,"font_OTTTD_heading", Color.white,true);
		
		_dmgPie = _parentSystem.createObjectFromPrefab(OTTTDAssets.instance.ui_wpndmgPie) as UIO_WPNDMGPie;
		_dmgPie.transform.parent = dmgPieParent.transform;
		_dmgPie.transform.localPosition = Vector3.zero;
		// A null weapon leaves the pie unchanged, because setDMGDisplayFromWeapon returns early.
		_dmgPie.setDMGDisplayFromWeapon(inTower.getWPN());
	}
}
