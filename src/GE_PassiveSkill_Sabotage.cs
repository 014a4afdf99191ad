/*
 * A passive skill that gives the hero's weapon a cripple chance of three percent per rank under
 * the "chanceCripple" key.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Passive chance to cripple the enemies the hero hits.
/// </summary>
public class GE_PassiveSkill_Sabotage : GE_BasePassiveSkill
{
    // Chance to cripple per rank.
    private const float _perRank = 0.03f;

    public override string getSkillDescription()
    {
        return "Dirty tricks. Hits may cripple enemies.";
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
        // Rank 5 gives 0.03 × 5 × 100 = 15, which is shown as "cripple chance +15%".
        sList.Add("cripple chance +" + Mathf.Round(_perRank * inRank * 100) + "%");
        return sList;
    }
    public override void applyInitialEffect(GE_BaseHero inHero)
    {
        // The weapon receives the fraction, 0.15 at rank 5, taken from the current skillRank.
        inHero.getWPN().addSkillBonus("chanceCripple", _perRank * skillRank);
    }
}
