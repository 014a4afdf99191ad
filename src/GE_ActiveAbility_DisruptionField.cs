/*
 * Targeted active skill that drops a disruption field at the chosen location. The base step runs
 * first. The field is then spawned and given a lifespan of base plus increment times rank, the
 * same formula the tooltip shows.
 */
using UnityEngine;
using System.Collections.Generic;

public class GE_ActiveAbility_DisruptionField : GE_BaseActiveAbility
{
    public override string getSkillDescription()
    {
        return "Enemies within range are slowed and unable to attack.";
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
        float baseStatWithRank = GE_GameConst.getSkillVal_disruptionFieldLifespan() + GE_GameConst.getSkillVal_disruptionFieldLifespanInc() * skillRank;

        List<string> sList = new List<string>();

        sList.Add("duration: " + baseStatWithRank);

        return sList;
    }
    public override List<string> getStatsListNext()
    {
        float baseStatWithRank = GE_GameConst.getSkillVal_disruptionFieldLifespan() + GE_GameConst.getSkillVal_disruptionFieldLifespanInc() * (skillRank + 1);

        List<string> sList = new List<string>();

        sList.Add("duration: " + baseStatWithRank);

        return sList;
    }
    public override void init()
    {
        base.init();
        // The skill needs a location pick before casting; its cool-off of 80 is set after
        // base.init, so it overrides any value set there.
        requiresTarget = true;
        preppedDescription = "DisruptionField --- select location";
        requiresTarget = true;
        cooloffDuration = 80;
    }
    public override void executeActiveEffect(Vector3 inLocation, Vector3 screenPosition)
    {
        base.executeActiveEffect(inLocation, screenPosition);

        // Unlike the mine skills, this one does not validate the location and has no failure
        // branch, so the base step always runs.
        GE_DynamicForce_ConstantField field = GE_GameMap.instance.spawnConstantFieldAtLocation(inLocation, heroUnit, GE_DynamicForce_ConstantField.ENUM_FieldType.disruption);
        field.lifeSpan = GE_GameConst.getSkillVal_disruptionFieldLifespan() + GE_GameConst.getSkillVal_disruptionFieldLifespanInc() * skillRank;
    }
}
