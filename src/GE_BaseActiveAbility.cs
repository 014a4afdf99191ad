using UnityEngine;

/// <summary>
/// Base of the heroes' active abilities. An ability is ready when timerP is exactly 1. Instant ones
/// execute on the card tap; targeted ones are prepped and execute on the next map tap. Executing
/// (base.executeActiveEffect) commits: it clears the prep and starts the cooldown.
/// </summary>
public class GE_BaseActiveAbility : GE_HeroSkill
{
	#region fields
	/// <summary>
	/// The hero that uses the ability; set with skillRank before init.
	/// </summary>
	public GE_BaseHero heroUnit;
	/// <summary>
	/// Seconds from use until the ability is ready again.
	/// </summary>
	public float cooloffDuration;
	/// <summary>
	/// True if the card preps the ability and a map tap executes it.
	/// </summary>
	public bool requiresTarget;
	/// <summary>
	/// HUD text while the ability waits for its target.
	/// </summary>
	public string preppedDescription;
	/// <summary>
	/// True while the ability waits for its target.
	/// </summary>
	public bool activeEffectIsPrepped;
	/// <summary>
	/// Cooldown seconds run per game second; passive skills raise it.
	/// </summary>
	public float cooloffSpeed = 1f;
	private float _cooloffRemaining;
	#endregion

	#region interface
	/// <summary>
	/// Cooldown fraction: 0 just used, exactly 1 when ready.
	/// </summary>
	public float timerP
	{
		get { return _cooloffRemaining <= 0f ? 1f : Mathf.Clamp01(1f - _cooloffRemaining / cooloffDuration); }
	}

	/// <summary>
	/// Sets the defaults; subclasses call it first and then set their own values.
	/// </summary>
	public virtual void init()
	{
		requiresTarget = false;
		cooloffDuration = 30f;
		preppedDescription = string.Empty;
		activeEffectIsPrepped = false;
		_cooloffRemaining = 0f;
	}

	/// <summary>
	/// Advances the cooldown by this frame's game time; the owning hero calls it every frame.
	/// </summary>
	public void Update()
	{
		_cooloffRemaining -= MGTime.deltaTime * cooloffSpeed;
	}

	/// <summary>
	/// Enters the prepped state, waiting for a target.
	/// </summary>
	public void prepActiveEffect()
	{
		activeEffectIsPrepped = true;
	}

	/// <summary>
	/// Leaves the prepped state without spending the ability.
	/// </summary>
	public void cancelPrep()
	{
		activeEffectIsPrepped = false;
	}

	/// <summary>
	/// Commits the ability: subclasses call it only when their effect succeeds.
	/// </summary>
	public virtual void executeActiveEffect(Vector3 inLocation, Vector3 screenPosition)
	{
		activeEffectIsPrepped = false;
		_cooloffRemaining = cooloffDuration;
	}
	#endregion
}
