using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Passive damage bonus for each fallen squadmate.
/// </summary>
public class GE_PassiveSkill_Vengeance : GE_BasePassiveSkill
{
    // Damage bonus per rank for each fallen squadmate, as a fraction.
    private const float _perRank = 0.1f;
    private int _numFallen;
    // Dead heroes leave the unit manager's list, so the squadmates seen alive are kept here.
    private List<GE_BaseUnit> _squad = new List<GE_BaseUnit>();

    public GE_PassiveSkill_Vengeance()
    {
        hasOnGoingEffect = true;
    }
    public override string getSkillDescription()
    {
        return "Avenge the fallen. Weapon damage increases for each fallen squadmate.";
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
        sList.Add("damage per fallen ally +" + Mathf.Round(_perRank * inRank * 100) + "%");
        return sList;
    }
    public override void applyInitialEffect(GE_BaseHero inHero)
    {
        _numFallen = 0;
        _squad.Clear();
    }
    public override void applyOngoingEffect(GE_BaseHero inHero)
    {
        foreach(GE_BaseUnit unit in GE_SubSys_UnitManager.instance.getHeroes())
        {
            if(unit != inHero && !_squad.Contains(unit))
            {
                _squad.Add(unit);
            }
        }
        int fallen = 0;
        foreach(GE_BaseUnit unit in _squad)
        {
            if(unit.isDead)
            {
                fallen++;
            }
        }
        if(fallen != _numFallen)
        {
            inHero.getWPN().addSkillBonus("dmg", (fallen - _numFallen) * _perRank * skillRank);
            _numFallen = fallen;
        }
    }
}
