using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Immobilises one enemy and raises the damage it takes, both scaling with rank.
/// </summary>
public class GE_ActiveAbility_Ruin : GE_BaseActiveAbility
{
    public override string getSkillDescription()
    {
        return "The targeted enemy is immobilized, and takes significantly more damage.";
    }
    public override int getMaxRank()
    {
        return 5;
    }
    public override int getSkillCost(GE_HeroDataFile.ENUM_HeroClass heroClass)
    {
        return 5;
    }

    public override List<string> getStatsListCurrent()
    {
        // Duration and damage bonus each add their own increment per rank.
        float baseStatWithRank1 = GE_GameConst.getSkillVal_ruinDuration() + GE_GameConst.getSkillVal_ruinDurationInc() * skillRank;
        float baseStatWithRank2 = GE_GameConst.getSkillVal_ruinDamage() + GE_GameConst.getSkillVal_ruinDamageInc() * skillRank;

        List<string> sList = new List<string>();

        sList.Add("duration: " + baseStatWithRank1);
        // Damage bonus is a fraction shown as a percent with floor, e.g. 0.25 shows "damage + 25%".
        sList.Add("damage + " + Mathf.Floor(baseStatWithRank2 * 100) + "%");

        return sList;
    }
    public override List<string> getStatsListNext()
    {
        float baseStatWithRank1 = GE_GameConst.getSkillVal_ruinDuration() + GE_GameConst.getSkillVal_ruinDurationInc() * (skillRank + 1);
        float baseStatWithRank2 = GE_GameConst.getSkillVal_ruinDamage() + GE_GameConst.getSkillVal_ruinDamageInc() * (skillRank + 1);

        List<string> sList = new List<string>();

        sList.Add("duration: " + baseStatWithRank1);
        // Same display rule for the next rank.
        sList.Add("damage + " + Mathf.Floor(baseStatWithRank2 * 100) + "%");

        return sList;
    }
    public override void init()
    {
        base.init();
        cooloffDuration = 180;
        requiresTarget = true;
        preppedDescription = "Ruin --- select enemy";
    }
    public override void executeActiveEffect(Vector3 inLocation, Vector3 screenPosition)
    {
        // Duration and bonus passed to the map use the same formulas as the stat lines; base
        // applies only when an enemy was found.
        if (GE_GameMap.instance.ruinEnemyAtLocation(inLocation, screenPosition, GE_GameConst.getSkillVal_ruinDuration() + GE_GameConst.getSkillVal_ruinDurationInc() * skillRank, GE_GameConst.getSkillVal_ruinDamage() + GE_GameConst.getSkillVal_ruinDamageInc() * skillRank))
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
