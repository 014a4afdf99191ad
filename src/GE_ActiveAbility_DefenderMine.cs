/*
 * Targeted active skill that places a defender drone on an ally the player picks. The spawn call
 * decides success. Only when it returns a drone does the base step run and the drone get its
 * rank-scaled support timer; otherwise the player sees a message and preparation is cancelled.
 */
using UnityEngine;
using System.Collections.Generic;

public class GE_ActiveAbility_DefenderMine : GE_BaseActiveAbility
{
    public override string getSkillDescription()
    {
        return "Give your favorite ally some peace of mind with this personal defense system.";
    }
    public override int getMaxRank()
    {
        return 8;
    }
    public override int getSkillCost(GE_HeroDataFile.ENUM_HeroClass heroClass)
    {
        return 5;
    }

    public override List<string> getStatsListCurrent()
    {
        float baseStatWithRank = GE_GameConst.getSkillVal_defenderDroneDuration() + skillRank * GE_GameConst.getSkillVal_defenderDroneDurationInc();

        List<string> sList = new List<string>();

        sList.Add("duration: " + baseStatWithRank);

        return sList;
    }
    public override List<string> getStatsListNext()
    {

        float baseStatWithRank = GE_GameConst.getSkillVal_defenderDroneDuration() + (skillRank + 1) * GE_GameConst.getSkillVal_defenderDroneDurationInc();

        List<string> sList = new List<string>();

        sList.Add("duration: " + baseStatWithRank);

        return sList;
    }
    public override void init()
    {
        base.init();
        // Marks the skill as needing a target pick, and sets the prompt shown while it is
        // prepared.
        requiresTarget = true;
        cooloffDuration = 160;
        preppedDescription = "Defender Drone --- select ally";
    }
    public override void executeActiveEffect(Vector3 inLocation, Vector3 screenPosition)
    {
        // The spawn comes before the base step because its result chooses the branch; a null
        // result is treated as no target found.
        GE_DefenderMine m = GE_GameMap.instance.spawnDefenderMineAtLocation(inLocation, heroUnit, screenPosition);

        if (m != null)
        {
            base.executeActiveEffect(inLocation, screenPosition);

            m.supportTimer = GE_GameConst.getSkillVal_defenderDroneDuration() + skillRank * GE_GameConst.getSkillVal_defenderDroneDurationInc();
        }
        else
        {
            UI_Screen_Gameplay.instance.setCustomHUDMSG("no target found", 2);
            cancelPrep();
        }
    }
}
