/// <summary>
/// Damage from the unit's own current target is reduced by dmgReduction (a fraction).
/// </summary>
public class GE_UnitAffector_FrontLine : GE_UnitAffector
{
	public float dmgReduction;

	public GE_UnitAffector_FrontLine()
	{
		affectorName = "frontLine";
	}

	public override float modifyIncomingDamage(float inDMG, GE_GameConst.dmgType inType, GE_BaseUnit inSource)
	{
		if(inSource != null && inSource == _unit.aggressionTarget)
			return inDMG * (1f - dmgReduction);
		return inDMG;
	}
}
