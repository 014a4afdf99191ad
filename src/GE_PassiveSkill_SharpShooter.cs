/*
 * A passive skill that adds two percent critical chance per rank to the hero's weapon under the
 * "crit" key.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Passive critical chance bonus on the hero's weapon.
/// </summary>
public class GE_PassiveSkill_SharpShooter : GE_BasePassiveSkill
{
    // Critical chance bonus per rank.
    private const float _perRank = 0.02f;

    public override string getSkillDescription()
    {
        return "Aim for the weak spot. Critical hit chance increases.";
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
        // Rank 5 gives 0.02 × 5 × 100 = 10, which is shown as "crit chance +10%"; rank 3 shows 6%.
        sList.Add("crit chance +" + Mathf.Round(_perRank * inRank * 100) + "%");
        return sList;
    }
    public override void applyInitialEffect(GE_BaseHero inHero)
    {
        // The weapon gets the fraction 0.02 × skillRank, which is 0.1 at rank 5.
        inHero.getWPN().addSkillBonus("crit", _perRank * skillRank);
    }
}
