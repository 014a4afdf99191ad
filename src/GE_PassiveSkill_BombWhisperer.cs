/*
 * Speeds up the recharge of every active ability, by 6% per rank, reapplied on every ongoing call.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Passive: the hero's bomb abilities recharge faster.
/// </summary>
public class GE_PassiveSkill_BombWhisperer : GE_BasePassiveSkill
{
    // Cooloff speed bonus per rank, as a fraction.
    private const float _perRank = 0.06f;

    public GE_PassiveSkill_BombWhisperer()
    {
        hasOnGoingEffect = true;
    }
    public override string getSkillDescription()
    {
        return "Bombs answer sooner. Abilities recharge faster.";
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
        sList.Add("cooloff speed +" + Mathf.Round(_perRank * inRank * 100) + "%");
        return sList;
    }
    public override void applyOngoingEffect(GE_BaseHero inHero)
    {
        foreach(GE_BaseActiveAbility ability in inHero.getActiveAbilities())
        {
            // Assigns the value: rank 5 gives 1 + 0.06 × 5 = 1.3. Blackhat assigns the same field,
            // so when a hero has both skills, the skill applied last decides the value.
            ability.cooloffSpeed = 1 + _perRank * skillRank;
        }
    }
}
