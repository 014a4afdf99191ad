using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Passive damage bonus while no nearby enemy is attacking a hero.
/// </summary>
public class GE_PassiveSkill_Backstab : GE_BasePassiveSkill
{
    // Damage bonus per rank, as a fraction.
    private const float _perRank = 0.08f;
    // Distance within which an enemy fighting a hero cancels the bonus.
    private const float _radius = 400f;
    private bool _isActive;

    public GE_PassiveSkill_Backstab()
    {
        hasOnGoingEffect = true;
    }
    public override string getSkillDescription()
    {
        return "Strike from the shadows. Weapon damage increases while no nearby enemy is fighting the squad.";
    }
    public override int getMaxRank()
    {
        return 5;
    }
    public override int getSkillCost(GE_HeroDataFile.ENUM_HeroClass heroClass)
    {
        return 3;
    }
    public override List<string> getStatsListCurrent()
    {
        return getStatsList(skillRank);
    }
    public override List<string> getStatsListNext()
    {
        return getStatsList(skillRank + 1);
    }
    private List<string> getStatsList(int inRank)
    {
        List<string> sList = new List<string>();
        sList.Add("damage unseen +" + Mathf.Round(_perRank * inRank * 100) + "%");
        return sList;
    }
    public override void applyInitialEffect(GE_BaseHero inHero)
    {
        _isActive = false;
    }
    public override void applyOngoingEffect(GE_BaseHero inHero)
    {
        bool active = true;
        foreach(GE_BaseUnit unit in GE_SubSys_UnitManager.instance.getEnemies())
        {
            GE_BaseEnemy enemy = unit as GE_BaseEnemy;
            if(enemy != null && !enemy.isDead && enemy.isThreateningHero && Vector3.Distance(enemy.transform.position, inHero.transform.position) <= _radius)
            {
                active = false;
            }
        }
        if(active != _isActive)
        {
            _isActive = active;
            inHero.getWPN().addSkillBonus("dmg", (active ? 1 : -1) * _perRank * skillRank);
        }
    }
}
