/*
 * Puts a basic shield affector on the hero whenever it is below full health and the cooldown has
 * run out. The cooldown shortens with rank, and each shield lasts a fixed 5 seconds.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Passive shield that the hero raises on itself when hurt, once per interval.
/// </summary>
public class GE_PassiveSkill_Autoshield : GE_BasePassiveSkill
{
    // Seconds between shields: base minus decrement per rank.
    private const float _interval = 30f;
    private const float _intervalDec = 2f;
    // Seconds each shield lasts.
    private const float _shieldDuration = 5f;
    /// <summary>
    /// Seconds until the next shield may be raised; it can go below zero while the hero stays at
    /// full health.
    /// </summary>
    private float _timer;

    public GE_PassiveSkill_Autoshield()
    {
        hasOnGoingEffect = true;
    }
    public override string getSkillDescription()
    {
        return "An automatic shield kicks in when the soldier is hurt.";
    }
    public override int getMaxRank()
    {
        return 5;
    }
    public override int getSkillCost(GE_HeroDataFile.ENUM_HeroClass heroClass)
    {
        return 3;
    }
    /// <summary>
    /// Shows the same interval the ongoing effect uses: rank 5 gives 30 - 2 × 5 = 20 seconds.
    /// </summary>
    protected override List<string> getStatsList(int inRank)
    {
        List<string> sList = new List<string>();
        sList.Add("shield every " + (_interval - _intervalDec * inRank) + " sec");
        sList.Add("shield: " + _shieldDuration + " sec");
        return sList;
    }
    public override void applyInitialEffect(GE_BaseHero inHero)
    {
        // Zero lets the first shield come as soon as the hero is hurt.
        _timer = 0f;
    }
    public override void applyOngoingEffect(GE_BaseHero inHero)
    {
        _timer -= MGTime.deltaTime;
        // Health below 1 means any damage at all, however small, is enough once the timer is out.
        if(_timer <= 0f && inHero.getHealthP() < 1f)
        {
            _timer = _interval - _intervalDec * skillRank;
            // A new affector is made for each shield, with lifespan 5 and the skill's rank.
            GE_UnitAffector_HCIBasicShield shield = new GE_UnitAffector_HCIBasicShield();
            shield.effectLifespan = _shieldDuration;
            shield.effectRank = skillRank;
            inHero.addAffector(shield);
        }
    }
}
