using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Passive burning gibs: enemies killed by the hero's weapon burst into burning gibs.
/// </summary>
public class GE_PassiveSkill_IncendiaryGibs : GE_BasePassiveSkill
{
    // Burning gibs per kill, per rank.
    private const float _perRank = 1f;

    public override string getSkillDescription()
    {
        return "Enemies blown apart by the soldier's weapon spray burning gibs.";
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
        sList.Add("burning gibs: " + _perRank * inRank);
        return sList;
    }
    public override void applyInitialEffect(GE_BaseHero inHero)
    {
        inHero.getWPN().addSkillBonus("explosiveGibs", _perRank * skillRank);
    }
}
