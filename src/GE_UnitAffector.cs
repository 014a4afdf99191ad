using UnityEngine;

/// <summary>
/// Timed effect attached to a unit. The unit ticks it every frame and asks it about each hit it
/// takes; one affector per name is kept, a new one replaces the old.
/// </summary>
public class GE_UnitAffector
{
	public string affectorName = string.Empty;
	public float effectLifespan;
	public int effectRank;
	public bool autoExpire = true;
	protected GE_BaseUnit _unit;

	public virtual void apply(GE_BaseUnit inUnit)
	{
		_unit = inUnit;
	}

	/// <summary>
	/// Counts the lifespan down; returns false once the affector has expired.
	/// </summary>
	public virtual bool update()
	{
		if(!autoExpire)
			return true;
		effectLifespan -= MGTime.deltaTime;
		return effectLifespan > 0f;
	}

	public virtual void remove()
	{
	}

	/// <summary>
	/// Returns the damage left after this affector has acted on a hit.
	/// </summary>
	public virtual float modifyIncomingDamage(float inDMG, GE_GameConst.dmgType inType, GE_BaseUnit inSource)
	{
		return inDMG;
	}

	/// <summary>
	/// Called when the unit carrying this affector fires at a target.
	/// </summary>
	public virtual void onAttack(GE_BaseUnit inTarget)
	{
	}
}
