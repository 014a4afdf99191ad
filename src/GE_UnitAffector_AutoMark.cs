/// <summary>
/// On a hero: every target it attacks is marked for the mark duration of this rank.
/// </summary>
public class GE_UnitAffector_AutoMark : GE_UnitAffector
{
	public GE_UnitAffector_AutoMark()
	{
		affectorName = "autoMark";
	}

	public override void onAttack(GE_BaseUnit inTarget)
	{
		GE_UnitAffector_Mark mark = new GE_UnitAffector_Mark();
		mark.effectLifespan = GE_GameConst.getSkillVal_markDuration() + effectRank * GE_GameConst.getSkillVal_markDurationInc();
		inTarget.addAffector(mark);
	}
}
