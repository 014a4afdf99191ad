using UnityEngine;
using System.Collections.Generic;

public class GE_Main : MonoBehaviour
{
    public static GE_Main instance { get { throw null; } }
    public enum performanceSetting { low, medium, high, extreme }
    public static performanceSetting currentPerformanceSetting { get { throw null; } }
    public static float adsShowInterstitialEverySec { get { throw null; } }
    public System.Collections.IEnumerator LoadData() { throw null; }
    public string iapBackScreen { get { throw null; } set { } }
    public string selectedLevel { get { throw null; } set { } }
    public string getCurrentMap() { throw null; }
    public void setCurrentMap(string inMapName) { }
    public int getLevelNum() { throw null; }
    public void setLevelNum(int inLevelNum) { }
    public int getWorldNum() { throw null; }
    public void startMissionOnSelectedLevel(string inMode) { }
    public bool missionRunning() { throw null; }
    public void missionPass() { }
    public void missionFail() { }
    public void endLevel() { }
    public void closeGame() { }
    public bool isPaused() { throw null; }
    public void pauseGame() { }
    public void resumeGame() { }
    public float baseTimeScale { get { throw null; } set { } }
    public float engineTimeScaleMultiplier { get { throw null; } set { } }
    public float debugTimeScaleMultiplier { get { throw null; } set { } }
    public float pauseTimeScaleMultiplyer { get { throw null; } set { } }
    public void handConsoleCommand_unlocklevels(string[] inArgs) { }
}
