/*
 * A passive skill that adds a per-rank range fraction to the hero's weapon and shows the same
 * fraction as a percent.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Passive range bonus on the hero's weapon.
/// </summary>
public class GE_PassiveSkill_FarSight : GE_BasePassiveSkill
{
    // Range bonus per rank, as a fraction.
    private const float _perRank = 0.05f;

    public override string getSkillDescription()
    {
        return "Sharper eyes. Weapon range increases.";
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
        // Rank 5 gives 0.05 × 5 × 100 = 25, which is shown as "range +25%".
        sList.Add("range +" + Mathf.Round(_perRank * inRank * 100) + "%");
        return sList;
    }
    public override void applyInitialEffect(GE_BaseHero inHero)
    {
        // The weapon gets the raw fraction, 0.25 at rank 5, not the percent.
        inHero.getWPN().addSkillBonus("range", _perRank * skillRank);
    }
}
