/*
 * Active skill that spawns an anti-reality blast wave centred on the hero. The tooltip and the
 * cast share one formula, base radius plus increment times rank. The cast doubles that value when
 * it sets the wave's maximum radius, and it also hands the wave the current rank.
 */
using UnityEngine;
using System.Collections.Generic;

public class GE_ActiveAbility_AntiRealityBlast : GE_BaseActiveAbility
{
    public override string getSkillDescription()
    {
        return "Random horrible effects on enemies in range, random friendly effects on friends.";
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
        // Radius grows linearly with rank: with a base of 3 and an increment of 0.5, rank 2 shows
        // 4.
        float baseStatWithRank = GE_GameConst.getSkillVal_antiRealityRadius() + GE_GameConst.getSkillVal_antiRealityRadiusInc() * skillRank;

        List<string> sList = new List<string>();
        sList.Add("Blast Radius: " + baseStatWithRank);

        return sList;
    }
    public override List<string> getStatsListNext()
    {
        float baseStatWithRank = GE_GameConst.getSkillVal_antiRealityRadius() + GE_GameConst.getSkillVal_antiRealityRadiusInc() * (skillRank + 1);

        List<string> sList = new List<string>();
        sList.Add("Blast Radius: " + baseStatWithRank);

        return sList;
    }
    public override void init()
    {
        base.init();
    }
    public override void executeActiveEffect(Vector3 inLocation, Vector3 screenPosition)
    {
        base.executeActiveEffect(inLocation, screenPosition);

        GE_DynamicForce_BlastWave w = GE_GameMap.instance.spawnBlastWave(heroUnit.transform.position, GE_DynamicForce_BlastWave.ENUM_WaveType.antiReality);
        // The shown radius is doubled here, so the same example gives a blastRadiusMax of 8.
        w.blastRadiusMax = (GE_GameConst.getSkillVal_antiRealityRadius() + GE_GameConst.getSkillVal_antiRealityRadiusInc() * skillRank) * 2;
        w.effectRank = skillRank;
    }
}
