using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// A UI screen, registered by key and reused across opens. Its content is rebuilt by
/// createScreenArrangement on every open, which then triggers its intro transitions, and destroyed
/// on close. Objects it makes go under it, on the UI layer, at the next z of its z-stack (later
/// objects in front). Touch areas registered with setObjectInteraction are hit-tested by the core
/// system: the front-most area under the finger, decided in x and y, gets the event.
/// </summary>
public class MGUIScreenBase : MGSubSystem
{
	public const float SCREEN_HEIGHT_HALF = 384f;
	private const float Z_STACK_START = -2f;
	private const float Z_STEP = 0.1f;
	
	public string screenKey { get; internal set; }
	public float width;
	public float height;
	public float leftBorder;
	public float rightBorder;
	public float topBorder;
	public float bottomBorder;
	
	protected bool _screenOpen;
	/// <summary>Screen pixels per UI unit.</summary>
	protected float _viewPortScale;
	protected float _zStack;
	protected Dictionary<string, MGUIInteraction> _interactions;
	private int _interactionCount;
	
	#region lifecycle
	/// <summary>
	/// Sets up the layout numbers; builds no content.
	/// </summary>
	public override void init(MGCoreSystem inParentSystem)
	{
		base.init(inParentSystem);
		_interactions = new Dictionary<string, MGUIInteraction>();
		width = MGDeviceData.ratioAdjustedBaseWidth();
		height = SCREEN_HEIGHT_HALF * 2;
		leftBorder = -width * 0.5f;
		rightBorder = width * 0.5f;
		topBorder = SCREEN_HEIGHT_HALF;
		bottomBorder = -SCREEN_HEIGHT_HALF;
		_viewPortScale = Screen.height / height;
		ResetZStack();
	}
	
	public void openScreen()
	{
		_screenOpen = true;
		ResetZStack();
		gameObject.SetActive(true);
		createScreenArrangement();
		UI_Transition_Item.Trigger(gameObject);
	}
	
	protected virtual void createScreenArrangement()
	{
	}
	
	public virtual void closeScreen()
	{
		destructObjects();
		_screenOpen = false;
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Destructs every object this screen made and drops every touch area.
	/// </summary>
	protected override void destructObjects()
	{
		base.destructObjects();
		_interactions.Clear();
	}
	
	public virtual void goBackHandler()
	{
	}
	
	/// <summary>
	/// Pointer movement while a finger is down (tVec in pixels, y up). True means consumed.
	/// </summary>
	public virtual bool handleMoved(Vector3 tVec, Vector3 tPosition)
	{
		return false;
	}
	
	public virtual bool handleMouseWheel(float wDelta, Vector3 mousePosition)
	{
		return false;
	}
	
	public string readCustomInputVal()
	{
		return _parentSystem.customInputVal;
	}
	
	public void setCustomInputVal(string inVal)
	{
		_parentSystem.customInputVal = inVal;
	}
	#endregion
	
	#region z-stack
	public void ResetZStack()
	{
		_zStack = Z_STACK_START;
	}
	
	protected override float nextZ()
	{
		float z = _zStack;
		_zStack -= Z_STEP;
		return z;
	}
	#endregion
	
	#region interaction
	/// <summary>
	/// Registers a touch area from inObj's hit box (addCustomBoxCollider), enlarged by inScale.
	/// </summary>
	public void setObjectInteraction(MGBaseObject inObj, MGUIInteraction.interactionPhase inPhase, Action<MGUIInteraction> inCallback, SfxItem inSfx = null, float inScale = 1f, string stringVal = "", int intVal = -1)
	{
		BoxCollider box = inObj.addCustomBoxCollider();
		if (inScale != 1f)
			box.size = box.size * inScale;
		addInteraction(inObj, box, inPhase, inCallback, inSfx, stringVal, intVal);
	}
	
	/// <summary>
	/// Registers a touch area covering inRect (UI units, world), on a child of inObj so it moves
	/// with it.
	/// </summary>
	public void setObjectInteraction(MGBaseObject inObj, MGUIInteraction.interactionPhase inPhase, Action<MGUIInteraction> inCallback, Rect inRect, SfxItem inSfx = null, string stringVal = "", int intVal = -1)
	{
		GameObject area = new GameObject(inObj.name + "_area");
		area.layer = inObj.gameObject.layer;
		area.transform.parent = inObj.transform;
		area.transform.localPosition = Vector3.zero;
		area.transform.position = new Vector3(inRect.center.x, inRect.center.y, inObj.z);
		
		// Parenting kept the area's world scale at 1, so the box takes the rectangle's own size.
		BoxCollider box = area.AddComponent<BoxCollider>();
		box.size = new Vector3(inRect.width, inRect.height, 1f);
		addInteraction(inObj, box, inPhase, inCallback, inSfx, stringVal, intVal);
	}
	
	/// <summary>
	/// Stores the area under its collider object's name, which is made unique here if another live
	/// area has it; the collider goes on the UI layer unless it is on UIMask.
	/// </summary>
	private void addInteraction(MGBaseObject inObj, BoxCollider inBox, MGUIInteraction.interactionPhase inPhase, Action<MGUIInteraction> inCallback, SfxItem inSfx, string inStringVal, int inIntVal)
	{
		GameObject go = inBox.gameObject;
		if (go.layer != LayerMask.NameToLayer("UIMask"))
			go.layer = LayerMask.NameToLayer("UI");
		if (_interactions.ContainsKey(go.name) && _interactions[go.name].collider != null && _interactions[go.name].collider != inBox)
			go.name = go.name + "#" + (++_interactionCount);
		
		MGUIInteraction interaction = new MGUIInteraction();
		interaction.parentObj = inObj;
		interaction.phase = inPhase;
		interaction.callback = inCallback;
		interaction.sfx = inSfx;
		interaction.stringVal = inStringVal;
		interaction.intVal = inIntVal;
		interaction.collider = inBox;
		_interactions[go.name] = interaction;
	}
	
	/// <summary>
	/// Drops the areas whose object is gone.
	/// </summary>
	public void purgeRedundantInteractions()
	{
		List<string> dead = new List<string>();
		foreach (KeyValuePair<string, MGUIInteraction> pair in _interactions)
		{
			if (pair.Value.collider == null || pair.Value.parentObj == null)
				dead.Add(pair.Key);
		}
		foreach (string key in dead)
			_interactions.Remove(key);
	}
	
	/// <summary>
	/// The front-most (smallest z) live touch area containing the screen point tPosition (pixels),
	/// or null. Inactive objects, disabled colliders and layers other than UI and UIMask are skipped.
	/// </summary>
	internal MGUIInteraction hitTest(Vector3 tPosition)
	{
		float px = tPosition.x / _viewPortScale - rightBorder;
		float py = tPosition.y / _viewPortScale - topBorder;
		int ui = LayerMask.NameToLayer("UI");
		int uiMask = LayerMask.NameToLayer("UIMask");
		MGUIInteraction best = null;
		float bestZ = float.MaxValue;
		foreach (MGUIInteraction interaction in _interactions.Values)
		{
			Collider c = interaction.collider;
			if (c == null || !c.enabled || (c.gameObject.layer != ui && c.gameObject.layer != uiMask) || !c.gameObject.activeInHierarchy)
				continue;
			Bounds b = c.bounds;
			if (Mathf.Abs(px - b.center.x) <= b.extents.x && Mathf.Abs(py - b.center.y) <= b.extents.y && b.center.z < bestZ)
			{
				best = interaction;
				bestZ = b.center.z;
			}
		}
		return best;
	}
	
	/// <summary>
	/// A handler that does nothing, for areas that only block touches.
	/// </summary>
	public void doNothing(MGUIInteraction inInteraction)
	{
	}
	#endregion
	
	#region widgets
	/// <summary>
	/// A rectangular button sprite (default gRectangularBtnA) tinted inBaseColor, scaled, with a
	/// centred label; contracting narrows the frame to the label plus a margin. The button, the
	/// label's container, is named customObj_btnContainer, the name screens look it up by.
	/// </summary>
	public MGBaseObject createLabeledRectangularBtn(string inLabel, Color inBaseColor, Color inLabelColor, bool inContractBtnFrameToLabelBounds = false, float btnScaleX = 1f, float btnScaleY = 1f, string inFont = "", string inSpriteName = "")
	{
		MGBaseObject btn = createSpriteNamed(inSpriteName == "" ? "gRectangularBtnA" : inSpriteName);
		btn.name = "customObj_btnContainer";
		MGMeshUtil.setMeshColorOnGameObject(btn.gameObject, inBaseColor);
		
		MGSpriteString label = createCustomObject<MGSpriteString>("btnLabel");
		label.alignment = MGSpriteString.stringAlignment.center;
		label.vertAlignment = MGSpriteString.stringVerticalAlignment.center;
		label.setString(inLabel, inFont == "" ? OTTTDAssets.font_heading : inFont, inLabelColor);
		label.transform.parent = btn.transform;
		label.LPZ();
		label.lz = -1f;
		
		if (inContractBtnFrameToLabelBounds && btn.baseW > 0)
			btnScaleX = (label.stringWidth + 30f) / btn.baseW;
		scaleButton(btn, label, btnScaleX, btnScaleY);
		return btn;
	}
	
	/// <summary>
	/// A labelled button as wide as inFitTo less inPadding (half as wide with inHalfWidth), its
	/// height scaled by inScaleY, placed on inFitTo as a child.
	/// </summary>
	public MGBaseObject createFittedLabeledRectangularBtn(string inLabel, Color inBaseColor, Color inLabelColor, MGBaseObject inFitTo, bool inHalfWidth = false, float inPadding = 10f, float inScaleY = 1f, string inFont = "", string inSpriteName = "")
	{
		MGBaseObject btn = createLabeledRectangularBtn(inLabel, inBaseColor, inLabelColor, false, 1f, 1f, inFont, inSpriteName);
		MGSpriteString label = btn.GetComponentsInChildren<MGSpriteString>()[0];
		btn.transform.parent = inFitTo.transform;
		btn.LPZ();
		btn.lz = -1f;
		Vector3 parentScale = inFitTo.transform.localScale;
		float targetW = Mathf.Abs(inFitTo.w) * (inHalfWidth ? 0.5f : 1f) - inPadding;
		scaleButton(btn, label, btn.baseW > 0 ? targetW / (btn.baseW * parentScale.x) : 1f, inScaleY / parentScale.y);
		return btn;
	}
	
	/// <summary>
	/// Scales the button frame and scales its label back so the text keeps its size on screen.
	/// </summary>
	private static void scaleButton(MGBaseObject inBtn, MGSpriteString inLabel, float inScaleX, float inScaleY)
	{
		inBtn.transform.localScale = new Vector3(inScaleX, inScaleY, 1f);
		Vector3 total = Vector3.one;
		for (Transform t = inBtn.transform; t != null; t = t.parent)
			total = new Vector3(total.x * t.localScale.x, total.y * t.localScale.y, 1f);
		inLabel.transform.localScale = new Vector3(total.x == 0 ? 1 : 1f / total.x, total.y == 0 ? 1 : 1f / total.y, 1f);
	}
	
	/// <summary>
	/// A skill-point circle showing inValue, scaled by inScale.
	/// </summary>
	public MGBaseObject createSkillCircle(int inValue, float inScale)
	{
		MGBaseObject circle = createSpriteNamed("gSkillPointsCircle");
		MGSpriteString value = createCustomObject<MGSpriteString>("skillCircleValue");
		value.alignment = MGSpriteString.stringAlignment.center;
		value.setString(inValue.ToString(), inValue >= 100 ? OTTTDAssets.font_subHeading : OTTTDAssets.font_heading, Color.white);
		value.transform.parent = circle.transform;
		value.LPZ();
		value.lz = -1f;
		circle.transform.localScale = Vector3.one * inScale;
		return circle;
	}
	
	/// <summary>
	/// A notification circle showing inValue on the top-right corner of inObj, as its child. The
	/// flags have no effect.
	/// </summary>
	public UIO_NotificationCircle setNotificationOnObject(MGBaseObject inObj, int inValue, bool inFlagA, bool inFlagB = false)
	{
		UIO_NotificationCircle circle = createCustomObject<UIO_NotificationCircle>("notificationCircle");
		circle.InitNotificationCircle(inObj, inValue);
		circle.LPZ();
		circle.x = inObj.borderRight;
		circle.y = inObj.borderTop;
		circle.lz = -2f;
		return circle;
	}
	#endregion
}
