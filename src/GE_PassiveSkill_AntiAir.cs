/*
 * Adds a weapon damage bonus only while the hero's aggression target is a flying skull, helicrab
 * or puffalin. Each ongoing check compares this against the remembered state and calls
 * addSkillBonus only when it switches.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Passive damage bonus while the hero's target is a flying enemy.
/// </summary>
public class GE_PassiveSkill_AntiAir : GE_BasePassiveSkill
{
    // Damage bonus per rank against air units, as a fraction.
    private const float _perRank = 0.1f;
    /// <summary>
    /// True while the bonus is applied, so the bonus is added and removed once per switch rather
    /// than every frame.
    /// </summary>
    private bool _isActive;

    public GE_PassiveSkill_AntiAir()
    {
        hasOnGoingEffect = true;
    }
    public override string getSkillDescription()
    {
        return "Flak training. Extra damage against flying enemies.";
    }
    public override int getMaxRank()
    {
        return 5;
    }
    public override int getSkillCost(GE_HeroDataFile.ENUM_HeroClass heroClass)
    {
        return 2;
    }
    protected override List<string> getStatsList(int inRank)
    {
        List<string> sList = new List<string>();
        sList.Add("air damage +" + Mathf.Round(_perRank * inRank * 100) + "%");
        return sList;
    }
    public override void applyInitialEffect(GE_BaseHero inHero)
    {
        // Starts inactive, so the first flying target adds the bonus.
        _isActive = false;
    }
    public override void applyOngoingEffect(GE_BaseHero inHero)
    {
        GE_BaseUnit target = inHero.aggressionTarget;
        bool active = target is GE_FlyingSkull || target is GE_Helicrab || target is GE_EnemySC_Puffalin;
        if(active != _isActive)
        {
            _isActive = active;
            // Passes the same amount with opposite signs: at rank 3 it passes +0.3 when a flyer
            // becomes the target and -0.3 when the target changes to something else or to null.
            inHero.getWPN().addSkillBonus("dmg", (active ? 1 : -1) * _perRank * skillRank);
        }
    }
}
