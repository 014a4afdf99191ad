using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Untargeted wave from the hero: it fully heals every hero it reaches, the hero included. Rank
/// widens the wave.
/// </summary>
public class GE_ActiveAbility_HealWave : GE_BaseActiveAbility
{
	// Displayed radius: base plus increment per rank. The wave's maximum is twice this value.
	private const float _radius = 100f;
	private const float _radiusInc = 15f;

	public override string getSkillDescription()
	{
		return "A wave of nano-medicine fully heals the soldier and every squadmate it reaches.";
	}

	public override int getMaxRank()
	{
		return 10;
	}

	public override int getSkillCost(GE_HeroDataFile.ENUM_HeroClass heroClass)
	{
		return 3;
	}

	protected override List<string> getStatsList(int inRank)
	{
		List<string> list = new List<string>();
		list.Add("radius: " + (_radius + _radiusInc * inRank));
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

		GE_DynamicForce_BlastWave blastWave = GE_GameMap.instance.spawnBlastWave(heroUnit.transform.position, GE_DynamicForce_BlastWave.ENUM_WaveType.healHeroes);
		blastWave.blastRadiusMax = (_radius + _radiusInc * skillRank) * 2f;
		blastWave.sourceUnit = heroUnit;
	}
}
