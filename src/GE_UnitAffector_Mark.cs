/// <summary>
/// Marks an enemy so that any soldier or tower with rockets may target it.
/// </summary>
public class GE_UnitAffector_Mark : GE_UnitAffector
{
	public GE_UnitAffector_Mark()
	{
		affectorName = "mark";
	}
}
