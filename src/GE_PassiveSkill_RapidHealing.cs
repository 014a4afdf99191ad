/*
 * A passive skill that heals the hero through its ongoing effect, scaled by elapsed game time, at
 * one percent of maximum health per second per rank.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Passive health regeneration.
/// </summary>
public class GE_PassiveSkill_RapidHealing : GE_BasePassiveSkill
{
    // Heal per second per rank, as a fraction of maximum health.
    private const float _perRank = 0.01f;

    public GE_PassiveSkill_RapidHealing()
    {
        hasOnGoingEffect = true;
    }
    public override string getSkillDescription()
    {
        return "Fast metabolism. Health regenerates over time.";
    }
    public override int getMaxRank()
    {
        return 5;
    }
    public override int getSkillCost(GE_HeroDataFile.ENUM_HeroClass heroClass)
    {
        return 2;
    }
    protected override List<string> getStatsList(int inRank)
    {
        List<string> sList = new List<string>();
        sList.Add("heal " + Mathf.Round(_perRank * inRank * 100) + "%/sec");
        return sList;
    }
    public override void applyOngoingEffect(GE_BaseHero inHero)
    {
        // Scaling by MGTime.deltaTime makes the rate per second. For example, rank 3 with a 0.02 s
        // frame passes 0.03 × 0.02 = 0.0006 to heal.
        inHero.heal(_perRank * skillRank * MGTime.deltaTime);
    }
}
