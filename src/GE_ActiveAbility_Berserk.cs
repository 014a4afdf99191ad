using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Untargeted self buff: the hero's weapon deals more damage for a while.
/// </summary>
public class GE_ActiveAbility_Berserk : GE_BaseActiveAbility
{
	// Damage boost as a fraction: base plus increment per rank.
	private const float _boost = 0.5f;
	private const float _boostInc = 0.05f;
	// Boost duration in seconds: base plus increment per rank.
	private const float _duration = 8f;
	private const float _durationInc = 1f;

	public override string getSkillDescription()
	{
		return "Rage takes over and the soldier's attacks deal far more damage for a short time.";
	}

	public override int getMaxRank()
	{
		return 10;
	}

	public override int getSkillCost(GE_HeroDataFile.ENUM_HeroClass heroClass)
	{
		return 2;
	}

	protected override List<string> getStatsList(int inRank)
	{
		List<string> list = new List<string>();
		list.Add("damage +" + Mathf.Round((_boost + _boostInc * inRank) * 100) + "%");
		list.Add("duration: " + (_duration + _durationInc * inRank) + " sec");
		return list;
	}

	public override void init()
	{
		base.init();
		cooloffDuration = 60f;
	}

	public override void executeActiveEffect(Vector3 inLocation, Vector3 screenPosition)
	{
		base.executeActiveEffect(inLocation, screenPosition);

		GE_UnitAffector_DMGBoost affector = new GE_UnitAffector_DMGBoost();
		affector.boostAmount = _boost + _boostInc * skillRank;
		affector.effectLifespan = _duration + _durationInc * skillRank;
		heroUnit.addAffector(affector);
	}
}
