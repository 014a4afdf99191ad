/*
 * Active skill that spawns a cripple blast wave at the hero's own position and ignores the chosen
 * location. Its one rank-scaled value, duration, is computed the same way for the tooltip and for
 * the wave.
 */
using UnityEngine;
using System.Collections.Generic;

public class GE_ActiveAbility_CripplingBlast : GE_BaseActiveAbility
{
    public override string getSkillDescription()
    {
        return "Nearby enemies are temporarily unable to move or attack, and take slightly more damage.";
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
        float baseStatWithRank = GE_GameConst.getSkillVal_cripplingBlastDuration() + GE_GameConst.getSkillVal_cripplingBlastDurationInc() * skillRank;

        List<string> sList = new List<string>();

        sList.Add("duration: " + baseStatWithRank);

        return sList;
    }
    public override List<string> getStatsListNext()
    {
        // The next-rank value is computed without checking getMaxRank, so at rank 10 it still
        // reports the rank 11 value.
        float baseStatWithRank = GE_GameConst.getSkillVal_cripplingBlastDuration() + GE_GameConst.getSkillVal_cripplingBlastDurationInc() * (skillRank + 1);

        List<string> sList = new List<string>();

        sList.Add("duration: " + baseStatWithRank);

        return sList;
    }
    public override void init()
    {
        base.init();
        cooloffDuration = 90;
    }
    public override void executeActiveEffect(Vector3 inLocation, Vector3 screenPosition)
    {
        base.executeActiveEffect(inLocation, screenPosition);

        GE_DynamicForce_BlastWave w = GE_GameMap.instance.spawnBlastWave(heroUnit.transform.position, GE_DynamicForce_BlastWave.ENUM_WaveType.cripple);
        // The duration is set on the wave after it spawns: with a base of 2 and an increment of
        // 0.5, rank 4 gives 4.
        w.effectDuration = GE_GameConst.getSkillVal_cripplingBlastDuration() + GE_GameConst.getSkillVal_cripplingBlastDurationInc() * skillRank;
    }
}
