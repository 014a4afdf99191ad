/*
 * Holds the queue of waves for the loaded mission and runs only the front wave each frame while
 * the mission state is running. A wave that reports completion is cleaned up and removed from the
 * front, and the wave counter advances. The hurry, skip and leadout methods act on the same front
 * entry, and the wave number shown in the gameplay UI is only pushed when it changes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml.Schema;

public class GE_SubSys_MissionManager:MGSubSystem {
	private static GE_SubSys_MissionManager _instance;
	
	public int startingCash;
	private List<GE_MissionWave> _missionWaves;
	private int _totalWaves;
	
	public enum	missionState{suspended, running, passed, failed};
	private missionState _currentMissionState;
	
	/// <summary>
	/// -1 never matches a real wave number, so the first update after clearing always refreshes the
	/// UI.
	/// </summary>
	private int _displayedCurrentWave = -1;
	private int _displayedTotalWaves = -1;
	
	private int _currentWave = -1;
	
	public GE_SubSys_MissionManager()
	{
		
	}
	
	public override void init(MGCoreSystem inParentSystem)
	{
		_instance = this;
		_missionWaves = new List<GE_MissionWave>();
	}
	
	#region instance structure------------------------------------------
	public static GE_SubSys_MissionManager instance
	{
		get
		{
			return _instance;
		}
	}
	#endregion------------------------------------------------------
	
	public float displayedCurrentWave{
		get{
			return _displayedCurrentWave;
		}
	}
	
	public int totalWaves{
		get{
			return _totalWaves;
		}
	}
	
	public int currentWave{
		get{
			return _currentWave;
		}
	}
	
	public float currentWaveDelay{
		get{
			if (_missionWaves.Count > 0){
				return _missionWaves[0].initialDelay;
			}
			return 0;
		}
	}
	
	public float currentWaveLeadout{
		get{
			if (_missionWaves.Count > 0){
				return _missionWaves[0].leadOut;
			}
			return 0;
		}
	}

	/// <summary>
	/// Scans every remaining wave, not just the current one, for an engine event named
	/// latentTechUnlock.
	/// </summary>
	public bool currentMissionHasLatentTechUnlockEvent(){
		foreach (GE_MissionWave wave in _missionWaves){
			foreach (GE_WaveEvent waveEvent in wave.getWaveEvents()){
				if (waveEvent.eventType == GE_WaveEvent.ENUM_EventType.engineEvent){
					if (waveEvent.engineEvent == "latentTechUnlock"){
						return true;
					}
				}
			}
		}
		return false;
	}
	
	public void hurryWave(){
		MGSoundManager.instance.playSoundObj(OTTTDAssets.sfx.sfx_bringItOn);
		if (_missionWaves.Count > 0){
			// The bonus is five per second of delay left, capped at 300. A delay of 40 gives 200,
			// and a delay of 100 gives 300.
			GE_GameMap.instance.giveBuildMoney((int)Mathf.Min(currentWaveDelay*5, 300));
			_missionWaves[0].initialDelay = 0;
		}
	}
	
	public bool currentWaveEnemiesKilled(){
		if (_missionWaves.Count > 0){
			return _missionWaves[0].allEnemiesKilled();
		}
		return false;
	}
	
	public void skipWaveLeadout(){
		if (_missionWaves.Count > 0){
			_missionWaves[0].leadOut = 0;
		}
	}
	
	public void clearEarlierMessageEvents(){
		// Completed waves are removed from the front, so the active wave is always index 0.
		if (_missionWaves.Count > 0){
			if (_currentWave != -1 && _missionWaves[0] != null){
				_missionWaves[0].clearEarlierMessageEvents();
			}
		}
	}
	
	private void updateWaveNumDisplay(int inCurrentWave, int inTotalWaves){
		if (_displayedCurrentWave != inCurrentWave || _displayedTotalWaves != inTotalWaves){
			_displayedCurrentWave = inCurrentWave;
			_displayedTotalWaves = inTotalWaves;
			UI_Screen_Gameplay.instance.updateWaveNum(_displayedCurrentWave, _displayedTotalWaves);
		}
	}
	
	public List<GE_MissionWave> getWaves(){
		return _missionWaves;
	}
	
	public void clearMissionData(){
		_missionWaves.Clear();
		_totalWaves = 0;
		_displayedCurrentWave = -1;
		_displayedTotalWaves = -1;
	}
	
	public missionState getMissionState(){
		return _currentMissionState;
	}
	
	public bool missionIsRunning{
		get{
			return _currentMissionState == missionState.running;
		}
	}
	
	public void setMissionState(missionState inMissionState){
		_currentMissionState = inMissionState;
	}
	
	#region debug methods-----------------------------------------------
	
	public void waveSkip(){
		if (_missionWaves.Count > 0){
			_missionWaves[0].skipWaveContent();
		}
	}
	
	public void clearRemainingWaves(){
		Debug.Log("clearing remaining waves");
		foreach (GE_MissionWave wave in _missionWaves){
			wave.clearWaveContent();
		}
		Debug.Log("_missionWaves.Count: " + _missionWaves.Count);
	}
	#endregion----------------------------------------------------------

	
	
	/// <summary>
	/// Waves are appended to whatever is already queued, and _totalWaves keeps counting from its
	/// current value. clearMissionData resets both.
	/// </summary>
	public void loadMission(string missionName){
		_currentWave = 0;
		GE_MissionLoader loader = new GE_MissionLoader();
		foreach (GE_MissionWave wave in loader.loadMission(missionName)){
			_missionWaves.Add(wave);
			_totalWaves++;
		}
		startingCash = loader.startingCash;
	}
	
	public void beginMission(){
		setMissionState(missionState.running);
	}
	
	public override void Update(){
		switch (_currentMissionState){
		case missionState.running:
			if (_missionWaves.Count > 0){
				
				// While the front wave is still in its initial delay, the previous number is
				// shown, floored at 0. Wave 1 with delay left therefore shows 0.
				int newCurrentWaveDisplayed = _missionWaves[0].waveNum;
				if (_missionWaves[0].initialDelay > 0){
					newCurrentWaveDisplayed--;
				}
				if (newCurrentWaveDisplayed < 0){
					newCurrentWaveDisplayed = 0;
				}
				updateWaveNumDisplay(newCurrentWaveDisplayed, _totalWaves);

				_missionWaves[0].updateWave(MGTime.deltaTime);
				
				if (_missionWaves[0].waveComplete()){
					_missionWaves[0].cleanUp();
					_missionWaves.RemoveAt(0);
					_currentWave ++;
				}
			}else{
				// With the queue empty, the display shows the total as the current wave, for
				// example 10 of 10.
				updateWaveNumDisplay(_totalWaves, _totalWaves);
			}
		break;
		}
	}
}
