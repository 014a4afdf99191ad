using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One wave of a mission: a countdown (initialDelay), a script of GE_WaveEvents run in order, then
/// a lead-out before the wave counts as complete.
/// </summary>
public class GE_MissionWave {
	/// <summary>
	/// 1-based number shown on the HUD.
	/// </summary>
	public int waveNum;
	public float initialDelay;
	public float leadOut;
	
	private List<GE_WaveEvent> _waveEvents = new List<GE_WaveEvent>();
	private int _eventIndex;
	private List<GE_BaseEnemy> _spawnedEnemies = new List<GE_BaseEnemy>();
	
	public List<GE_WaveEvent> getWaveEvents() {
		return _waveEvents;
	}
	
	private bool contentFinished {
		get {
			return _eventIndex >= _waveEvents.Count;
		}
	}
	
	/// <summary>
	/// Counts the delay down first; the script starts on the frame after it reaches 0, and the
	/// lead-out counts down once the script has run out.
	/// </summary>
	public void updateWave(float inDelta) {
		if (initialDelay > 0) {
			initialDelay -= inDelta;
			if (initialDelay < 0) {
				initialDelay = 0;
			}
			return;
		}
		while (!contentFinished && _waveEvents[_eventIndex].updateEvent(inDelta, _spawnedEnemies)) {
			_eventIndex++;
			// The next step starts its own delay from this frame.
			inDelta = 0f;
		}
		if (contentFinished) {
			leadOut -= inDelta;
			if (leadOut < 0) {
				leadOut = 0;
			}
		}
	}
	
	public bool waveComplete() {
		return contentFinished && initialDelay <= 0 && leadOut <= 0;
	}
	
	/// <summary>
	/// True once the script has run out and every enemy it spawned is dead or gone.
	/// </summary>
	public bool allEnemiesKilled() {
		if (!contentFinished) {
			return false;
		}
		foreach (GE_BaseEnemy enemy in _spawnedEnemies) {
			if (enemy != null && !enemy.isDead) {
				return false;
			}
		}
		return true;
	}
	
	/// <summary>
	/// Debug skip: the wave completes at once, leaving unrun steps unrun.
	/// </summary>
	public void skipWaveContent() {
		_eventIndex = _waveEvents.Count;
		initialDelay = 0;
		leadOut = 0;
	}
	
	/// <summary>
	/// Drops every step not yet finished, so the wave completes at once (used when a boss dies).
	/// </summary>
	public void clearWaveContent() {
		_waveEvents.RemoveRange(_eventIndex, _waveEvents.Count - _eventIndex);
		initialDelay = 0;
		leadOut = 0;
	}
	
	/// <summary>
	/// Removes the message steps that have already been shown.
	/// </summary>
	public void clearEarlierMessageEvents() {
		for (int i = _eventIndex-1; i >= 0; i--) {
			if (_waveEvents[i].eventType == GE_WaveEvent.ENUM_EventType.message) {
				_waveEvents.RemoveAt(i);
				_eventIndex--;
			}
		}
	}
	
	public void cleanUp() {
		_waveEvents.Clear();
		_spawnedEnemies.Clear();
		_eventIndex = 0;
	}
}
