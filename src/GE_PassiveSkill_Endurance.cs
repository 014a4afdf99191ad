/*
 * A ten-rank passive skill at one point per rank that raises maximum health by five percent of the
 * base value for each rank.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Passive bonus to maximum health.
/// </summary>
public class GE_PassiveSkill_Endurance : GE_BasePassiveSkill
{
    // Health bonus per rank, as a fraction.
    private const float _perRank = 0.05f;

    public override string getSkillDescription()
    {
        return "Hard training. Maximum health increases.";
    }
    public override int getMaxRank()
    {
        return 10;
    }
    public override int getSkillCost(GE_HeroDataFile.ENUM_HeroClass heroClass)
    {
        return 1;
    }
    protected override List<string> getStatsList(int inRank)
    {
        List<string> sList = new List<string>();
        sList.Add("health +" + Mathf.Round(_perRank * inRank * 100) + "%");
        return sList;
    }
    public override void applyInitialEffect(GE_BaseHero inHero)
    {
        // Health is set from healthBase rather than scaled from its current value. Rank 10 gives
        // healthBase × 1.5, and rank 4 shows "health +20%".
        inHero.setUnitHealth(inHero.healthBase * (1 + _perRank * skillRank));
    }
}
