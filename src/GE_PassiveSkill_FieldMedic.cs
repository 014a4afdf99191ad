/*
 * Passive skill that gives the hero healing for nearby soldiers. On apply it only copies the skill
 * rank into the hero's repairGunMedicLevel; the heal rate shown in the tooltip is not passed on.
 */
using UnityEngine;
using System.Collections.Generic;

public class GE_PassiveSkill_FieldMedic : GE_BasePassiveSkill
{
    public override string getSkillDescription()
    {
        return "Spread the Love by healing nearby soldiers.";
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
        float baseStatWithRank = GE_GameConst.getAbilityVal_fieldMedicHealPBase() + GE_GameConst.getAbilityVal_fieldMedicHealPRankInc() * skillRank;

        List<string> sList = new List<string>();

        // The stored fraction is scaled by 60 and by 100, then truncated to an int, so 0.0005
        // shows "heal 3%/sec" and 0.00055 also shows 3.
        sList.Add("heal " + (int)(baseStatWithRank * 60 * 100) + "%/sec");

        return sList;
    }
    public override List<string> getStatsListNext()
    {
        float baseStatWithRank = GE_GameConst.getAbilityVal_fieldMedicHealPBase() + GE_GameConst.getAbilityVal_fieldMedicHealPRankInc() * (skillRank + 1);

        List<string> sList = new List<string>();

        sList.Add("heal " + (int)(baseStatWithRank * 60 * 100) + "%/sec");

        return sList;
    }
    public override void applyInitialEffect(GE_BaseHero inHero)
    {
        inHero.repairGunMedicLevel = skillRank;
    }
    public override void applyOngoingEffect(GE_BaseHero inHero)
    {
        
    }
}
