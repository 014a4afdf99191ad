/*
 * Active skill that spawns a hack blast wave centred on the hero, not at the chosen location, then
 * sets the wave's effect duration. The tooltip and the cast use the same formula, base duration
 * plus increment times rank, so rank changes only how long the effect lasts.
 */
using UnityEngine;
using System.Collections.Generic;

public class GE_ActiveAbility_HackWave : GE_BaseActiveAbility
{
    public override string getSkillDescription()
    {
        return "No not the name of a music festival. Enemies within range attack each other in confusionn.";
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
        float baseStatWithRank = GE_GameConst.getSkillVal_hackDuration() + GE_GameConst.getSkillVal_hackDurationInc() * skillRank;

        List<string> sList = new List<string>();

        sList.Add("duration: " + baseStatWithRank);

        return sList;
    }
    public override List<string> getStatsListNext()
    {
        float baseStatWithRank = GE_GameConst.getSkillVal_hackDuration() + GE_GameConst.getSkillVal_hackDurationInc() * (skillRank + 1);

        List<string> sList = new List<string>();

        sList.Add("duration: " + baseStatWithRank);

        return sList;
    }
    public override void init()
    {
        // No target flag or cool-off is set here, so both stay as base.init leaves them.
        base.init();
    }
    public override void executeActiveEffect(Vector3 inLocation, Vector3 screenPosition)
    {
        base.executeActiveEffect(inLocation, screenPosition);

        GE_DynamicForce_BlastWave w = GE_GameMap.instance.spawnBlastWave(heroUnit.transform.position, GE_DynamicForce_BlastWave.ENUM_WaveType.hack);
        // Set right after spawning; at rank 0 the duration is the base value alone.
        w.effectDuration = GE_GameConst.getSkillVal_hackDuration() + GE_GameConst.getSkillVal_hackDurationInc() * skillRank;
    }
}
