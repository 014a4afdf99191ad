/*
 * A cheap passive skill, one point per rank, that raises the hero's base movement speed by four
 * percent per rank.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Passive bonus to movement speed.
/// </summary>
public class GE_PassiveSkill_QuickFoot : GE_BasePassiveSkill
{
    // Speed bonus per rank, as a fraction.
    private const float _perRank = 0.04f;

    public override string getSkillDescription()
    {
        return "Light on the feet. Movement speed increases.";
    }
    public override int getMaxRank()
    {
        return 5;
    }
    public override int getSkillCost(GE_HeroDataFile.ENUM_HeroClass heroClass)
    {
        return 1;
    }
    protected override List<string> getStatsList(int inRank)
    {
        List<string> sList = new List<string>();
        sList.Add("speed +" + Mathf.Round(_perRank * inRank * 100) + "%");
        return sList;
    }
    public override void applyInitialEffect(GE_BaseHero inHero)
    {
        // moveSpeedBase is multiplied in place, so rank 5 turns a base of 100 into 120, which is
        // shown as "speed +20%".
        inHero.moveSpeedBase *= 1 + _perRank * skillRank;
    }
}
