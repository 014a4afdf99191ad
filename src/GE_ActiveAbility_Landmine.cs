/*
 * Targeted active skill that places an impact land mine. The point is validated first. If it is
 * valid, the base step runs, the mine gets rank-scaled physical damage and the hero as its owner,
 * and it is registered on the hero's mine list. If not, a message shows and preparation is
 * cancelled.
 */
using UnityEngine;
using System.Collections.Generic;

public class GE_ActiveAbility_Landmine : GE_BaseActiveAbility
{
    public override string getSkillDescription()
    {
        return "Give your enemies a fun surprise with a powerful dose of impact damage.";
    }
    public override int getMaxRank()
    {
        return 5;
    }
    public override int getSkillCost(GE_HeroDataFile.ENUM_HeroClass heroClass)
    {
        return 1;
    }

    public override List<string> getStatsListCurrent()
    {
        // Damage is base plus increment times rank; rank 0 gives the base value alone.
        float baseStatWithRank = GE_GameConst.getSkillVal_landMineDMG() + GE_GameConst.getSkillVal_landMineDMGInc() * skillRank;

        List<string> sList = new List<string>();

        sList.Add("damage: " + baseStatWithRank);

        return sList;
    }
    public override List<string> getStatsListNext()
    {
        float baseStatWithRank = GE_GameConst.getSkillVal_landMineDMG() + GE_GameConst.getSkillVal_landMineDMGInc() * (skillRank + 1);

        List<string> sList = new List<string>();

        sList.Add("damage: " + baseStatWithRank);

        return sList;
    }
    public override void init()
    {
        base.init();
        requiresTarget = true;
        preppedDescription = "Landmine --- select location";
    }
    public override void executeActiveEffect(Vector3 inLocation, Vector3 screenPosition)
    {
        if (GE_SubSys_UnitManager.instance.validateTargetMovePosition(inLocation))
        {
            base.executeActiveEffect(inLocation, screenPosition);

            GE_LandMine mine = GE_GameMap.instance.deployLandMine(inLocation);
            // This mine gets physical damage, where the fire mine sets dmgFire instead. The mine
            // is then tied to the hero both as projectileOwner and through addLandMineToList.
            mine.dmgPhysical = GE_GameConst.getSkillVal_landMineDMG() + GE_GameConst.getSkillVal_landMineDMGInc() * skillRank;
            mine.projectileOwner = heroUnit;
            heroUnit.addLandMineToList(mine);
        }
        else
        {
            UI_Screen_Gameplay.instance.setCustomHUDMSG("invalid location",2);
            cancelPrep();
        }
    }
}
