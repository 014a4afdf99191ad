using UnityEngine;

/// <summary>
/// Key/value storage on PlayerPrefs: three save slots (0..2) whose keys are kept apart by a slot
/// prefix, and global keys shared by all slots. Each slot keeps a list of its keys so that it can
/// be deleted. A missing string reads as "".
/// </summary>
public static class MGLocalStorage
{
	private static int _slot = 0;
	
	public static void setSaveSlot(int inSlot)
	{
		_slot = inSlot;
	}
	
	private static string slotKey(string inKey)
	{
		return "slot" + _slot + "_" + inKey;
	}
	
	private static string globalKey(string inKey)
	{
		return "global_" + inKey;
	}
	
	private static string indexKey
	{
		get { return "slot" + _slot + "__keys"; }
	}
	
	/// <summary>
	/// Adds the key to the current slot's key list (one key a line).
	/// </summary>
	private static void rememberKey(string inKey)
	{
		string index = PlayerPrefs.GetString(indexKey, "");
		if (("\n" + index + "\n").IndexOf("\n" + inKey + "\n") < 0)
			PlayerPrefs.SetString(indexKey, index.Length == 0 ? inKey : index + "\n" + inKey);
	}
	
	/// <summary>
	/// Removes every key of the current slot; other slots and global keys stay.
	/// </summary>
	public static void deleteCurrentSlot()
	{
		string index = PlayerPrefs.GetString(indexKey, "");
		if (index.Length > 0)
		{
			foreach (string key in index.Split('\n'))
				PlayerPrefs.DeleteKey(slotKey(key));
		}
		PlayerPrefs.DeleteKey(indexKey);
	}
	
	public static void saveAll()
	{
		PlayerPrefs.Save();
	}
	
	public static int getInt(string inKey, int inDefault)
	{
		return PlayerPrefs.GetInt(slotKey(inKey), inDefault);
	}
	
	public static void setInt(string inKey, int inVal)
	{
		rememberKey(inKey);
		PlayerPrefs.SetInt(slotKey(inKey), inVal);
	}
	
	public static string getString(string inKey)
	{
		return PlayerPrefs.GetString(slotKey(inKey), "");
	}
	
	public static void setString(string inKey, string inVal)
	{
		rememberKey(inKey);
		PlayerPrefs.SetString(slotKey(inKey), inVal);
	}
	
	public static int getGlobalInt(string inKey, int inDefault)
	{
		return PlayerPrefs.GetInt(globalKey(inKey), inDefault);
	}
	
	public static void setGlobalInt(string inKey, int inVal)
	{
		PlayerPrefs.SetInt(globalKey(inKey), inVal);
	}
	
	public static float getGlobalFloat(string inKey, float inDefault)
	{
		return PlayerPrefs.GetFloat(globalKey(inKey), inDefault);
	}
	
	public static void setGlobalFloat(string inKey, float inVal)
	{
		PlayerPrefs.SetFloat(globalKey(inKey), inVal);
	}
}
