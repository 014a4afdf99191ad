using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A UI intro transition on one object (fade and move in after a delay, or a looping pulse), run
/// on UI time so it plays while game time is frozen. Drawing is not done here, so the object keeps
/// its laid-out position, scale and colours throughout; the item keeps the transition's timing
/// (playing, progress). The static helpers set up preset transitions and a current group, and
/// start them; while _triggerTransitions is false nothing starts, so rebuilt UI appears at once.
/// </summary>
public class UI_Transition_Item : MonoBehaviour
{
	public enum eTriggerType { intro }
	public enum eDir { lt, rt, up }
	
	public static bool _triggerTransitions = true;
	private static List<UI_Transition_Item> _group = new List<UI_Transition_Item>();
	
	public float delay;
	public float duration = 0.3f;
	public Vector2 moveOffset;
	public float fadeFrom;
	public bool pulse;
	public float pulseScale = 1f;
	
	private float _time;
	private bool _playing;
	
	/// <summary>True from Trigger until the transition has run its course (a pulse never ends).</summary>
	public bool playing { get { return _playing; } }
	
	/// <summary>0 before and at the start, 1 once done.</summary>
	public float progress
	{
		get { return duration <= 0 ? 1f : Mathf.Clamp01(_time / duration); }
	}
	
	void Update()
	{
		if (!_playing)
			return;
		_time += MGTime.deltaTimeUI;
		if (!pulse && _time >= duration)
			_playing = false;
	}
	
	public void Trigger(eTriggerType inType)
	{
		if (!_triggerTransitions)
			return;
		_time = -delay;
		_playing = true;
	}
	
	/// <summary>Fade from inFadeFrom alpha and move in from inOffset over inDuration, after inDelay.</summary>
	public void SetFadeMove(float inDelay = 0f, Vector2 inOffset = default, float inDuration = 0.3f, float inFadeFrom = 0f)
	{
		delay = inDelay;
		moveOffset = inOffset;
		duration = inDuration;
		fadeFrom = inFadeFrom;
		pulse = false;
	}
	
	/// <summary>A pulse between scale 1 and inScale every inPeriod seconds, after inDelay.</summary>
	public void SetPulse(float inDelay, float inPeriod, float inScale, float inFadeFrom, bool inLoop)
	{
		delay = inDelay;
		duration = inPeriod;
		pulseScale = inScale;
		fadeFrom = inFadeFrom;
		pulse = inLoop;
	}
	
	private static UI_Transition_Item itemOn(GameObject inObj)
	{
		UI_Transition_Item item = inObj.GetComponent<UI_Transition_Item>();
		return item != null ? item : inObj.AddComponent<UI_Transition_Item>();
	}
	
	#region groups and triggers
	public static void Clear()
	{
		_group.Clear();
	}
	
	public static void Add(GameObject[] inObjs)
	{
		foreach (GameObject go in inObjs)
			_group.Add(itemOn(go));
	}
	
	/// <summary>Fade-moves the group's items in turn, inStagger seconds apart after inDelay.</summary>
	public static void SetGroupFadeMove(float inDelay, float inStagger, Vector2 inOffset, float inDuration, float inFadeFrom)
	{
		for (int i = 0; i < _group.Count; i++)
		{
			if (_group[i] != null)
				_group[i].SetFadeMove(inDelay + i * inStagger, inOffset, inDuration, inFadeFrom);
		}
	}
	
	/// <summary>Starts every transition in inObj's hierarchy.</summary>
	public static void Trigger(GameObject inObj, eTriggerType inType = eTriggerType.intro)
	{
		foreach (UI_Transition_Item item in inObj.transform.GetComponentsInChildren<UI_Transition_Item>(true))
			item.Trigger(inType);
	}
	
	public static void Trigger(params UI_Transition_Item[] inItems)
	{
		foreach (UI_Transition_Item item in inItems)
			item.Trigger(eTriggerType.intro);
	}
	#endregion
	
	#region templates
	public static void SetPulseAnimation(float inPeriod, float inScale, GameObject inObj)
	{
		UI_Transition_Item item = itemOn(inObj);
		item.SetPulse(0, inPeriod, inScale, 1f, true);
		item.Trigger(eTriggerType.intro);
	}
	
	public static void TemplateButton(GameObject inObj, bool inEmphasised = false, float inDelay = 0f)
	{
		itemOn(inObj).SetFadeMove(inDelay, new Vector2(0, inEmphasised ? -20f : -10f), inEmphasised ? 0.45f : 0.3f);
	}
	
	public static void TemplatePanel(params GameObject[] inObjs)
	{
		TemplatePanel(0f, inObjs);
	}
	
	public static void TemplatePanel(float inDelay, params GameObject[] inObjs)
	{
		for (int i = 0; i < inObjs.Length; i++)
			itemOn(inObjs[i]).SetFadeMove(inDelay + i * 0.05f, new Vector2(0, -20f), 0.3f);
	}
	
	public static void TemplatePanelContent(eDir inDir, params GameObject[] inObjs)
	{
		Vector2 offset = inDir == eDir.lt ? new Vector2(-30f, 0) : inDir == eDir.rt ? new Vector2(30f, 0) : new Vector2(0, 30f);
		for (int i = 0; i < inObjs.Length; i++)
			itemOn(inObjs[i]).SetFadeMove(0.1f + i * 0.05f, offset, 0.3f);
	}
	
	public static void TemplateTextSlide(Transform inTransform, float inDuration = 0.3f, float inDelay = 0f)
	{
		itemOn(inTransform.gameObject).SetFadeMove(inDelay, new Vector2(-20f, 0), inDuration);
	}
	#endregion
}
