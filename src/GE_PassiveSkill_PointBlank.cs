/*
 * Passive skill that sets a point-blank damage bonus on the hero's weapon. The bonus is the
 * constant times rank with no base term, and the tooltip shows it as a percent.
 */
using UnityEngine;
using System.Collections.Generic;

public class GE_PassiveSkill_PointBlank : GE_BasePassiveSkill
{
    public override string getSkillDescription()
    {
        return "Why don't you come over here and say it to my face! Attack damage increases with enemy proximity.";
    }
    public override int getMaxRank()
    {
        return 5;
    }
    public override int getSkillCost(GE_HeroDataFile.ENUM_HeroClass heroClass)
    {
        return 3;
    }

    public override List<string> getStatsListCurrent()
    {
        // With a constant of 0.1, rank 2 shows "damage +20%", and rank 0 shows +0%.
        float baseStatWithRank = GE_GameConst.getSkillVal_pointBlank() * (skillRank) * 100;

        List<string> sList = new List<string>();

        sList.Add("damage +" + baseStatWithRank + "%");

        return sList;
    }
    public override List<string> getStatsListNext()
    {
        float baseStatWithRank = GE_GameConst.getSkillVal_pointBlank() * (skillRank + 1) * 100;

        List<string> sList = new List<string>();

        sList.Add("damage +" + baseStatWithRank + "%");

        return sList;
    }
    public override void applyInitialEffect(GE_BaseHero inHero)
    {
        // The raw fraction is passed, not the percent the tooltip shows.
        inHero.setPointBlankBonusOnWeapon(GE_GameConst.getSkillVal_pointBlank() * skillRank);
    }
    public override void applyOngoingEffect(GE_BaseHero inHero)
    {

    }
}
