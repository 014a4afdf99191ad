/// <summary>
/// Halves incoming damage and returns (rebounderPercent + rank × Inc) of it to the sender.
/// </summary>
public class GE_UnitAffector_FluxReversalShield : GE_UnitAffector
{
	public GE_UnitAffector_FluxReversalShield()
	{
		affectorName = "fluxReversal";
	}

	public override float modifyIncomingDamage(float inDMG, GE_GameConst.dmgType inType, GE_BaseUnit inSource)
	{
		if(inSource != null && !inSource.isDead)
		{
			float returned = inDMG * (GE_GameConst.getSkillVal_rebounderPercent() + effectRank * GE_GameConst.getSkillVal_rebounderPercentInc());
			inSource.dealDamage(returned, inType, _unit);
		}
		return inDMG * 0.5f;
	}
}
