/*
 * Base for passive hero skills; both hooks take the hero and do nothing unless overridden.
 */
using UnityEngine;

public class GE_BasePassiveSkill : GE_HeroSkill
{
    #region fields
    public bool hasOnGoingEffect;
    #endregion

    #region interface
    public virtual void applyInitialEffect(GE_BaseHero inHero)
    {
    }
    public virtual void applyOngoingEffect(GE_BaseHero inHero)
    {

    }
    #endregion
}
