/// <summary>
/// Inventory record of an armour piece. Nothing creates armour yet; loading still passes an empty
/// stored string here, which leaves the defaults.
/// </summary>
public class GE_HeroArmour
{
	public int uniqueID;
	public string armourIcon = string.Empty;

	/// <summary>
	/// id|icon, with no '^' (the inventory separator).
	/// </summary>
	public string serialize()
	{
		return uniqueID + "|" + armourIcon;
	}

	public void deserializeData(string inData)
	{
		if (inData == string.Empty)
		{
			return;
		}
		string[] parts = inData.Split('|');
		uniqueID = int.Parse(parts[0]);
		armourIcon = parts[1];
	}
}
