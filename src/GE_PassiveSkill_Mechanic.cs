using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Passive bonus to the hero's tower repair rate.
/// </summary>
public class GE_PassiveSkill_Mechanic : GE_BasePassiveSkill
{
    // Repair rate bonus per rank, as a fraction.
    private const float _perRank = 0.1f;

    public override string getSkillDescription()
    {
        return "Grease monkey. Towers are repaired faster.";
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
        sList.Add("repair rate +" + Mathf.Round(_perRank * inRank * 100) + "%");
        return sList;
    }
    public override void applyInitialEffect(GE_BaseHero inHero)
    {
        inHero.repairSpeed *= 1 + _perRank * skillRank;
    }
}
