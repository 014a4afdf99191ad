using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A pooled field of radius round its position for lifeSpan seconds, acting each frame on the
/// units inside. cloak: enemies cannot fire at heroes or towers inside. enemyCloak: heroes and
/// towers cannot fire at enemies inside. disruption: enemies inside are slowed and cannot
/// fire. quantum: enemies inside take energy damage every frame step. At the end it goes back
/// to its pool.
/// </summary>
public class GE_DynamicForce_ConstantField : MGBaseObject
{
	public enum ENUM_FieldType { cloak, disruption, enemyCloak, quantum }

	[HideInInspector]
	public ENUM_FieldType fieldType;
	[HideInInspector]
	public int fieldRank;
	public float lifeSpan = 10f;
	public float radius = 200f;
	/// <summary>
	/// Move speed multiplier of enemies in a disruption field.
	/// </summary>
	public float disruptionSlow = 0.3f;

	private List<GE_BaseUnit> _inside = new List<GE_BaseUnit>();
	private List<GE_BaseUnit> _slowed = new List<GE_BaseUnit>();

	/// <summary>
	/// Recomputes which units are inside: heroes and towers for cloak, enemies otherwise.
	/// </summary>
	public void updateNearbyUnits()
	{
		_inside.Clear();
		List<GE_BaseUnit> candidates = new List<GE_BaseUnit>();
		if(fieldType == ENUM_FieldType.cloak)
		{
			candidates.AddRange(GE_SubSys_UnitManager.instance.getHeroes());
			candidates.AddRange(GE_SubSys_UnitManager.instance.getTowers());
		}
		else
		{
			candidates.AddRange(GE_SubSys_UnitManager.instance.getEnemies());
		}
		Vector3 centre = new Vector3(transform.position.x, 0f, transform.position.z);
		for(int i = 0; i < candidates.Count; i++)
		{
			if(!candidates[i].isDead && (candidates[i].groundPosition - centre).sqrMagnitude < radius * radius)
			{
				_inside.Add(candidates[i]);
			}
		}
	}

	public override void Update()
	{
		base.Update();
		updateNearbyUnits();
		restoreSlowed();
		switch(fieldType)
		{
			case ENUM_FieldType.cloak:
				jamAttackersOfInside(GE_SubSys_UnitManager.instance.getEnemies());
				break;
			case ENUM_FieldType.enemyCloak:
				jamAttackersOfInside(GE_SubSys_UnitManager.instance.getHeroes());
				jamAttackersOfInside(GE_SubSys_UnitManager.instance.getTowers());
				break;
			case ENUM_FieldType.disruption:
				for(int i = 0; i < _inside.Count; i++)
				{
					if(_inside[i].hasWeapon())
					{
						_inside[i].getWPN().jam(0.1f);
					}
					_inside[i].moveSpeedMultiplyer = disruptionSlow;
					_slowed.Add(_inside[i]);
				}
				break;
			case ENUM_FieldType.quantum:
				float dmg = (GE_GameConst.getSkillVal_quantumFieldDMG() + GE_GameConst.getSkillVal_quantumFieldDMGInc() * fieldRank) * MGTime.deltaP;
				for(int i = 0; i < _inside.Count; i++)
				{
					_inside[i].dealDamage(dmg, GE_GameConst.dmgType.energy);
				}
				break;
		}
		lifeSpan -= MGTime.deltaTime;
		if(lifeSpan <= 0f)
		{
			restoreSlowed();
			destruct();
		}
	}

	private void restoreSlowed()
	{
		for(int i = 0; i < _slowed.Count; i++)
		{
			_slowed[i].moveSpeedMultiplyer = 1f;
		}
		_slowed.Clear();
	}

	private void jamAttackersOfInside(List<GE_BaseUnit> inAttackers)
	{
		for(int i = 0; i < inAttackers.Count; i++)
		{
			if(inAttackers[i].hasWeapon() && _inside.Contains(inAttackers[i].aggressionTarget))
			{
				inAttackers[i].getWPN().jam(0.1f);
			}
		}
	}
}
