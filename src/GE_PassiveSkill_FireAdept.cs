using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Passive fire damage bonus on the hero's weapon.
/// </summary>
public class GE_PassiveSkill_FireAdept : GE_BasePassiveSkill
{
    // Fire damage bonus per rank, as a fraction.
    private const float _perRank = 0.05f;

    public override string getSkillDescription()
    {
        return "Pyro training. Fire damage increases.";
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
        sList.Add("fire damage +" + Mathf.Round(_perRank * inRank * 100) + "%");
        return sList;
    }
    public override void applyInitialEffect(GE_BaseHero inHero)
    {
        inHero.getWPN().addSkillBonus("fire", _perRank * skillRank);
    }
}
