/// <summary>
/// Campaign entry for one level, built in campaign order by GE_GameData.init. prefabName is both
/// the level prefab and the key of the level's star record.
/// </summary>
public class GE_LevelInfo
{
	public enum ENUM_RewardType
	{
		coins
	}

	public string prefabName;
	public string levelDisplayName;
	public string levelDescription;
	public string bulletinMessage;
	/// <summary>
	/// Zero-based campaign index, set by level select and passed to GE_Main.setLevelNum.
	/// </summary>
	public int levelNum;
	public int worldNum;
	public ENUM_RewardType rewardType;
	public int rewardQuantity;
	public string rewardID;
}
