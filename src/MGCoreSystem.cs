using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Top-level system: hosts subsystems and UI screens, and polls input every frame. Touches and the
/// mouse (button 0 as a finger, the wheel) become handleDown, handleMoved, handleUp, pinch and
/// wheel calls, with positions in screen pixels. The base handlers hit-test the open screen's
/// touch areas (down, then up or upOutside for the area pressed) and forward moves and the wheel
/// to it; the back key (Escape) calls its goBackHandler.
/// </summary>
public class MGCoreSystem : MGBaseObject
{
	public Camera currentCam;
	protected int _activePanFingerID;
	protected Vector3 _lastInputPosition;
	protected MGUIScreenBase _currentScreen;
	
	private Dictionary<string, MGUIScreenBase> _screens;
	private Dictionary<int, MGUIInteraction> _pressed;
	private Vector3 _lastMousePosition;
	private float _lastPinchDistance = -1;
	
	/// <summary>The custom input shared by this system's screens.</summary>
	internal string customInputVal = "";
	
	public override void init()
	{
		_parentSystem = this;
		_screens = new Dictionary<string, MGUIScreenBase>();
		_pressed = new Dictionary<int, MGUIInteraction>();
		base.init();
	}
	
	#region systems and screens
	/// <summary>
	/// Adds a child object with the component named inClassName, linked here, and calls its init.
	/// </summary>
	public MGSubSystem addSubSystem(string inClassName)
	{
		GameObject go = new GameObject(inClassName);
		go.transform.parent = transform;
		MGSubSystem sub = (MGSubSystem)go.AddComponent(Type.GetType(inClassName));
		sub.linkFrom(this);
		sub.init(this);
		return sub;
	}
	
	/// <summary>
	/// Registers a closed screen under inKey, on a child object named "UI SCREEN " + inKey.
	/// </summary>
	public T addUIScreen<T>(string inKey) where T : MGUIScreenBase
	{
		GameObject go = new GameObject("UI SCREEN " + inKey);
		go.transform.parent = transform;
		go.transform.localPosition = Vector3.zero;
		T screen = go.AddComponent<T>();
		screen.screenKey = inKey;
		screen.linkFrom(this);
		screen.init(this);
		go.SetActive(false);
		_screens[inKey] = screen;
		return screen;
	}
	
	/// <summary>
	/// Closes the open screen and opens the one under dKey. A non-empty customInputVal replaces the
	/// shared custom input; an empty one leaves it. An unknown key is logged and ignored.
	/// </summary>
	public virtual void openUIScreen(string dKey, string customInputVal = "")
	{
		if (dKey == null || !_screens.ContainsKey(dKey))
		{
			Debug.Log("MGCoreSystem > no screen named: " + dKey);
			return;
		}
		if (_currentScreen != null)
			_currentScreen.closeScreen();
		if (!string.IsNullOrEmpty(customInputVal))
			this.customInputVal = customInputVal;
		_pressed.Clear();
		_currentScreen = _screens[dKey];
		_currentScreen.openScreen();
		trackUIScreen(dKey);
	}
	
	protected virtual void trackUIScreen(string screenName)
	{
	}
	#endregion
	
	#region input
	public override void Update()
	{
		if (Input.touchCount > 0)
			pollTouches();
		else
			pollMouse();
		if (Input.GetKeyDown(KeyCode.Escape) && _currentScreen != null)
			_currentScreen.goBackHandler();
	}
	
	private void pollTouches()
	{
		Touch[] touches = Input.touches;
		foreach (Touch t in touches)
		{
			Vector3 pos = new Vector3(t.position.x, t.position.y, 0);
			_lastInputPosition = pos;
			if (t.phase == TouchPhase.Began)
				handleDown(t.fingerId, pos);
			else if (t.phase == TouchPhase.Moved)
				handleMoved(new Vector3(t.deltaPosition.x, t.deltaPosition.y, 0), pos);
			else if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled)
				handleUp(t.fingerId, pos);
		}
		if (touches.Length < 2)
		{
			_lastPinchDistance = -1;
			return;
		}
		Vector3 a = new Vector3(touches[0].position.x, touches[0].position.y, 0);
		Vector3 b = new Vector3(touches[1].position.x, touches[1].position.y, 0);
		float distance = (a - b).magnitude;
		if (_lastPinchDistance >= 0 && distance != _lastPinchDistance)
		{
			// The ratio makes a pinch count the same on any screen height; 1 at 768 pixels.
			float ratio = MGDeviceData.BASE_HEIGHT / Screen.height;
			Vector3 centroid = (a + b) * 0.5f;
			if (distance > _lastPinchDistance)
				handlePinchOpen(distance - _lastPinchDistance, ratio, centroid);
			else
				handlePinchClose(_lastPinchDistance - distance, ratio, centroid);
		}
		_lastPinchDistance = distance;
	}
	
	private void pollMouse()
	{
		Vector3 pos = Input.mousePosition;
		if (Input.GetMouseButtonDown(0))
		{
			_lastInputPosition = pos;
			handleDown(0, pos);
		}
		else if (Input.GetMouseButton(0))
		{
			_lastInputPosition = pos;
			if ((pos - _lastMousePosition).sqrMagnitude > 0)
				handleMoved(pos - _lastMousePosition, pos);
		}
		if (Input.GetMouseButtonUp(0))
		{
			_lastInputPosition = pos;
			handleUp(0, pos);
		}
		_lastMousePosition = pos;
		float wheel = Input.mouseScrollDelta.y;
		if (wheel != 0)
			handleMouseWheel(wheel, pos);
	}
	
	/// <summary>
	/// Delivers down to the open screen's front-most touch area under tPosition, which then waits
	/// for this finger's release. True when an area was hit.
	/// </summary>
	protected virtual bool handleDown(int tID, Vector3 tPosition)
	{
		MGUIInteraction hit = hitTest(tPosition);
		if (hit == null)
			return false;
		_pressed[tID] = hit;
		hit.deliver(MGUIInteraction.interactionPhase.down, tPosition);
		return true;
	}
	
	/// <summary>
	/// Delivers up to the area pressed by this finger when released over it, else upOutside.
	/// </summary>
	protected virtual bool handleUp(int tID, Vector3 tPosition)
	{
		MGUIInteraction pressed;
		if (!_pressed.TryGetValue(tID, out pressed))
			return false;
		_pressed.Remove(tID);
		if (pressed.collider == null)
			return false;
		if (hitTest(tPosition) == pressed)
			pressed.deliver(MGUIInteraction.interactionPhase.up, tPosition);
		else
			pressed.deliver(MGUIInteraction.interactionPhase.upOutside, tPosition);
		return true;
	}
	
	private MGUIInteraction hitTest(Vector3 tPosition)
	{
		if (_currentScreen == null || !_currentScreen.gameObject.activeSelf)
			return null;
		return _currentScreen.hitTest(tPosition);
	}
	
	protected virtual bool handleMoved(Vector3 tVec, Vector3 tPosition)
	{
		return _currentScreen != null && _currentScreen.gameObject.activeSelf && _currentScreen.handleMoved(tVec, tPosition);
	}
	
	/// <summary>wDelta is the wheel movement, one a notch.</summary>
	protected virtual bool handleMouseWheel(float wDelta, Vector3 mousePosition)
	{
		return _currentScreen != null && _currentScreen.gameObject.activeSelf && _currentScreen.handleMouseWheel(wDelta, mousePosition);
	}
	
	/// <summary>
	/// mag is the change of finger distance in pixels, ratio scales it to a 768-pixel screen.
	/// </summary>
	protected virtual bool handlePinchOpen(float mag, float ratio, Vector3 centroid)
	{
		return false;
	}
	
	protected virtual bool handlePinchClose(float mag, float ratio, Vector3 centroid)
	{
		return false;
	}
	#endregion
}
