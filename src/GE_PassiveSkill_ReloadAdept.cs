using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Passive reload speed bonus on the hero's weapon.
/// </summary>
public class GE_PassiveSkill_ReloadAdept : GE_BasePassiveSkill
{
    // Reload speed bonus per rank, as a fraction.
    private const float _perRank = 0.06f;

    public override string getSkillDescription()
    {
        return "Fast hands. Reloading takes less time.";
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
        sList.Add("reload speed +" + Mathf.Round(_perRank * inRank * 100) + "%");
        return sList;
    }
    public override void applyInitialEffect(GE_BaseHero inHero)
    {
        inHero.getWPN().addSkillBonus("reload", _perRank * skillRank);
    }
}
