/*
 * Each call of applyOngoingEffect compares the hero's health fraction with 0.1 + 0.05 × skillRank,
 * and the first time it is below, asks the unit manager for a clone of the hero. _hasCloned keeps
 * this to one clone until applyInitialEffect clears the flag again.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Passive clone: once badly hurt, the scientist is cloned once per deployment.
/// </summary>
public class GE_PassiveSkill_AutoClone : GE_BasePassiveSkill
{
    // Health fraction below which the clone appears: base plus increment per rank.
    private const float _health = 0.1f;
    private const float _healthInc = 0.05f;
    private bool _hasCloned;

    public GE_PassiveSkill_AutoClone()
    {
        hasOnGoingEffect = true;
    }
    public override string getSkillDescription()
    {
        return "When badly hurt, a clone of the scientist joins the fight.";
    }
    public override int getMaxRank()
    {
        return 3;
    }
    public override int getSkillCost(GE_HeroDataFile.ENUM_HeroClass heroClass)
    {
        return 5;
    }
    protected override List<string> getStatsList(int inRank)
    {
        List<string> sList = new List<string>();
        sList.Add("clones below " + Mathf.Round((_health + _healthInc * inRank) * 100) + "% health");
        return sList;
    }
    public override void applyInitialEffect(GE_BaseHero inHero)
    {
        _hasCloned = false;
    }
    public override void applyOngoingEffect(GE_BaseHero inHero)
    {
        // At rank 2 the threshold is 0.1 + 0.05 × 2 = 0.2, so the clone comes once health is
        // strictly under 20%; exactly 20% does not trigger it.
        if(!_hasCloned && inHero.getHealthP() < _health + _healthInc * skillRank)
        {
            _hasCloned = true;
            GE_SubSys_UnitManager.instance.createScientistCloneOf(inHero, true);
        }
    }
}
