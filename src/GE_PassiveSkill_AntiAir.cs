using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Passive bonus damage against flying enemies.
/// </summary>
public class GE_PassiveSkill_AntiAir : GE_BasePassiveSkill
{
    // Bonus against air units per rank, as a fraction.
    private const float _perRank = 0.1f;

    public override string getSkillDescription()
    {
        return "Flak training. Extra damage against flying enemies.";
    }
    public override int getMaxRank()
    {
        return 5;
    }
    public override int getSkillCost(GE_HeroDataFile.ENUM_HeroClass heroClass)
    {
        return 2;
    }
    public override List<string> getStatsListCurrent()
    {
        return getStatsList(skillRank);
    }
    public override List<string> getStatsListNext()
    {
        return getStatsList(skillRank + 1);
    }
    private List<string> getStatsList(int inRank)
    {
        List<string> sList = new List<string>();
        sList.Add("air damage +" + Mathf.Round(_perRank * inRank * 100) + "%");
        return sList;
    }
    public override void applyInitialEffect(GE_BaseHero inHero)
    {
        inHero.getWPN().addSkillBonus("airBonus", _perRank * skillRank);
    }
}
