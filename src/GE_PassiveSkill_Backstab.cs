/*
 * Adds a weapon damage bonus while the hero's target is aiming at something other than the hero.
 * Like the anti-air skill, it remembers whether the bonus is on and changes it only on a switch.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Passive damage bonus against a target that is not attacking the hero.
/// </summary>
public class GE_PassiveSkill_Backstab : GE_BasePassiveSkill
{
    // Damage bonus per rank, as a fraction.
    private const float _perRank = 0.08f;
    private bool _isActive;

    public GE_PassiveSkill_Backstab()
    {
        hasOnGoingEffect = true;
    }
    public override string getSkillDescription()
    {
        return "Strike from behind. Extra damage against enemies that are busy with someone else.";
    }
    public override int getMaxRank()
    {
        return 5;
    }
    public override int getSkillCost(GE_HeroDataFile.ENUM_HeroClass heroClass)
    {
        return 3;
    }
    protected override List<string> getStatsList(int inRank)
    {
        List<string> sList = new List<string>();
        sList.Add("damage from behind +" + Mathf.Round(_perRank * inRank * 100) + "%");
        return sList;
    }
    public override void applyInitialEffect(GE_BaseHero inHero)
    {
        // Starts inactive, so the first valid target adds the bonus.
        _isActive = false;
    }
    public override void applyOngoingEffect(GE_BaseHero inHero)
    {
        GE_BaseUnit target = inHero.aggressionTarget;
        // With no target the skill is inactive, so losing a target removes any bonus that is on. A
        // target that is attacking nothing still counts as active.
        bool active = target != null && target.aggressionTarget != inHero;
        if(active != _isActive)
        {
            _isActive = active;
            // At rank 5, it passes +0.4 when the skill turns on and -0.4 when it turns off.
            inHero.getWPN().addSkillBonus("dmg", (active ? 1 : -1) * _perRank * skillRank);
        }
    }
}
