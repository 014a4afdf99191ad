/*
 * Untargeted active skill that rains rockets through the game map. The rocket count is base plus
 * increment times rank. It is computed as a float for the tooltip and passed the same way to
 * createRockethell, and the chosen location is never used.
 */
using UnityEngine;
using System.Collections.Generic;

public class GE_ActiveAbility_RocketHell : GE_BaseActiveAbility
{
    public override string getSkillDescription()
    {
        return "Cloudy with a high chance of raining rockets on random enemies";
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
        float baseStatWithRank = GE_GameConst.getAbilityVal_rocketHellNumRockets() + GE_GameConst.getAbilityVal_rocketHellNumRocketsInc() * skillRank;

        List<string> sList = new List<string>();

        // The float count is shown as is: with a base of 3 and an increment of 1, rank 2 shows "5
        // rockets".
        sList.Add(baseStatWithRank + " rockets");

        return sList;
    }
    public override List<string> getStatsListNext()
    {
        float baseStatWithRank = GE_GameConst.getAbilityVal_rocketHellNumRockets() + GE_GameConst.getAbilityVal_rocketHellNumRocketsInc() * (skillRank + 1);

        List<string> sList = new List<string>();

        sList.Add(baseStatWithRank + " rockets");

        return sList;
    }
    public override void init()
    {
        base.init();
        // With the target flag cleared and an empty prompt, the cast needs no location pick.
        requiresTarget = false;
        cooloffDuration = 120;
        preppedDescription = string.Empty;
    }
    public override void executeActiveEffect(Vector3 inLocation, Vector3 screenPosition)
    {
        base.executeActiveEffect(inLocation, screenPosition);

        GE_GameMap.instance.createRockethell(GE_GameConst.getAbilityVal_rocketHellNumRockets() + GE_GameConst.getAbilityVal_rocketHellNumRocketsInc() * skillRank);
    }
}
