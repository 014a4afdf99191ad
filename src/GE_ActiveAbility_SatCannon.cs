/*
 * Targeted active skill that calls a satellite strike on a ground point. The game map's
 * initiateSatCannon takes the location, the hero and the rank-scaled duration, and returns whether
 * it succeeded. True runs the base step; false shows a message and cancels preparation.
 */
using UnityEngine;
using System.Collections.Generic;

public class GE_ActiveAbility_SatCannon : GE_BaseActiveAbility
{
    public override string getSkillDescription()
    {
        return "The forecast says cloudy with a 99% chance of death from above.";
    }
    public override int getMaxRank()
    {
        return 10;
    }
    public override int getSkillCost(GE_HeroDataFile.ENUM_HeroClass heroClass)
    {
        return 3;
    }

    public override List<string> getStatsListCurrent()
    {
        // Duration is base plus rank times increment: with a base of 3 and an increment of 0.5,
        // rank 4 shows 5.
        float baseStatWithRank = GE_GameConst.getSkillVal_satCannonDuration() + skillRank * GE_GameConst.getSkillVal_satCannonDurationInc();

        List<string> sList = new List<string>();

        sList.Add("duration: " + baseStatWithRank);

        return sList;
    }
    public override List<string> getStatsListNext()
    {
        float baseStatWithRank = GE_GameConst.getSkillVal_satCannonDuration() + (skillRank + 1) * GE_GameConst.getSkillVal_satCannonDurationInc();

        List<string> sList = new List<string>();

        sList.Add("duration: " + baseStatWithRank);

        return sList;
    }
    public override void init()
    {
        base.init();
        requiresTarget = true;
        cooloffDuration = 90;
        preppedDescription = "Select ground location to strike";
    }
    public override void executeActiveEffect(Vector3 inLocation, Vector3 screenPosition)
    {
        // The strike is started before the base step, so a false result leaves the base step
        // unrun.
        if (GE_GameMap.instance.initiateSatCannon(inLocation, heroUnit, GE_GameConst.getSkillVal_satCannonDuration() + skillRank * GE_GameConst.getSkillVal_satCannonDurationInc()))
        {
            base.executeActiveEffect(inLocation, screenPosition);
        }
        else
        {
            UI_Screen_Gameplay.instance.setCustomHUDMSG("NO TARGET FOUND", 2);
            cancelPrep();
        }
    }
}
