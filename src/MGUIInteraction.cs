using UnityEngine;
using System;

/// <summary>
/// A touch area registered on a screen, and the event handed to its callback. phase is the filter
/// given at registration (all delivers every phase); currentPhase is the phase being delivered.
/// </summary>
public class MGUIInteraction
{
	public enum interactionPhase { all, down, up, upOutside }
	
	public interactionPhase currentPhase;
	public MGBaseObject parentObj;
	public Vector3 screenPosition;
	public string stringVal = "";
	public int intVal = -1;
	
	public interactionPhase phase;
	public Action<MGUIInteraction> callback;
	public SfxItem sfx;
	public Collider collider;
	
	/// <summary>
	/// Delivers inPhase if the filter lets it through; the sound plays on a release over the area.
	/// </summary>
	public void deliver(interactionPhase inPhase, Vector3 inScreenPosition)
	{
		if (phase != interactionPhase.all && phase != inPhase)
			return;
		currentPhase = inPhase;
		screenPosition = inScreenPosition;
		if (inPhase == interactionPhase.up && sfx != null)
			MGSoundManager.instance.playSoundObj(sfx);
		callback(this);
	}
}
