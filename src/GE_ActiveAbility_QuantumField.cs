/*
 * Targeted active skill that spawns a quantum energy field at the chosen location. The field gets
 * a rank-scaled lifespan and the raw rank. The tooltip shows two derived values, damage per second
 * and duration. There is no validation or failure branch, so the base step always runs before the
 * spawn.
 */
using UnityEngine;
using System.Collections.Generic;

public class GE_ActiveAbility_QuantumField : GE_BaseActiveAbility
{
    public override string getSkillDescription()
    {
        return "There's an energy damage party and everyone within range is invited.";
    }
    public override int getMaxRank()
    {
        return 3;
    }
    public override int getSkillCost(GE_HeroDataFile.ENUM_HeroClass heroClass)
    {
        return 9;
    }

    public override List<string> getStatsListCurrent()
    {
        float baseStatWithRank = GE_GameConst.getSkillVal_quantumFieldLifespan() + GE_GameConst.getSkillVal_quantumFieldLifespanInc() * skillRank;
        float dmgWithRank = GE_GameConst.getSkillVal_quantumFieldDMG() + skillRank * GE_GameConst.getSkillVal_quantumFieldDMGInc();

        List<string> sList = new List<string>();

        // The stored damage is multiplied by 60 to show a per-second figure, so a value of 0.5
        // shows "30 damage/sec".
        sList.Add((dmgWithRank*60) + " damage/sec");
        sList.Add("duration: " + baseStatWithRank);

        return sList;
    }
    public override List<string> getStatsListNext()
    {
        float baseStatWithRank = GE_GameConst.getSkillVal_quantumFieldLifespan() + GE_GameConst.getSkillVal_quantumFieldLifespanInc() * (skillRank + 1);
        // Both next-rank values use skillRank + 1 with no check against the maximum rank of 3.
        float dmgWithRank = GE_GameConst.getSkillVal_quantumFieldDMG() + (skillRank + 1) * GE_GameConst.getSkillVal_quantumFieldDMGInc();

        List<string> sList = new List<string>();

        sList.Add((dmgWithRank * 60) + " damage/sec");
        sList.Add("duration: " + baseStatWithRank);

        return sList;
    }
    public override void init()
    {
        base.init();
        requiresTarget = true;
        preppedDescription = "Quantum Field --- select location";
        requiresTarget = true;
        cooloffDuration = 320;
    }
    public override void executeActiveEffect(Vector3 inLocation, Vector3 screenPosition)
    {
        base.executeActiveEffect(inLocation, screenPosition);

        GE_DynamicForce_ConstantField field = GE_GameMap.instance.spawnConstantFieldAtLocation(inLocation, heroUnit, GE_DynamicForce_ConstantField.ENUM_FieldType.quantum);
        field.lifeSpan = GE_GameConst.getSkillVal_quantumFieldLifespan() + GE_GameConst.getSkillVal_quantumFieldLifespanInc() * skillRank;
        // The field receives the rank, not the computed damage; this cast does not pass the damage
        // value itself.
        field.fieldRank = skillRank;
    }
}
