using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Passive energy damage bonus on the hero's weapon.
/// </summary>
public class GE_PassiveSkill_EnergyAdept : GE_BasePassiveSkill
{
    // Energy damage bonus per rank, as a fraction.
    private const float _perRank = 0.05f;

    public override string getSkillDescription()
    {
        return "Energy weapon training. Energy damage increases.";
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
        sList.Add("energy damage +" + Mathf.Round(_perRank * inRank * 100) + "%");
        return sList;
    }
    public override void applyInitialEffect(GE_BaseHero inHero)
    {
        inHero.getWPN().addSkillBonus("energy", _perRank * skillRank);
    }
}
