using System;
using System.Collections.Generic;

/// <summary>
/// Persistent record of one hero: class, name, XP, trained skills, loadout and death. It is saved
/// as one string per team slot by GE_GameData.dataSave_heroTeam.
/// </summary>
public class GE_HeroDataFile
{
	/// <summary>
	/// Classes are 0 to 6 in this order; callers loop over them by int and store flags by value,
	/// so the order must not change. UNUSED marks "no class".
	/// </summary>
	public enum ENUM_HeroClass
	{
		assault,
		bombardier,
		engineer,
		recon,
		rocketeer,
		saboteur,
		scientist,
		UNUSED
	}

	/// <summary>
	/// Weapon family and level 1 health of each class, indexed by class value.
	/// </summary>
	static readonly ENUM_weaponClass[] _classWeapons = { ENUM_weaponClass.heavy, ENUM_weaponClass.mortar, ENUM_weaponClass.machineGun, ENUM_weaponClass.sniper, ENUM_weaponClass.rocketLauncher, ENUM_weaponClass.pistol, ENUM_weaponClass.pistol };
	static readonly float[] _classHealth = { 800, 650, 600, 500, 650, 550, 450 };
	const float _healthPerLevel = 40;
	const int _skillPointsPerLevel = 2;
	/// <summary>
	/// A dead hero comes back by itself after this many minutes per hero level. Reviving sooner
	/// costs one gem per started block of _reviveMinutesPerGem minutes still to wait.
	/// </summary>
	const double _reviveMinutesPerLevel = 5;
	const double _reviveMinutesPerGem = 10;

	public string heroName = string.Empty;
	public ENUM_HeroClass heroClass;
	/// <summary>
	/// Key in the team dictionary; -1 until addHeroToTeam assigns one.
	/// </summary>
	public int teamIndex = -1;
	public int xp;
	public int xpAtStartOfMission;
	public string equippedAbilityID_A = string.Empty;
	public string equippedAbilityID_B = string.Empty;
	/// <summary>
	/// Inventory keys; -1 means nothing equipped.
	/// </summary>
	public int equippedWpnID = -1;
	public int equippedArmourID = -1;
	public bool _diedDuringMission;
	/// <summary>
	/// Trained skills and abilities by name. A hero has an entry only for what it owns.
	/// </summary>
	public Dictionary<string, GE_HeroSkill> skillRanks = new Dictionary<string, GE_HeroSkill>();

	int _spentSkillPoints;
	/// <summary>
	/// UTC time the hero comes back to life; in the past (MinValue) while alive.
	/// </summary>
	DateTime _reviveTime = DateTime.MinValue;

	/// <summary>
	/// Level L covers xpLookupTable[L-1] up to below xpLookupTable[L]; the cap is 99.
	/// </summary>
	public int HeroLevel
	{
		get
		{
			int level = 1;
			while (level < 99 && xp >= GE_GameData.xpLookupTable[level])
			{
				level++;
			}
			return level;
		}
	}
	public int getHeroLevel()
	{
		return HeroLevel;
	}
	public void giveXP(int inXP)
	{
		xp += inXP;
	}
	/// <summary>
	/// XP at which level inLevel + 1 begins, so getXpFromLevel(L - 1) is where level L starts.
	/// </summary>
	public float getXpFromLevel(int inLevel)
	{
		return GE_GameData.xpLookupTable[inLevel];
	}
	/// <summary>
	/// 0..1 through the current level; 1 at the level cap.
	/// </summary>
	public float calculateProgressToNextLevel()
	{
		int level = HeroLevel;
		if (level >= 99)
		{
			return 1;
		}
		return (xp - getXpFromLevel(level - 1)) / (getXpFromLevel(level) - getXpFromLevel(level - 1));
	}
	/// <summary>
	/// Maximum health: the class's level 1 value plus a fixed amount per level.
	/// </summary>
	public float getHeroHealth()
	{
		return _classHealth[(int)heroClass] + _healthPerLevel * (HeroLevel - 1);
	}
	public string getPortraitSprite()
	{
		return "gHeroCellPortrait" + MGTools.ToSentenceCase(heroClass.ToString());
	}

	/// <summary>
	/// Adds one rank, creating the skill from the registry on first use; a new active ability
	/// goes into the first empty ability slot. inPointCost is what the rank costs in skill points,
	/// -1 for the skill's own cost (a new hero's first ability comes free with 0). A skill at max
	/// rank is left as it is; reaching max rank by paid training earns the max-out achievement.
	/// Returns the rank after training.
	/// </summary>
	public int addSkillBySkillName(string inSkillName, int inPointCost = -1)
	{
		GE_HeroSkill skill;
		if (!skillRanks.TryGetValue(inSkillName, out skill))
		{
			skill = createSkill(inSkillName);
			if (skill == null)
			{
				return 0;
			}
			skillRanks.Add(inSkillName, skill);
			if (skill.getIsActive())
			{
				if (equippedAbilityID_A == string.Empty)
				{
					equippedAbilityID_A = inSkillName;
				}
				else if (equippedAbilityID_B == string.Empty)
				{
					equippedAbilityID_B = inSkillName;
				}
			}
		}
		if (skill.skillRank >= skill.getMaxRank())
		{
			return skill.skillRank;
		}
		_spentSkillPoints += inPointCost < 0 ? skill.getSkillCost(heroClass) : inPointCost;
		skill.skillRank++;
		if (inPointCost != 0 && skill.skillRank == skill.getMaxRank())
		{
			AchievementManager.AchievementMaxOutSkill();
		}
		return skill.skillRank;
	}
	static GE_HeroSkill createSkill(string inSkillName)
	{
		GE_HeroSkill skill = GE_GameData.getActiveAbilityByName(inSkillName);
		if (skill == null)
		{
			skill = GE_GameData.getPassiveSkillByName(inSkillName, true);
		}
		return skill;
	}
	/// <summary>
	/// Points earned by the current level minus points spent on training.
	/// </summary>
	public int getNumUnspentSkillPoints()
	{
		return getNumUnspentSkillPointsByLevel(HeroLevel);
	}
	/// <summary>
	/// Unspent points the hero would have at inLevel: _skillPointsPerLevel for each level past 1.
	/// </summary>
	public int getNumUnspentSkillPointsByLevel(int inLevel)
	{
		return _skillPointsPerLevel * (inLevel - 1) - _spentSkillPoints;
	}
	public GE_BaseActiveAbility getEquippedAbilityA()
	{
		return getOwnAbility(equippedAbilityID_A);
	}
	public GE_BaseActiveAbility getEquippedAbilityB()
	{
		return getOwnAbility(equippedAbilityID_B);
	}
	GE_BaseActiveAbility getOwnAbility(string inName)
	{
		GE_HeroSkill skill;
		skillRanks.TryGetValue(inName, out skill);
		return skill as GE_BaseActiveAbility;
	}

	public string getWeaponPrefabName()
	{
		GE_HeroWeapon weapon = GE_GameData.getWeaponByID(equippedWpnID);
		return weapon == null ? string.Empty : weapon.prefabName;
	}
	/// <summary>
	/// No armour can be owned yet, so every hero wears its class suit; this is its armour set key.
	/// </summary>
	public string getArmourPrefabName()
	{
		return heroClass.ToString();
	}
	public bool checkWeaponClassCompatible(ENUM_weaponClass inClass)
	{
		return heroClass != ENUM_HeroClass.UNUSED && _classWeapons[(int)heroClass] == inClass;
	}

	/// <summary>
	/// True from killHero until ReviveHero or until the revive time has passed.
	/// </summary>
	public bool IsDead
	{
		get { return DateTime.UtcNow < _reviveTime; }
	}
	/// <summary>
	/// Negative once the revive time has passed.
	/// </summary>
	public TimeSpan TimeTillRevived
	{
		get { return _reviveTime - DateTime.UtcNow; }
	}
	/// <summary>
	/// Marks the hero dead in the current mission, starts its revive timer and earns the
	/// first-death achievement.
	/// </summary>
	public void killHero()
	{
		AchievementManager.AchievementHeroDied();
		_diedDuringMission = true;
		_reviveTime = DateTime.UtcNow.AddMinutes(_reviveMinutesPerLevel * HeroLevel);
	}
	/// <summary>
	/// Gems to revive now: one per started _reviveMinutesPerGem minutes left, 0 once the timer is
	/// over (so the timed revive is free).
	/// </summary>
	public int GetReviveCost()
	{
		if (!IsDead)
		{
			return 0;
		}
		return (int)Math.Ceiling(TimeTillRevived.TotalMinutes / _reviveMinutesPerGem);
	}
	public void ReviveHero()
	{
		_reviveTime = DateTime.MinValue;
	}
	/// <summary>
	/// Back to a fresh hero of the same class and name: no XP, only the free first ability.
	/// </summary>
	public void resetHero()
	{
		xp = 0;
		_spentSkillPoints = 0;
		skillRanks.Clear();
		equippedAbilityID_A = string.Empty;
		equippedAbilityID_B = string.Empty;
		addSkillBySkillName(GE_GameData.GetFirstAbilityName(heroClass), 0);
	}

	/// <summary>
	/// name|class|xp|abilityA|abilityB|weaponID|armourID|spentPoints|reviveTicks|skill:rank,...
	/// teamIndex is left out: loading gives each hero the index of the slot it is stored in.
	/// </summary>
	public string serialize()
	{
		List<string> skills = new List<string>();
		foreach (KeyValuePair<string, GE_HeroSkill> kvp in skillRanks)
		{
			skills.Add(kvp.Key + ":" + kvp.Value.skillRank);
		}
		return heroName + "|" + heroClass + "|" + xp + "|" + equippedAbilityID_A + "|" + equippedAbilityID_B + "|" + equippedWpnID + "|" + equippedArmourID + "|" + _spentSkillPoints + "|" + _reviveTime.Ticks + "|" + string.Join(",", skills);
	}
	/// <summary>
	/// Skills whose name is no longer registered are dropped.
	/// </summary>
	public void deserializeData(string inData)
	{
		string[] parts = inData.Split('|');
		heroName = parts[0];
		heroClass = (ENUM_HeroClass)Enum.Parse(typeof(ENUM_HeroClass), parts[1]);
		xp = int.Parse(parts[2]);
		equippedAbilityID_A = parts[3];
		equippedAbilityID_B = parts[4];
		equippedWpnID = int.Parse(parts[5]);
		equippedArmourID = int.Parse(parts[6]);
		_spentSkillPoints = int.Parse(parts[7]);
		_reviveTime = new DateTime(long.Parse(parts[8]), DateTimeKind.Utc);
		skillRanks.Clear();
		foreach (string entry in parts[9].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
		{
			string[] pair = entry.Split(':');
			GE_HeroSkill skill = createSkill(pair[0]);
			if (skill != null)
			{
				skill.skillRank = int.Parse(pair[1]);
				skillRanks.Add(pair[0], skill);
			}
		}
	}
}
