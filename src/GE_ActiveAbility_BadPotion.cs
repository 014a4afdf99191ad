/*
 * Active skill for the scientist hero that triggers a timed transformation. The duration is base
 * lifespan plus increment times rank; the tooltip shows it, and the cast passes it to the hero's
 * transform call together with the rank.
 */
using UnityEngine;
using System.Collections.Generic;

public class GE_ActiveAbility_BadPotion : GE_BaseActiveAbility
{
    public override string getSkillDescription()
    {
        return "Undergo a hideous transformation.";
    }
    public override int getMaxRank()
    {
        return 5;
    }
    public override int getSkillCost(GE_HeroDataFile.ENUM_HeroClass heroClass)
    {
        return 12;
    }

    public override List<string> getStatsListCurrent()
    {
        float baseStatWithRank = GE_GameConst.getSkillVal_badPotionLifespan() + GE_GameConst.getSkillVal_badPotionLifespanInc() * skillRank;

        List<string> sList = new List<string>();

        sList.Add("duration: " + baseStatWithRank);

        return sList;
    }
    public override List<string> getStatsListNext()
    {
        float baseStatWithRank = GE_GameConst.getSkillVal_badPotionLifespan() + GE_GameConst.getSkillVal_badPotionLifespanInc() * (skillRank + 1);

        List<string> sList = new List<string>();

        sList.Add("duration: " + baseStatWithRank);

        return sList;
    }
    public override void init()
    {
        base.init();
        // Cool-off is set after base.init, so this value replaces any value set there.
        cooloffDuration = 440;
    }
    public override void executeActiveEffect(Vector3 inLocation, Vector3 screenPosition)
    {
        base.executeActiveEffect(inLocation, screenPosition);

        // The base step has already run by this point; if the hero is not a GE_Hero_Scientist, the
        // cast yields null and no transformation happens.
        GE_Hero_Scientist hero = heroUnit as GE_Hero_Scientist;

        if (hero != null)
        {
            hero.badPotionTransform(skillRank, GE_GameConst.getSkillVal_badPotionLifespan() + GE_GameConst.getSkillVal_badPotionLifespanInc() * skillRank);
        }
    }
}
