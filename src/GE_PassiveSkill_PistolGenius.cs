/*
 * A passive skill that adds five percent weapon damage per rank under the same "dmg" key that
 * Deadshot uses.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Passive damage bonus on the hero's pistol.
/// </summary>
public class GE_PassiveSkill_PistolGenius : GE_BasePassiveSkill
{
    // Damage bonus per rank, as a fraction.
    private const float _perRank = 0.05f;

    public override string getSkillDescription()
    {
        return "Pistol mastery. Weapon damage increases.";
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
        sList.Add("damage +" + Mathf.Round(_perRank * inRank * 100) + "%");
        // Rank 4 gives 0.05 × 4 × 100 = 20, which is shown as "damage +20%".
        return sList;
    }
    public override void applyInitialEffect(GE_BaseHero inHero)
    {
        // The raw fraction, 0.2 at rank 4, goes to the weapon, scaled by the current skillRank.
        inHero.getWPN().addSkillBonus("dmg", _perRank * skillRank);
    }
}
