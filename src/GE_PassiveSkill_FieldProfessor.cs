/*
 * A passive skill that only describes itself: it overrides no effect method, and its tooltip
 * builds the XP percent from two game constants, a base multiplier plus a per-rank increment.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Passive mission XP bonus; GE_GameMap applies it from skillRanks when a mission ends.
/// </summary>
public class GE_PassiveSkill_FieldProfessor : GE_BasePassiveSkill
{

    public override string getSkillDescription()
    {
        return "Learning on the job. Every soldier in the squad earns more XP.";
    }
    public override int getMaxRank()
    {
        return 5;
    }
    public override int getSkillCost(GE_HeroDataFile.ENUM_HeroClass heroClass)
    {
        return 3;
    }
    protected override List<string> getStatsList(int inRank)
    {
        List<string> sList = new List<string>();
        // The base term is always added, so rank 0 still shows the base multiplier as a percent.
        sList.Add("xp +" + Mathf.Round((GE_GameConst.getSkillVal_fieldProfessorMultiplier() + GE_GameConst.getSkillVal_fieldProfessorMultiplierInc() * inRank) * 100) + "%");
        return sList;
    }
}
