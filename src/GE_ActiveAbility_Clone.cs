/*
 * Single-rank active skill that asks the unit manager to create a scientist clone of the casting
 * hero after the base effect runs; it needs no target and has no per-rank stats.
 */
using UnityEngine;
using System.Collections.Generic;

public class GE_ActiveAbility_Clone : GE_BaseActiveAbility
{
    public override string getSkillDescription()
    {
        return "It's the Mr Hyde to your Dr Jekyll!";
    }
    public override int getMaxRank()
    {
        return 1;
    }
    public override int getSkillCost(GE_HeroDataFile.ENUM_HeroClass heroClass)
    {
        return 1;
    }

    public override List<string> getStatsListCurrent()
    {
        // Returns null rather than an empty list, since the one rank has no stats to show.
        return null;
    }
    public override List<string> getStatsListNext()
    {
        return null;
    }
    public override void init()
    {
        base.init();
        cooloffDuration = 240;
    }
    public override void executeActiveEffect(Vector3 inLocation, Vector3 screenPosition)
    {
        base.executeActiveEffect(inLocation, screenPosition);
        
        GE_SubSys_UnitManager.instance.createScientistCloneOf(heroUnit, true);
    }
}
