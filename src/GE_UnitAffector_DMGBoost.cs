/// <summary>
/// Weapon damage boost read by the weapon through getAffectorNamed("dmgBoost"); 0.25 is +25%.
/// </summary>
public class GE_UnitAffector_DMGBoost : GE_UnitAffector
{
	public float boostAmount;

	public GE_UnitAffector_DMGBoost()
	{
		affectorName = "dmgBoost";
	}
}
