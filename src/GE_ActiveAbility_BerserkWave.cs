using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Untargeted wave from the hero: every living hero in the radius, the hero included, deals more
/// damage for a while.
/// </summary>
public class GE_ActiveAbility_BerserkWave : GE_BaseActiveAbility
{
	// Damage boost as a fraction: base plus increment per rank.
	private const float _boost = 0.3f;
	private const float _boostInc = 0.05f;
	// Boost duration in seconds: base plus increment per rank.
	private const float _duration = 10f;
	private const float _durationInc = 1f;
	// Reach of the wave; it does not grow with rank.
	private const float _radius = 300f;

	public override string getSkillDescription()
	{
		return "A battle cry sends every nearby soldier into a berserk rage.";
	}

	public override int getMaxRank()
	{
		return 5;
	}

	public override int getSkillCost(GE_HeroDataFile.ENUM_HeroClass heroClass)
	{
		return 5;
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
		list.Add("damage +" + Mathf.Round((_boost + _boostInc * inRank) * 100) + "%");
		list.Add("duration: " + (_duration + _durationInc * inRank) + " sec");
		list.Add("radius: " + _radius);
		return list;
	}

	public override void init()
	{
		base.init();
		cooloffDuration = 120f;
	}

	public override void executeActiveEffect(Vector3 inLocation, Vector3 screenPosition)
	{
		base.executeActiveEffect(inLocation, screenPosition);

		foreach(GE_BaseUnit unit in GE_SubSys_UnitManager.instance.getHeroes())
		{
			if(!unit.isDead && Vector3.Distance(unit.transform.position, heroUnit.transform.position) <= _radius)
			{
				GE_UnitAffector_DMGBoost affector = new GE_UnitAffector_DMGBoost();
				affector.boostAmount = _boost + _boostInc * skillRank;
				affector.effectLifespan = _duration + _durationInc * skillRank;
				unit.addAffector(affector);
			}
		}
		// The wave is the look only; the boosts above are the effect. Its maximum radius is twice
		// the reach, as for the other waves.
		GE_DynamicForce_BlastWave blastWave = GE_GameMap.instance.spawnBlastWave(heroUnit.transform.position, GE_DynamicForce_BlastWave.ENUM_WaveType.heroBerserk);
		blastWave.blastRadiusMax = _radius * 2f;
		blastWave.sourceUnit = heroUnit;
	}
}
