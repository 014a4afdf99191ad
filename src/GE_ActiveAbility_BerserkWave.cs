using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Untargeted wave from the hero: every hero and tower it reaches deals half again as much damage
/// for a while. Rank lengthens the rage.
/// </summary>
public class GE_ActiveAbility_BerserkWave : GE_BaseActiveAbility
{
	// Rage duration in seconds: base plus increment per rank.
	private const float _duration = 8f;
	private const float _durationInc = 1f;
	// Displayed radius; the wave's maximum is twice this value.
	private const float _radius = 150f;

	public override string getSkillDescription()
	{
		return "A battle cry sends every nearby soldier and tower into a berserk rage.";
	}

	public override int getMaxRank()
	{
		return 5;
	}

	public override int getSkillCost(GE_HeroDataFile.ENUM_HeroClass heroClass)
	{
		return 5;
	}

	protected override List<string> getStatsList(int inRank)
	{
		// The wave gives every unit it reaches a fixed +50% damage boost.
		List<string> list = new List<string>();
		list.Add("damage +50%");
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

		GE_DynamicForce_BlastWave blastWave = GE_GameMap.instance.spawnBlastWave(heroUnit.transform.position, GE_DynamicForce_BlastWave.ENUM_WaveType.heroBerserk);
		blastWave.blastRadiusMax = _radius * 2f;
		blastWave.effectDuration = _duration + _durationInc * skillRank;
		blastWave.sourceUnit = heroUnit;
	}
}
