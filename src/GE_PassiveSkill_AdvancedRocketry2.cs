using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Passive blast radius bonus on the hero's weapon.
/// </summary>
public class GE_PassiveSkill_AdvancedRocketry2 : GE_BasePassiveSkill
{
    // Blast radius bonus per rank, as a fraction.
    private const float _perRank = 0.08f;

    public override string getSkillDescription()
    {
        return "Bigger payloads. Rocket blast radius increases.";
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
        sList.Add("blast radius +" + Mathf.Round(_perRank * inRank * 100) + "%");
        return sList;
    }
    public override void applyInitialEffect(GE_BaseHero inHero)
    {
        inHero.getWPN().addSkillBonus("aoe", _perRank * skillRank);
    }
}
