/*
 * A passive skill that gives the hero's weapon a slow chance of four percent per rank under the
 * "chanceSlow" key.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Passive chance to slow the enemies the hero hits.
/// </summary>
public class GE_PassiveSkill_NowhereToRun : GE_BasePassiveSkill
{
    // Chance to slow per rank.
    private const float _perRank = 0.04f;

    public override string getSkillDescription()
    {
        return "Nowhere to run. Hits may slow enemies down.";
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
        // Rank 5 gives 0.04 × 5 × 100 = 20, which is shown as "slow chance +20%".
        sList.Add("slow chance +" + Mathf.Round(_perRank * inRank * 100) + "%");
        return sList;
    }
    public override void applyInitialEffect(GE_BaseHero inHero)
    {
        // The weapon receives the fraction itself, 0.2 at rank 5, scaled by the current skillRank.
        inHero.getWPN().addSkillBonus("chanceSlow", _perRank * skillRank);
    }
}
