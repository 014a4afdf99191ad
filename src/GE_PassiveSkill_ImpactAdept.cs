using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Passive physical damage bonus on the hero's weapon.
/// </summary>
public class GE_PassiveSkill_ImpactAdept : GE_BasePassiveSkill
{
    // Physical damage bonus per rank, as a fraction.
    private const float _perRank = 0.05f;

    public override string getSkillDescription()
    {
        return "Ballistics training. Physical damage increases.";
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
        sList.Add("physical damage +" + Mathf.Round(_perRank * inRank * 100) + "%");
        return sList;
    }
    public override void applyInitialEffect(GE_BaseHero inHero)
    {
        inHero.getWPN().addSkillBonus("physical", _perRank * skillRank);
    }
}
