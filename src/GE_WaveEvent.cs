using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One step of a wave's script. Steps run one after another: each waits its delay after the
/// previous step has finished, then acts. A spawn step finishes when its last enemy is out, a wait
/// step when GE_GameMap reports its condition met; the others finish at once.
/// </summary>
public class GE_WaveEvent {
	public enum ENUM_EventType { spawn, message, engineEvent, waitCondition, deploy }
	
	public ENUM_EventType eventType;
	/// <summary>
	/// Seconds after the previous step finished.
	/// </summary>
	public float delay;
	/// <summary>
	/// The engine event name, or the wait condition name.
	/// </summary>
	public string engineEvent = string.Empty;
	/// <summary>
	/// Message display time, or the engine event's duration.
	/// </summary>
	public float duration;
	public string message = string.Empty;
	public string deployTag = string.Empty;
	
	public string enemyName = string.Empty;
	public int count = 1;
	/// <summary>
	/// Seconds between two spawns of this step.
	/// </summary>
	public float interval = 1f;
	public int pathID;
	
	private float _timer;
	private int _numSpawned;
	
	/// <summary>
	/// Runs the step for one frame. Spawned enemies are added to inSpawned. Returns true once the
	/// step has finished.
	/// </summary>
	public bool updateEvent(float inDelta, List<GE_BaseEnemy> inSpawned) {
		_timer += inDelta;
		if (_timer < delay) {
			return false;
		}
		switch (eventType) {
			case ENUM_EventType.spawn:
				// Several spawns may fall due in one long frame.
				while (_numSpawned < count && _timer >= delay + _numSpawned*interval) {
					GE_BaseEnemy enemy = GE_SubSys_UnitManager.instance.spawnEnemyFromPrefab(OTTTDAssets.instance.getEnemyTransformByLookup(enemyName), pathID);
					if (enemy != null) {
						inSpawned.Add(enemy);
					}
					_numSpawned++;
				}
				return _numSpawned >= count;
			case ENUM_EventType.message:
				UI_Screen_Gameplay.instance.setCustomHUDMSG(message, duration);
				return true;
			case ENUM_EventType.engineEvent:
				GE_GameMap.instance.handleEngineEvent(engineEvent, duration);
				return true;
			case ENUM_EventType.waitCondition:
				return GE_GameMap.instance.getWaitConditionMet(engineEvent);
			case ENUM_EventType.deploy:
				GE_GameMap.instance.handleCustomDeploy(deployTag);
				return true;
		}
		return true;
	}
}
