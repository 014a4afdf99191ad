using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Passive heal of the other heroes near the hero.
/// </summary>
public class GE_PassiveSkill_GotBack : GE_BasePassiveSkill
{
    // Heal per second per rank, as a fraction of maximum health.
    private const float _perRank = 0.01f;
    // Reach of the heal.
    private const float _radius = 300f;

    public GE_PassiveSkill_GotBack()
    {
        hasOnGoingEffect = true;
    }
    public override string getSkillDescription()
    {
        return "I got your back. Nearby squadmates regenerate health.";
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
        sList.Add("ally heal " + Mathf.Round(_perRank * inRank * 100) + "%/sec");
        return sList;
    }
    public override void applyOngoingEffect(GE_BaseHero inHero)
    {
        foreach(GE_BaseUnit unit in GE_SubSys_UnitManager.instance.getHeroes())
        {
            if(unit != inHero && !unit.isDead && Vector3.Distance(unit.transform.position, inHero.transform.position) <= _radius)
            {
                unit.heal(_perRank * skillRank * MGTime.deltaTime);
            }
        }
    }
}
