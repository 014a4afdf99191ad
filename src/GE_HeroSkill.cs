using System.Collections.Generic;

/// <summary>
/// Common base of passive skills and active abilities. Instances are made by GE_GameData through
/// Activator, so nothing here is abstract; subclasses override what they need.
/// </summary>
public class GE_HeroSkill
{
	/// <summary>
	/// Registry key, copied in on creation; also the key in GE_HeroDataFile.skillRanks.
	/// </summary>
	public string skillName = string.Empty;
	/// <summary>
	/// Trained ranks. Stat formulas use it as is, and skillRank + 1 for the next-rank preview.
	/// </summary>
	public int skillRank;

	public virtual string getSkillDescription()
	{
		return string.Empty;
	}
	public virtual int getMaxRank()
	{
		return 1;
	}
	/// <summary>
	/// Skill points one rank costs; the class lets a shared skill cost differently per class.
	/// </summary>
	public virtual int getSkillCost(GE_HeroDataFile.ENUM_HeroClass inHeroClass)
	{
		return 1;
	}
	/// <summary>
	/// Null means no stat lines for this skill.
	/// </summary>
	public virtual List<string> getStatsListCurrent()
	{
		return getStatsList(skillRank);
	}
	public virtual List<string> getStatsListNext()
	{
		return getStatsList(skillRank + 1);
	}
	/// <summary>
	/// Stat lines at inRank, for the current and next-rank lists; null means none.
	/// </summary>
	protected virtual List<string> getStatsList(int inRank)
	{
		return null;
	}
	/// <summary>
	/// The skill name split from camelCase and upper-cased, e.g. shockWave gives "SHOCK WAVE".
	/// </summary>
	public virtual string getDisplayName()
	{
		return MGTools.ToUpperFromCamelCase(skillName);
	}
	/// <summary>
	/// Sprite in the ui_skillIcons sheet: gSkillIcon and the capitalised name, e.g. gSkillIconShockWave.
	/// </summary>
	public virtual string getSkillIcon()
	{
		return "gSkillIcon" + MGTools.ToSentenceCase(skillName);
	}
	public bool getIsActive()
	{
		return this is GE_BaseActiveAbility;
	}
}
