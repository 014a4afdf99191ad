using System.Collections.Generic;

/// <summary>
/// Inventory record of an owned weapon. The 3D weapon is built from prefabName; the record is
/// saved as one '^'-free string in the slot's weapon inventory.
/// </summary>
public class GE_HeroWeapon
{
	public int uniqueID;
	public string prefabName = string.Empty;
	public ENUM_weaponClass weaponClass;
	/// <summary>
	/// First name of the owning hero, or empty when any hero of the class may use it.
	/// </summary>
	public string owner = string.Empty;
	/// <summary>
	/// Bonus ID (GE_GameData weapon bonus table) to its summed amount.
	/// </summary>
	Dictionary<int, int> _bonusEffects = new Dictionary<int, int>();

	/// <summary>
	/// The same bonus ID may be given more than once, so amounts add up.
	/// </summary>
	public void addBonusEffect(int inBonusID, int inAmount)
	{
		int current;
		_bonusEffects.TryGetValue(inBonusID, out current);
		_bonusEffects[inBonusID] = current + inAmount;
	}

	/// <summary>
	/// id|prefab|class|owner|bonusID:amount,... with no '^' (the inventory separator).
	/// </summary>
	public string serialize()
	{
		List<string> bonuses = new List<string>();
		foreach (KeyValuePair<int, int> kvp in _bonusEffects)
		{
			bonuses.Add(kvp.Key + ":" + kvp.Value);
		}
		return uniqueID + "|" + prefabName + "|" + weaponClass + "|" + owner + "|" + string.Join(",", bonuses);
	}

	public void deserializeData(string inData)
	{
		string[] parts = inData.Split('|');
		uniqueID = int.Parse(parts[0]);
		prefabName = parts[1];
		weaponClass = (ENUM_weaponClass)System.Enum.Parse(typeof(ENUM_weaponClass), parts[2]);
		owner = parts[3];
		_bonusEffects.Clear();
		foreach (string bonus in parts[4].Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries))
		{
			string[] pair = bonus.Split(':');
			_bonusEffects[int.Parse(pair[0])] = int.Parse(pair[1]);
		}
	}
}
