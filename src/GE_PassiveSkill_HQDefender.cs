using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Passive damage bonus while the hero is near the HQ.
/// </summary>
public class GE_PassiveSkill_HQDefender : GE_BasePassiveSkill
{
    // Damage bonus per rank near the HQ, as a fraction.
    private const float _perRank = 0.06f;
    // Distance from the HQ within which the bonus holds.
    private const float _radius = 500f;
    private bool _isActive;

    public GE_PassiveSkill_HQDefender()
    {
        hasOnGoingEffect = true;
    }
    public override string getSkillDescription()
    {
        return "Home turf. Weapon damage increases near the HQ.";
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
        sList.Add("damage near HQ +" + Mathf.Round(_perRank * inRank * 100) + "%");
        return sList;
    }
    public override void applyInitialEffect(GE_BaseHero inHero)
    {
        _isActive = false;
    }
    public override void applyOngoingEffect(GE_BaseHero inHero)
    {
        GE_HeroCorpHQ hq = GE_SubSys_UnitManager.instance.getHQ();
        bool active = hq != null && Vector3.Distance(hq.transform.position, inHero.transform.position) <= _radius;
        if(active != _isActive)
        {
            _isActive = active;
            inHero.getWPN().addSkillBonus("dmg", (active ? 1 : -1) * _perRank * skillRank);
        }
    }
}
