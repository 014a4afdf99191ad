using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Passive repair of the HQ while the hero is in play.
/// </summary>
public class GE_PassiveSkill_HQGuideAssist : GE_BasePassiveSkill
{
    // HQ repair per second per rank, as a fraction of its maximum health; 0.002 shows as 0.2%/sec.
    private const float _perRank = 0.002f;

    public GE_PassiveSkill_HQGuideAssist()
    {
        hasOnGoingEffect = true;
    }
    public override string getSkillDescription()
    {
        return "Guides the HQ crew. The HQ repairs itself over time.";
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
        sList.Add("HQ repair " + Mathf.Round(_perRank * inRank * 1000) / 10 + "%/sec");
        return sList;
    }
    public override void applyOngoingEffect(GE_BaseHero inHero)
    {
        GE_HeroCorpHQ hq = GE_SubSys_UnitManager.instance.getHQ();
        if(hq != null && !hq.isDead)
        {
            hq.heal(_perRank * skillRank * MGTime.deltaTime);
        }
    }
}
