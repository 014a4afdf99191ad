using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A UI intro transition on one object, run on UI time so it plays while game time is frozen.
/// From Trigger the object stands off its place by moveOffset and its meshes' alpha (their vertex
/// colours, as MGMeshUtil tints them) is fadeFrom times their own; after delay, over duration, the
/// offset shrinks to nothing and the alpha comes back. A pulse scales the object from 1 to
/// pulseScale and back over each duration, once or looping. All three go on top of the layout: a
/// move or new scale or tint the game makes meanwhile is kept, and at the end the object is where,
/// as large and as opaque as laid out. Meshes under a child with its own transition are left to
/// it. The static helpers set up preset transitions and a current group, and start them; while
/// _triggerTransitions is false nothing starts and a running transition ends at once, so rebuilt
/// UI appears at once.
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
	public bool loop;
	public float pulseScale = 1f;
	
	private float _time;
	private bool _playing;
	private bool _applied;
	private Vector3 _basePosition;
	private Vector3 _writtenPosition;
	private Vector3 _baseScale;
	private Vector3 _writtenScale;
	private List<Mesh> _meshes = new List<Mesh>();
	private List<Color[]> _ownColors = new List<Color[]>();
	private List<Color[]> _writtenColors = new List<Color[]>();
	
	void Update()
	{
		if (!_playing)
			return;
		_time += MGTime.deltaTimeUI;
		if (!_triggerTransitions || !loop && _time >= duration)
		{
			_playing = false;
			apply(1f);
		}
		else
			apply(_time <= 0 ? 0f : loop ? _time % duration / duration : _time / duration);
	}
	
	/// <summary>
	/// Puts the object at inK of the transition (0 at its start, 1 at its end) on top of its laid-out
	/// place, scale and colours: what changed since the last frame's writing is taken as the new
	/// layout.
	/// </summary>
	private void apply(float inK)
	{
		if (!_applied)
		{
			_applied = true;
			_basePosition = _writtenPosition = transform.localPosition;
			_baseScale = _writtenScale = transform.localScale;
			collectMeshes();
		}
		Vector3 p = transform.localPosition;
		if (!p.Equals(_writtenPosition))
			_basePosition += p - _writtenPosition;
		_writtenPosition = _basePosition + (Vector3)(moveOffset * ((1f - inK) * (1f - inK)));
		transform.localPosition = _writtenPosition;
		
		Vector3 s = transform.localScale;
		if (!s.Equals(_writtenScale))
			_baseScale = s;
		_writtenScale = inK < 1f ? _baseScale * (1f + (pulseScale - 1f) * Mathf.Sin(Mathf.PI * inK)) : _baseScale;
		transform.localScale = _writtenScale;
		
		float alpha = 1f - (1f - fadeFrom) * (1f - inK);
		for (int i = 0; i < _meshes.Count; i++)
		{
			Color[] colors = _meshes[i].colors;
			if (!sameColors(colors, _writtenColors[i]))
				_ownColors[i] = colors;
			colors = (Color[])_ownColors[i].Clone();
			for (int j = 0; j < colors.Length; j++)
				colors[j].a *= alpha;
			_writtenColors[i] = colors;
			_meshes[i].colors = colors;
		}
	}
	
	/// <summary>
	/// The meshes to fade: those in this hierarchy that are not under a child with its own
	/// transition.
	/// </summary>
	private void collectMeshes()
	{
		_meshes.Clear();
		_ownColors.Clear();
		_writtenColors.Clear();
		if (fadeFrom >= 1f)
			return;
		foreach (MeshFilter mf in GetComponentsInChildren<MeshFilter>())
		{
			Transform t = mf.transform;
			while (t != transform && t.GetComponent<UI_Transition_Item>() == null)
				t = t.parent;
			if (t != transform || mf.sharedMesh == null)
				continue;
			Mesh mesh = mf.mesh;
			_meshes.Add(mesh);
			_ownColors.Add(mesh.colors);
			_writtenColors.Add(mesh.colors);
		}
	}
	
	private static bool sameColors(Color[] inA, Color[] inB)
	{
		if (inA.Length != inB.Length)
			return false;
		for (int i = 0; i < inA.Length; i++)
		{
			if (!inA[i].Equals(inB[i]))
				return false;
		}
		return true;
	}
	
	/// <summary>
	/// Starts the transition from its delay and puts the object at its start at once; the object as
	/// laid out is taken now, or kept from the run still going.
	/// </summary>
	public void Trigger(eTriggerType inType)
	{
		if (!_triggerTransitions)
			return;
		_applied &= _playing;
		_time = -delay;
		_playing = true;
		apply(0f);
	}
	
	/// <summary>Fade from inFadeFrom alpha and move in from inOffset over inDuration, after inDelay.</summary>
	public void SetFadeMove(float inDelay = 0f, Vector2 inOffset = default, float inDuration = 0.3f, float inFadeFrom = 0f)
	{
		delay = inDelay;
		moveOffset = inOffset;
		duration = inDuration;
		fadeFrom = inFadeFrom;
		pulseScale = 1f;
		loop = false;
	}
	
	/// <summary>
	/// A pulse from scale 1 to inScale and back over inPeriod seconds, after inDelay, fading in from
	/// inFadeFrom alpha each time.
	/// </summary>
	public void SetPulse(float inDelay, float inScale, float inPeriod, float inFadeFrom, bool inLoop)
	{
		delay = inDelay;
		moveOffset = Vector2.zero;
		duration = inPeriod;
		pulseScale = inScale;
		fadeFrom = inFadeFrom;
		loop = inLoop;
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
		item.SetPulse(0, inScale, inPeriod, 1f, true);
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
