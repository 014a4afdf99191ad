using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Passive rate of fire bonus on the hero's machine gun.
/// </summary>
public class GE_PassiveSkill_MGAdept : GE_BasePassiveSkill
{
    // Rate of fire bonus per rank, as a fraction.
    private const float _perRank = 0.05f;

    public override string getSkillDescription()
    {
        return "Machine gun mastery. Rate of fire increases.";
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
        sList.Add("rate of fire +" + Mathf.Round(_perRank * inRank * 100) + "%");
        return sList;
    }
    public override void applyInitialEffect(GE_BaseHero inHero)
    {
        inHero.getWPN().addSkillBonus("rof", _perRank * skillRank);
    }
}
