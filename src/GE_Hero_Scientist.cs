using UnityEngine;

/// <summary>
/// Scientist hero: the bad potion turns it, for a while, into a bigger brute that takes
/// 1 / (1 + 0.25 × rank) of the damage.
/// </summary>
public class GE_Hero_Scientist : GE_BaseHero
{
	private float _potionTimer;
	private float _potionResist = 1f;

	public void badPotionTransform(int inRank, float inLifespan)
	{
		_potionTimer = inLifespan;
		_potionResist = 1f / (1f + 0.25f * inRank);
		transform.localScale = Vector3.one * 2.5f;
	}

	public override void dealDamage(float dmg, GE_GameConst.dmgType dType, GE_BaseUnit inSourceUnit = null)
	{
		base.dealDamage(_potionTimer > 0f ? dmg * _potionResist : dmg, dType, inSourceUnit);
	}

	public override void Update()
	{
		base.Update();
		if(_potionTimer > 0f)
		{
			_potionTimer -= MGTime.deltaTime;
			if(_potionTimer <= 0f)
				transform.localScale = Vector3.one * 1.85f;
		}
	}
}
