using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Passive bonus to movement and turning speed.
/// </summary>
public class GE_PassiveSkill_AdvancedRunner : GE_BasePassiveSkill
{
    // Speed bonus per rank, as a fraction.
    private const float _perRank = 0.06f;
    // Turn speed bonus per rank, as a fraction.
    private const float _turnPerRank = 0.1f;

    public override string getSkillDescription()
    {
        return "Parkour expert. Moves and turns faster.";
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
        sList.Add("speed +" + Mathf.Round(_perRank * inRank * 100) + "%");
        sList.Add("turning +" + Mathf.Round(_turnPerRank * inRank * 100) + "%");
        return sList;
    }
    public override void applyInitialEffect(GE_BaseHero inHero)
    {
        inHero.moveSpeedBase *= 1 + _perRank * skillRank;
        inHero.turnSpeed *= 1 + _turnPerRank * skillRank;
    }
}
