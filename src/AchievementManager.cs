 /*
  * Keeps one Achievement per enum value in a static singleton and offers one static hook per game
  * event to feed progress to the matching achievements. InitAchievements must run before any hook,
  * because every hook reads instance.achievements directly. Most hooks check locked first. Without
  * that check, SetValue would still accept a higher value after an unlock and run Unlock again,
  * reporting the achievement again and counting it again toward Earn5Achievements. Threshold
  * achievements take a running total through AddValue, or a current total through SetValue, and
  * unlock once that total reaches the maxVal given here.
  */
 using UnityEngine;
using System.Collections.Generic;

public class AchievementManager
{
    private static AchievementManager instance;
    private Dictionary<Achievements, Achievement> achievements;

    /// <summary>
    /// Calling this again replaces the dictionary, so every Achievement is rebuilt and reloads its
    /// saved value.
    /// </summary>
    public static void InitAchievements()
    {
        if(instance == null)
            instance = new AchievementManager();
        
        instance.achievements = new Dictionary<Achievements, Achievement>();
        
        // This counts unlocks of the other achievements; see AchievementEarn5Achievements.
        AddAchievement(Achievements.Earn5Achievements, "earn_achievements_5", 5);
        // It unlocks once AchievementUnlockAllClasses reports a count of 7 or more.
        AddAchievement(Achievements.UnlockAllClasses, "unlock_all_classes", 7);
        AddAchievement(Achievements.MaxOutSingleSkill, "max_out_single_skill");
        AddAchievement(Achievements.OneOnEachSkill, "min_skill_one_each");
        AddAchievement(Achievements.HighDPS, "first_over_1337_damage");
        AddAchievement(Achievements.HighHP, "first_over_3000_health");
        // The level targets compare the hero level itself. At level 12, ReachLevel01, 05 and 10
        // unlock, and ReachLevel20 holds 12 in memory.
        AddAchievement(Achievements.ReachLevel01, "first_level_1");
        AddAchievement(Achievements.ReachLevel05, "first_level_5", 5);
        AddAchievement(Achievements.ReachLevel10, "first_level_10", 10);
        AddAchievement(Achievements.ReachLevel20, "first_level_20", 20);
        AddAchievement(Achievements.ReachLevel50, "first_level_50", 50);
        AddAchievement(Achievements.ReachLevel99, "first_level_99", 99);
        AddAchievement(Achievements.HeroDied, "first_hero_died");
        AddAchievement(Achievements.HeroRevived, "revive_soldier");        
        // The coin targets add up amounts across calls through AddValue.
        AddAchievement(Achievements.TenThousandCoins, "earn_coins_10000", 10000);
        AddAchievement(Achievements.millionCoins, "earn_coins_1000000", 1000000);
        AddAchievement(Achievements.SpentHundThousand, "spend_coins_100000", 100000);
        AddAchievement(Achievements.BuyFirstWeapon, "first_buy_weapon");
        AddAchievement(Achievements.BuyBestWeapon, "buy_weapon_most_expensive");
        AddAchievement(Achievements.KillSharkBoss, "defeat_shark_boss");
        AddAchievement(Achievements.KillKraken, "defeat_kraken");
        AddAchievement(Achievements.KillZombieSharks, "defeat_zombie_sharks");
        AddAchievement(Achievements.TowerUpgrade, "tower_upgraded_full", 3);
        AddAchievement(Achievements.NoTowers, "level_finish_no_tower");
        AddAchievement(Achievements.OnlyRockets, "level_finish_only_rocket_tower");
        AddAchievement(Achievements.NoUpgrades, "level_finish_only_level1_tower");
        AddAchievement(Achievements.HQNearlyDead, "level_finish_hq_health_low");
        AddAchievement(Achievements.HQNotDamaged, "level_finish_hq_health_perfect");
        AddAchievement(Achievements.DeathbeamerUpgrade, "upgrade_deathbeamer_full", 3); 
        AddAchievement(Achievements.SafetyFirst, "level_finish_5_shield_health_emiters");
        AddAchievement(Achievements.Tutorial, "level_finish_second_tutorial");
        // The target is the number of game levels at the moment of this call, read once.
        AddAchievement(Achievements.BeatGame, "game_finish", GE_GameData.getGameLevels().Count);
        AddAchievement(Achievements.First3Stars, "rating_earn_star_3");
        // The star targets compare the total count passed to AchievementCheckStarRatings.
        AddAchievement(Achievements.Some3Stars, "earn_stars_21", 21);
        AddAchievement(Achievements.Lots3Stars, "earn_stars_42", 42);
        AddAchievement(Achievements.All3Stars, "earn_stars_all", 60);
        AddAchievement(Achievements.KillSomeEnemies, "killed_enemies_300", 300);
        AddAchievement(Achievements.KillLotsEnemies, "killed_enemies_9001", 9001);
        AddAchievement(Achievements.WatchedCredits, "credits_watch_automatic_complete");
		// The day targets take totals from AchievementSetDaysPlayed and
		// AchievementSetConsecutiveDay.
		AddAchievement(Achievements.played10Days, "play_game_across_days_10", 10);
		AddAchievement(Achievements.played3DaysInRow, "play_game_continues_days_3", 3);
    }

    /// <summary>
    /// These are the dictionary keys. Every value here is registered in InitAchievements, and
    /// ResetAll relies on that.
    /// </summary>
    public enum Achievements
    {
        Earn5Achievements,
        UnlockAllClasses,
        MaxOutSingleSkill,
        OneOnEachSkill,
        HighDPS,
        HighHP,
        ReachLevel01,
        ReachLevel05,
        ReachLevel10,
        ReachLevel20,
        ReachLevel50,
        ReachLevel99,
        HeroDied,
        HeroRevived,
        TenThousandCoins,
        millionCoins,
        SpentHundThousand,
        BuyFirstWeapon,
        BuyBestWeapon,
        KillSharkBoss,
        KillKraken,
        KillZombieSharks,
        TowerUpgrade,
        NoTowers,
        OnlyRockets,
        NoUpgrades,
        HQNearlyDead,
        HQNotDamaged,
        DeathbeamerUpgrade,
        SafetyFirst,
        Tutorial,
        BeatGame,
        First3Stars,
        Some3Stars,
        Lots3Stars,
        All3Stars,
        KillSomeEnemies,
        KillLotsEnemies,
        WatchedCredits,
		played10Days,
		played3DaysInRow,
    }

    /// <summary>
    /// Dictionary.Add throws if the same type is registered twice.
    /// </summary>
    private static void AddAchievement(Achievements inType, string inID, int inMaxVal = 1)
    {
        instance.achievements.Add(inType, new Achievement(inID, inType, inMaxVal));
    }

    /// <summary>
    /// Opens the platform's list of all achievements through CALVAVEX_ScoresAndAchievements.
    /// </summary>
    public static void ShowAchievements()
    {
        CALVAVEX_ScoresAndAchievements.AchievementsShowAll();
    }

    /// <summary>
    /// Indices 0 to Count-1 are cast to Achievements. This reaches each entry because the enum
    /// values run consecutively from zero and all of them are registered. Each Reset stores 0.
    /// </summary>
    public static void ResetAll()
    {
        for (int i = 0; i < instance.achievements.Count; i++)
            instance.achievements[(Achievements)i].Reset();
    }

    /// <summary>
    /// Achievement.Unlock calls this for every unlock, including the unlock of this achievement.
    /// After the fifth unlock, val reaches 5 and Unlock calls back here. By then locked is false,
    /// so the chain stops.
    /// </summary>
    public static void AchievementEarn5Achievements()
    {
        if (instance.achievements[Achievements.Earn5Achievements].locked)
            instance.achievements[Achievements.Earn5Achievements].AddValue(1);
    }

    /// <summary>
    /// inNumClasses is taken as a count of unlocked classes; 7 unlocks it.
    /// </summary>
    public static void AchievementUnlockAllClasses(int inNumClasses)
    {
        // SetValue ignores a count that is not above the stored one, so the stored count only
        // rises.
        if (instance.achievements[Achievements.UnlockAllClasses].locked)
            instance.achievements[Achievements.UnlockAllClasses].SetValue(inNumClasses);
    }

    public static void AchievementMaxOutSkill()
    {
        if (instance.achievements[Achievements.MaxOutSingleSkill].locked)
            instance.achievements[Achievements.MaxOutSingleSkill].SetValue(1);
    }

    public static void AchievementOneOnEachSkill(GE_HeroDataFile inHeroData)
    {
        // The achievement is set only when skillRanks holds exactly 16 entries; the rank values
        // are not read here.
        if (instance.achievements[Achievements.OneOnEachSkill].locked)
        {
            // check to see if every skill has >= 1
            if (inHeroData.skillRanks.Count != 16)
                return;
            instance.achievements[Achievements.OneOnEachSkill].SetValue(1);
        }

    }

    public static void AchievementHighDPS(float dps)
    {
        // The DPS must be strictly above 1337, so exactly 1337 does not count. HighHP is
        // different: 3000 itself counts there.
        if(instance.achievements[Achievements.HighDPS].locked)
            if (dps > 1337)
                instance.achievements[Achievements.HighDPS].SetValue(1);
    }

    public static void AchievementHighHP(float hp)
    {
        if(instance.achievements[Achievements.HighHP].locked)
            if (hp >= 3000)
                instance.achievements[Achievements.HighHP].SetValue(1);
    }

    public static void AchievementCheckHeroLevel(int inLevel)
    {
        // Every level target is fed the same level. Each target that is still locked keeps the
        // highest level seen so far.
        if (instance.achievements[Achievements.ReachLevel01].locked)
            instance.achievements[Achievements.ReachLevel01].SetValue(inLevel);

        if (instance.achievements[Achievements.ReachLevel05].locked)
            instance.achievements[Achievements.ReachLevel05].SetValue(inLevel);

        if (instance.achievements[Achievements.ReachLevel10].locked)
            instance.achievements[Achievements.ReachLevel10].SetValue(inLevel);

        if (instance.achievements[Achievements.ReachLevel20].locked)
            instance.achievements[Achievements.ReachLevel20].SetValue(inLevel);

        if (instance.achievements[Achievements.ReachLevel50].locked)
            instance.achievements[Achievements.ReachLevel50].SetValue(inLevel);

        if (instance.achievements[Achievements.ReachLevel99].locked)
            instance.achievements[Achievements.ReachLevel99].SetValue(inLevel);
        
    }

    public static void AchievementHeroDied()
    {
        if (instance.achievements[Achievements.HeroDied].locked)
            instance.achievements[Achievements.HeroDied].SetValue(1);
    }

    public static void AchievementHeroRevived()
    {
        if (instance.achievements[Achievements.HeroRevived].locked)
            instance.achievements[Achievements.HeroRevived].SetValue(1);
    }

    public static void AchievementAddToTotalEarnings(int inCoins)
    {
        // The same amount goes to both totals. For example, 4000 and then 7000 coins reach 11000,
        // which unlocks TenThousandCoins (stored as 10000) while millionCoins holds 11000.
        if (instance.achievements[Achievements.TenThousandCoins].locked)
            instance.achievements[Achievements.TenThousandCoins].AddValue(inCoins);

        if (instance.achievements[Achievements.millionCoins].locked)
            instance.achievements[Achievements.millionCoins].AddValue(inCoins);
    }

    public static void AchievementAddToTotalSpendings(int inCoins)
    {
        if (instance.achievements[Achievements.SpentHundThousand].locked)
            instance.achievements[Achievements.SpentHundThousand].AddValue(inCoins);
    }

    public static void AchievementPurchaseWeapon(GE_BaseWeapon inWeapon)
    {
        if (instance.achievements[Achievements.BuyFirstWeapon].locked)
            instance.achievements[Achievements.BuyFirstWeapon].SetValue(1);

        // A weapon counts when its tier is at or above the best tier GE_GameData reports for its
        // weapon class.
        if (instance.achievements[Achievements.BuyBestWeapon].locked)
            if(inWeapon.qualityTier >= GE_GameData.GetBestWeaponTier(inWeapon.weaponClass))
                instance.achievements[Achievements.BuyBestWeapon].SetValue(1);
    }

    public static void AchievementSharkBossDefeated()
    {
        if (instance.achievements[Achievements.KillSharkBoss].locked)
            instance.achievements[Achievements.KillSharkBoss].SetValue(1);
    }

    public static void AchievementKrakenDefeated()
    {
        if (instance.achievements[Achievements.KillKraken].locked)
            instance.achievements[Achievements.KillKraken].SetValue(1);
    }

    public static void AchievementZombieSharksDefeated()
    {
        if (instance.achievements[Achievements.KillZombieSharks].locked)
            instance.achievements[Achievements.KillZombieSharks].SetValue(1);
    }

    public static void AchievementTowerUpgraded(int inLevel)
    {
        // This takes the upgrade level, not a count; a level of 3 or more unlocks it.
        if (instance.achievements[Achievements.TowerUpgrade].locked)
            instance.achievements[Achievements.TowerUpgrade].SetValue(inLevel);
    }

    public static void AchievementTowerAchievements(bool noTowers, bool onlyRockets, bool noUpgrades)
    {
        // Each flag is checked on its own, so one call can unlock all three.
        if (noTowers && instance.achievements[Achievements.NoTowers].locked)
            instance.achievements[Achievements.NoTowers].SetValue(1);

        if (onlyRockets && instance.achievements[Achievements.OnlyRockets].locked)
            instance.achievements[Achievements.OnlyRockets].SetValue(1);

        if (noUpgrades && instance.achievements[Achievements.NoUpgrades].locked)
            instance.achievements[Achievements.NoUpgrades].SetValue(1);
    }

    public static void AchievementHQHealth(float hpPercent)
    {
        // Below 0.1 counts as nearly dead and 1.0 or more counts as undamaged. A value from 0.1 up
        // to just below 1.0 unlocks neither.
        if (instance.achievements[Achievements.HQNearlyDead].locked)
            if (hpPercent < 0.1f)
                instance.achievements[Achievements.HQNearlyDead].SetValue(1);

        if (instance.achievements[Achievements.HQNotDamaged].locked)
            if (hpPercent >= 1.0f)
                instance.achievements[Achievements.HQNotDamaged].SetValue(1);
    }

    public static void AchievementDeathbeamerUpgraded(int inLevel)
    {
        if (instance.achievements[Achievements.DeathbeamerUpgrade].locked)
            instance.achievements[Achievements.DeathbeamerUpgrade].SetValue(inLevel);
    }
    
    public static void AchievementSafetyFirst(List<GE_BaseUnit> inTowers)
    {
        if(instance.achievements[Achievements.SafetyFirst].locked)
        {
            int healthCount = 0;
            int shieldCount = 0;
            // Entries that are not a GE_BaseTower are skipped.
            for(int i = 0; i < inTowers.Count; i++)
            {
                GE_BaseTower tower = inTowers[i] as GE_BaseTower;
                if (tower == null)
                    continue;
                if(tower.towerType == GE_GameConst.towerArchType.shieldEmitter)
                    shieldCount++;
                else if(tower.towerType == GE_GameConst.towerArchType.healthGun)
                    healthCount++;
            }
            
            // The two kinds are not pooled: 3 shield emitters and 2 health guns give no unlock.
            if (healthCount >= 5 || shieldCount >= 5)
                instance.achievements[Achievements.SafetyFirst].SetValue(1);
        }        
    }

    public static void AchievementLevelComplete(int inLevelNumber)
    {
        // Only inLevelNumber 1 counts for Tutorial.
        if (instance.achievements[Achievements.Tutorial].locked)
            if (inLevelNumber == 1)
                instance.achievements[Achievements.Tutorial].SetValue(1);

        // BeatGame stores inLevelNumber + 1. With N game levels, completing level N-1 reaches the
        // target; a lower number after a higher one is ignored.
        if (instance.achievements[Achievements.BeatGame].locked)
            instance.achievements[Achievements.BeatGame].SetValue(inLevelNumber + 1);
    }

    public static void AchievementFirst3StarRating()
    {
        if (instance.achievements[Achievements.First3Stars].locked)
            instance.achievements[Achievements.First3Stars].SetValue(1);
    }

    public static void AchievementCheckStarRatings(int num3Stars)
    {
        // num3Stars is a total, and 21, 42 and 60 unlock the three targets in turn. For example,
        // 30 unlocks Some3Stars and leaves the other two holding 30.
        if (instance.achievements[Achievements.Some3Stars].locked)
            instance.achievements[Achievements.Some3Stars].SetValue(num3Stars);

        if (instance.achievements[Achievements.Lots3Stars].locked)
            instance.achievements[Achievements.Lots3Stars].SetValue(num3Stars);

        if (instance.achievements[Achievements.All3Stars].locked)
            instance.achievements[Achievements.All3Stars].SetValue(num3Stars);
    }

    public static void AchievementKillEnemy()
    {
        // Each kill adds 1 to both counters. The 300th kill unlocks KillSomeEnemies and the 9001st
        // unlocks KillLotsEnemies.
        if (instance.achievements[Achievements.KillSomeEnemies].locked)
            instance.achievements[Achievements.KillSomeEnemies].AddValue(1);

        if (instance.achievements[Achievements.KillLotsEnemies].locked)
            instance.achievements[Achievements.KillLotsEnemies].AddValue(1);
    }

    public static void AchievementWatchedCredits()
    {
        if(instance.achievements[Achievements.WatchedCredits].locked)
            instance.achievements[Achievements.WatchedCredits].SetValue(1);
    }
	
	public static void AchievementSetDaysPlayed(int daysTotal){
		
		// The total only rises; a lower total is ignored.
		if(instance.achievements[Achievements.played10Days].locked)
			instance.achievements[Achievements.played10Days].SetValue(daysTotal);
	}
	
	public static void AchievementSetConsecutiveDay(int daysConsecutive){
		
		// Passing setIfLower lets a lower count replace the stored one: 2 followed by 1 stores 1.
		// The target therefore needs a reported count of 3, whatever was stored before.
		if(instance.achievements[Achievements.played3DaysInRow].locked)
			instance.achievements[Achievements.played3DaysInRow].SetValue(daysConsecutive, true);
	}
}
