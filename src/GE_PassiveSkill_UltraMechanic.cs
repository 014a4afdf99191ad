using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Passive bonus to the hero's tower repair rate and range.
/// </summary>
public class GE_PassiveSkill_UltraMechanic : GE_BasePassiveSkill
{
    // Repair rate bonus per rank, as a fraction.
    private const float _perRank = 0.15f;
    // Repair range bonus per rank, as a fraction.
    private const float _rangePerRank = 0.1f;

    public override string getSkillDescription()
    {
        return "The ultimate mechanic. Towers are repaired much faster and from further away.";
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
        sList.Add("repair rate +" + Mathf.Round(_perRank * inRank * 100) + "%");
        sList.Add("repair range +" + Mathf.Round(_rangePerRank * inRank * 100) + "%");
        return sList;
    }
    public override void applyInitialEffect(GE_BaseHero inHero)
    {
        inHero.repairSpeed *= 1 + _perRank * skillRank;
        inHero.repairRadius *= 1 + _rangePerRank * skillRank;
    }
}
