using UnityEngine;

/// <summary>
/// Shield that absorbs hits until its strength (200 per rank, plus 200) is spent or it expires.
/// </summary>
public class GE_UnitAffector_HCIBasicShield : GE_UnitAffector
{
	private float _strength;

	public GE_UnitAffector_HCIBasicShield()
	{
		affectorName = "basicShield";
	}

	public override void apply(GE_BaseUnit inUnit)
	{
		base.apply(inUnit);
		_strength = 200f * (1 + effectRank);
	}

	public override bool update()
	{
		return base.update() && _strength > 0f;
	}

	public override float modifyIncomingDamage(float inDMG, GE_GameConst.dmgType inType, GE_BaseUnit inSource)
	{
		float absorbed = Mathf.Min(inDMG, _strength);
		_strength -= absorbed;
		GE_BaseHero hero = _unit as GE_BaseHero;
		if(hero != null && hero.heroCard != null)
			hero.heroCard.shieldFlash();
		return inDMG - absorbed;
	}
}
