using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Passive energy damage bonus on the hero's weapon, and energy resistance.
/// </summary>
public class GE_PassiveSkill_CurrentMaster : GE_BasePassiveSkill
{
    // Energy damage bonus per rank, as a fraction.
    private const float _perRank = 0.06f;
    // Energy resistance per rank, as a fraction.
    private const float _resistPerRank = 0.03f;

    public override string getSkillDescription()
    {
        return "Master of current. Energy damage increases and energy hurts less.";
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
        sList.Add("energy damage +" + Mathf.Round(_perRank * inRank * 100) + "%");
        sList.Add("energy resist +" + Mathf.Round(_resistPerRank * inRank * 100) + "%");
        return sList;
    }
    public override void applyInitialEffect(GE_BaseHero inHero)
    {
        inHero.getWPN().addSkillBonus("energy", _perRank * skillRank);
        inHero.energy_dmg_multiplyer *= 1 - _resistPerRank * skillRank;
    }
}
