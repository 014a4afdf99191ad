using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Passive magazine size bonus on the hero's weapon.
/// </summary>
public class GE_PassiveSkill_Ouroboros : GE_BasePassiveSkill
{
    // Magazine size bonus per rank, as a fraction.
    private const float _perRank = 0.1f;

    public override string getSkillDescription()
    {
        return "The ammo that never ends. Magazine size increases.";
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
        sList.Add("magazine +" + Mathf.Round(_perRank * inRank * 100) + "%");
        return sList;
    }
    public override void applyInitialEffect(GE_BaseHero inHero)
    {
        inHero.getWPN().addSkillBonus("magSize", _perRank * skillRank);
    }
}
