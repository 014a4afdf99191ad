/*
 * A passive skill that lowers the hero's fire damage multiplier by five percent per rank.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Passive fire resistance.
/// </summary>
public class GE_PassiveSkill_Fireproof : GE_BasePassiveSkill
{
    // Resistance per rank, as a fraction of the damage taken.
    private const float _perRank = 0.05f;

    public override string getSkillDescription()
    {
        return "Born in the flames. Fire damage hurts less.";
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
        sList.Add("fire resist +" + Mathf.Round(_perRank * inRank * 100) + "%");
        return sList;
    }
    public override void applyInitialEffect(GE_BaseHero inHero)
    {
        // The multiplier is scaled, not set, so it stacks with the other fire resist skills. Rank
        // 5 here gives × 0.75, and rank 5 of FlameVest then brings it to 0.75 × 0.8 = 0.6.
        inHero.fire_dmg_multiplyer *= 1 - _perRank * skillRank;
    }
}
