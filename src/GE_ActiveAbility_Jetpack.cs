/*
 * Single-rank targeted skill that flies the rocketeer hero to a chosen destination. The hero's
 * useJetpack call decides success. If it returns true the base step runs; if it returns false a
 * message shows and preparation is cancelled.
 */
using UnityEngine;
using System.Collections.Generic;

public class GE_ActiveAbility_Jetpack : GE_BaseActiveAbility
{
    public override string getSkillDescription()
    {
        return "Why walk when you can fly anywhere on the map.";
    }
    public override int getMaxRank()
    {
        return 1;
    }
    public override int getSkillCost(GE_HeroDataFile.ENUM_HeroClass heroClass)
    {
        return 1;
    }

    public override List<string> getStatsListCurrent()
    {
        return null;
    }
    public override List<string> getStatsListNext()
    {
        return null;
    }
    public override void init()
    {
        base.init();
        requiresTarget = true;
        cooloffDuration = 10;
        preppedDescription = "Jetpack --- select destination";
        requiresTarget = true;
    }
    public override void executeActiveEffect(Vector3 inLocation, Vector3 screenPosition)
    {
        // If the hero is not a GE_Hero_Rocketeer, the cast yields null and the method returns
        // without running the base step, showing a message or cancelling preparation.
        GE_Hero_Rocketeer hero = heroUnit as GE_Hero_Rocketeer;
        if (hero != null)
        {
            if (hero.useJetpack(inLocation))
            {
                base.executeActiveEffect(inLocation, screenPosition);
            }
            else
            {
                UI_Screen_Gameplay.instance.setCustomHUDMSG("invalid location", 2);
                cancelPrep();
            }
        }
    }
}
