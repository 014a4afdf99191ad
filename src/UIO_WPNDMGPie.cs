/*
 * Shows a weapon's split of physical, energy and fire damage as a ring of slice objects. init fans
 * the slices out, setDMGDisplayFromWeapon shows and colours them, and hide switches their
 * renderers off.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIO_WPNDMGPie : MGBaseObject 
{
	public List<GameObject> dmgPieSlices;

	public override void init ()
	{
		base.init ();
		int inc = 0;
		foreach(GameObject obj in dmgPieSlices)
		{
			// Slice n is rotated n × 18 degrees about z, so twenty slices make a full 360.
			obj.transform.rotation = Quaternion.Euler(new Vector3(0,0,(18*inc)));
			inc++;
		}
	}

	public void setDMGDisplayFromWeapon(GE_BaseWeapon wpn)
	{
		// With no weapon the slices keep their current colours and visibility.
		if(wpn == null)
		{
			return;
		}
		
		float total = wpn.physicalDamage + wpn.energyDamage + wpn.fireDamage;
		float physDec, energyDec, fireDec;
		// Each share is divided only when that damage is positive, so all-zero damage leaves every
		// slice's colour unchanged.
		if(wpn.physicalDamage > 0)
		{
			physDec = wpn.physicalDamage/total;
		}
		else
		{
			physDec = 0;
		}
		
		if(wpn.energyDamage > 0)
		{
			energyDec = wpn.energyDamage/total;
		}
		else
		{
			energyDec = 0;
		}
		
		if(wpn.fireDamage > 0)
		{
			fireDec = wpn.fireDamage/total;
		}
		else
		{
			fireDec = 0;
		}
		
		int inc = 0;
		foreach(GameObject obj in dmgPieSlices)
		{
			obj.renderer.enabled = true;
			MeshFilter filter = obj.GetComponent<MeshFilter>();
			if(filter)
			{
				bool isSet = false;
				// Each share is turned into a slice count out of 20. For example, 0.5 physical and
				// 0.5 fire gives physAngle = 10 and fireAngle = 20. Slices below each cumulative
				// count take that type's colour, and the first match wins: slices 0 to 9 physical,
				// 10 to 19 fire.
				float physAngle = Mathf.Round(physDec * 20);
				
				if(physAngle > inc && physAngle > 0)
				{
					MGMeshUtil.setMeshColor(filter, OTTTDAssets.instance.color_phys);
					isSet = true;
				}
				
				float energyAngle = physAngle + Mathf.Round(energyDec * 20);
				
				if(energyAngle > inc && isSet == false)
				{
					MGMeshUtil.setMeshColor(filter, OTTTDAssets.instance.color_en);
					isSet = true;
				}
				
				// Shares are rounded separately. Thirds give counts of 7, 14 and 21, which colour
				// slices 0–6, 7–13 and 14–19. A total that ends at 19 leaves slice 19 with its old
				// colour.
				float fireAngle = energyAngle + Mathf.Round(fireDec * 20);
				
				if(fireAngle > inc && isSet == false)
				{
					MGMeshUtil.setMeshColor(filter, OTTTDAssets.instance.color_fire);
					isSet = true;
				}
			}
			
			inc++;
		}
	}
	
	public void hide()
	{
		foreach(GameObject obj in dmgPieSlices)
		{
			obj.renderer.enabled = false;
		}
	}
}
