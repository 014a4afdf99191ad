using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Untargeted wave from the hero: every living hero in the radius, the hero included, is healed by
/// a fraction of its maximum health.
/// </summary>
public class GE_ActiveAbility_HealWave : GE_BaseActiveAbility
{
	// Heal as a fraction of maximum health: base plus increment per rank.
	private const float _heal = 0.2f;
	private const float _healInc = 0.04f;
	// Reach of the wave; it does not grow with rank.
	private const float _radius = 300f;

	public override string getSkillDescription()
	{
		return "A wave of nano-medicine heals the soldier and every squadmate nearby.";
	}

	public override int getMaxRank()
	{
		return 10;
	}

	public override int getSkillCost(GE_HeroDataFile.ENUM_HeroClass heroClass)
	{
		return 3;
	}

	public override List<string> getStatsListCurrent()
	{
		return getStatsList(skillRank);
	}
	public override List<string> getStatsListNext()
	{
		return getStatsList(skillRank + 1);
	}
	private List<string> getStatsList(int inRank)
	{
		List<string> list = new List<string>();
		list.Add("heal " + Mathf.Round((_heal + _healInc * inRank) * 100) + "%");
		list.Add("radius: " + _radius);
		return list;
	}

	public override void init()
	{
		base.init();
		cooloffDuration = 90f;
	}

	public override void executeActiveEffect(Vector3 inLocation, Vector3 screenPosition)
	{
		base.executeActiveEffect(inLocation, screenPosition);

		foreach(GE_BaseUnit unit in GE_SubSys_UnitManager.instance.getHeroes())
		{
			if(!unit.isDead && Vector3.Distance(unit.transform.position, heroUnit.transform.position) <= _radius)
			{
				unit.heal(_heal + _healInc * skillRank);
			}
		}
		// The wave is the look only; the heals above are the effect.
		GE_DynamicForce_BlastWave blastWave = GE_GameMap.instance.spawnBlastWave(heroUnit.transform.position, GE_DynamicForce_BlastWave.ENUM_WaveType.healHeroes);
		blastWave.blastRadiusMax = _radius * 2f;
		blastWave.sourceUnit = heroUnit;
	}
}
