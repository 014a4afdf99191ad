/*
 * Tracks one achievement's progress toward maxValue, starting from the value saved under its ID.
 * Progress only rises unless setIfLower is passed. Reaching maxValue clamps the value, saves it,
 * reports the unlock to the platform and counts it toward Earn5Achievements.
 */
using UnityEngine;
 
class Achievement
{
    public string ID;
    public AchievementManager.Achievements type;
    private int val;
    private int maxValue;

    public Achievement(string inID, AchievementManager.Achievements inType, int maxVal = 1)
    {
        ID = inID;
        type = inType;
        val = 0;
        maxValue = maxVal;

        LoadAchievementData();
    }

    public bool locked { get { return val < maxValue; } }
       

    private void LoadAchievementData()
    {
        val = GE_GameData.getAchievementData(ID);
    }

    public void AddValue(int inValue, bool setIfLower = false)
    {
		SetValue((val + inValue));
    }

    public void SetValue(int inValue, bool setIfLower = false)
    {
        // Equal or lower values are ignored here, so AddValue with zero or a negative amount
        // changes nothing.
        if (!setIfLower && inValue <= val)
            return;

        val = inValue;
        if (val >= maxValue)
            Unlock();
    }

    public void Reset()
    {
        val = 0;
        GE_GameData.setAchievementData(ID, val);
    }

    private void Unlock()
    {
        Debug.Log("Achievement, " + type + ", UNLOCKED!");
        // This clamps overshoot: adding coins up to 10500 against 10000 stores 10000. Progress
        // below maxValue is written to storage only by Reset, not on each change.
        val = maxValue;
        GE_GameData.setAchievementData(ID, val);
        TrySendToPlaystore();

        AchievementManager.AchievementEarn5Achievements();
    }

    private void TrySendToPlaystore()
    {
        CALVAVEX_ScoresAndAchievements.AchievementUnlock(ID);
    }	
}
