/*
 * Targeted active skill that fires a long-range missile at a chosen enemy. The game map's
 * spawnLRMAtLocation takes the world and screen positions, the hero and the rank-scaled damage.
 * Its result decides whether the base step runs, or whether a message shows and preparation is
 * cancelled.
 */
using UnityEngine;
using System.Collections.Generic;

public class GE_ActiveAbility_SuperStrike : GE_BaseActiveAbility
{
    public override string getSkillDescription()
    {
        return "Kinda like getting punched from behind. But with a large rocket.";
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
        // Damage is base plus rank times increment; rank 0 shows only the base.
        float baseStatWithRank = GE_GameConst.getSkillVal_LRMDMG() + skillRank * GE_GameConst.getSkillVal_LRMDMGInc();

        List<string> sList = new List<string>();

        sList.Add("damage: " + baseStatWithRank);

        return sList;
    }
    public override List<string> getStatsListNext()
    {
        float baseStatWithRank = GE_GameConst.getSkillVal_LRMDMG() + (skillRank + 1) * GE_GameConst.getSkillVal_LRMDMGInc();

        List<string> sList = new List<string>();

        sList.Add("damage: " + baseStatWithRank);

        return sList;
    }
    public override void init()
    {
        // No cool-off is set here, so it stays at whatever base.init gives.
        base.init();
        requiresTarget = true;
        preppedDescription = "Superstrike --- select enemy";
    }
    public override void executeActiveEffect(Vector3 inLocation, Vector3 screenPosition)
    {
        if (GE_GameMap.instance.spawnLRMAtLocation(inLocation, screenPosition, heroUnit, GE_GameConst.getSkillVal_LRMDMG() + skillRank * GE_GameConst.getSkillVal_LRMDMGInc()))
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
