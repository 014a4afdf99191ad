/*
 * Targeted active skill that places a fire mine. The chosen point is first validated as a move
 * position. On success the base step runs, the mine gets rank-scaled fire damage and the hero as
 * its owner, and it is added to the hero's mine list. On failure a message shows and preparation
 * is cancelled.
 */
using UnityEngine;
using System.Collections.Generic;

public class GE_ActiveAbility_Firemine : GE_BaseActiveAbility
{
    public override string getSkillDescription()
    {
        return "Light up the party with some third degree fire-damage.";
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
        float baseStatWithRank = GE_GameConst.getSkillVal_fireMineDMG() + GE_GameConst.getSkillVal_fireMineDMGInc() * skillRank;

        List<string> sList = new List<string>();

        sList.Add("damage: " + baseStatWithRank);

        return sList;
    }
    public override List<string> getStatsListNext()
    {
        float baseStatWithRank = GE_GameConst.getSkillVal_fireMineDMG() + GE_GameConst.getSkillVal_fireMineDMGInc() * (skillRank + 1);

        List<string> sList = new List<string>();

        sList.Add("damage: " + baseStatWithRank);

        return sList;
    }
    public override void init()
    {
        base.init();
        requiresTarget = true;
        preppedDescription = "Firemine --- select location";
    }
    public override void executeActiveEffect(Vector3 inLocation, Vector3 screenPosition)
    {
        // Validation comes first so that an invalid point never reaches the base step or spawns a
        // mine.
        if (GE_SubSys_UnitManager.instance.validateTargetMovePosition(inLocation))
        {
            base.executeActiveEffect(inLocation, screenPosition);

            GE_LandMine mine = GE_GameMap.instance.deployFireMine(inLocation);
            // Fire damage is base plus increment times rank: with a base of 20 and an increment of
            // 5, rank 3 gives 35.
            mine.dmgFire = GE_GameConst.getSkillVal_fireMineDMG() + GE_GameConst.getSkillVal_fireMineDMGInc() * skillRank;
            mine.projectileOwner = heroUnit;

            heroUnit.addLandMineToList(mine);
        }
        else
        {
            UI_Screen_Gameplay.instance.setCustomHUDMSG("invalid location", 2);
            cancelPrep();
        }
    }
}
