/*
 * Passive skill that adds a damage-reduction affector to the hero. The reduction is the constant
 * times rank with no base term, so rank 0 gives none, and the tooltip shows it as a percent.
 */
using UnityEngine;
using System.Collections.Generic;

public class GE_PassiveSkill_FrontLine : GE_BasePassiveSkill
{
    public override string getSkillDescription()
    {
        return "Allows soldier to take less damage from currently targeted enemy.";
    }
    public override int getMaxRank()
    {
        return 10;
    }
    public override int getSkillCost(GE_HeroDataFile.ENUM_HeroClass heroClass)
    {
        return 2;
    }

    public override List<string> getStatsListCurrent()
    {
        float baseStatWithRank = GE_GameConst.getSkillVal_frontLine() * (skillRank) * 100;

        List<string> sList = new List<string>();

        sList.Add(baseStatWithRank + "% reduction");

        return sList;
    }
    public override List<string> getStatsListNext()
    {
        // With a constant of 0.02, rank 3 shows "6% reduction".
        float baseStatWithRank = GE_GameConst.getSkillVal_frontLine() * (skillRank + 1) * 100;

        List<string> sList = new List<string>();

        sList.Add(baseStatWithRank + "% reduction");

        return sList;
    }
    public override void applyInitialEffect(GE_BaseHero inHero)
    {
        GE_UnitAffector_FrontLine aff = new GE_UnitAffector_FrontLine();
        aff.dmgReduction = GE_GameConst.getSkillVal_frontLine() * skillRank;
        // The affector is marked not to auto-expire, and each call adds a new instance to the
        // hero.
        aff.autoExpire = false;
        inHero.addAffector(aff);
    }
    public override void applyOngoingEffect(GE_BaseHero inHero)
    {

    }
}
