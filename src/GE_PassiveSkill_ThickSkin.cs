/*
 * A passive skill that lowers the hero's physical damage multiplier by five percent per rank.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Passive physical resistance.
/// </summary>
public class GE_PassiveSkill_ThickSkin : GE_BasePassiveSkill
{
    // Resistance per rank, as a fraction of the damage taken.
    private const float _perRank = 0.05f;

    public override string getSkillDescription()
    {
        return "Tough as old boots. Physical damage hurts less.";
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
        sList.Add("physical resist +" + Mathf.Round(_perRank * inRank * 100) + "%");
        return sList;
    }
    public override void applyInitialEffect(GE_BaseHero inHero)
    {
        // Rank 5 multiplies phys_dmg_multiplyer by 0.75, shown as "physical resist +25%". With
        // Sneak at rank 5 also applied, the multiplier becomes 0.75 × 0.85 = 0.6375.
        inHero.phys_dmg_multiplyer *= 1 - _perRank * skillRank;
    }
}
