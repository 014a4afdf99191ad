using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What a player does and sees: frames run at a fixed step; taps, drags, the wheel and the back
/// key go to the engine's input; the screen is read back as the texts, sprites and objects in a
/// camera's view with their screen positions (the renderer's stand-in). Positions are in pixels,
/// origin bottom left.
/// </summary>
public static class Player
{
	public const float FRAME = 1f / 30f;
	
	/// <summary>
	/// One thing on the screen: kind is "text", "sprite" or "object"; label is the text or the name.
	/// </summary>
	public class Item
	{
		public string kind;
		public string label;
		public Vector3 position;
		
		public override string ToString()
		{
			string shown = kind == "text" ? "\"" + label + "\"" : label;
			return kind + " " + shown + " (" + Mathf.RoundToInt(position.x) + ", " + Mathf.RoundToInt(position.y) + ")";
		}
	}
	
	public static void Frames(int inFrames)
	{
		for(int i = 0; i < inFrames; i++)
			Engine.Step(FRAME);
	}
	
	public static void Wait(float inSeconds)
	{
		Frames(Math.Max(1, Mathf.RoundToInt(inSeconds / FRAME)));
	}
	
	/// <summary>
	/// Presses the mouse at the point and releases it a few frames later.
	/// </summary>
	public static void Tap(float inX, float inY)
	{
		Vector3 p = new Vector3(inX, inY, 0f);
		Input.SetMouse(p, true);
		Frames(3);
		Input.SetMouse(p, false);
		Frames(3);
	}
	
	/// <summary>
	/// Taps the front-most shown text or sprite or object with this text or name; false if none is
	/// shown.
	/// </summary>
	public static bool Tap(string inLabel)
	{
		Item target = null;
		foreach(Item item in Show())
		{
			if(item.label == inLabel && (target == null || item.position.z < target.position.z))
				target = item;
		}
		if(target == null)
			return false;
		Tap(target.position.x, target.position.y);
		return true;
	}
	
	public static void Drag(float inX1, float inY1, float inX2, float inY2)
	{
		Vector3 from = new Vector3(inX1, inY1, 0f);
		Vector3 to = new Vector3(inX2, inY2, 0f);
		Input.SetMouse(from, true);
		Frames(2);
		for(int i = 1; i <= 10; i++)
		{
			Input.SetMouse(Vector3.Lerp(from, to, i / 10f), true);
			Frames(1);
		}
		Input.SetMouse(to, false);
		Frames(3);
	}
	
	public static void Wheel(float inNotches)
	{
		Input.SetScroll(inNotches);
		Frames(3);
	}
	
	/// <summary>
	/// The back key (Escape).
	/// </summary>
	public static void Back()
	{
		Input.SetKey(KeyCode.Escape, true);
		Frames(1);
		Input.SetKey(KeyCode.Escape, false);
		Frames(3);
	}
	
	/// <summary>
	/// The key of the open menu screen, or "" while a screen change is pending.
	/// </summary>
	public static string ScreenKey()
	{
		foreach(MGUIScreenBase screen in UnityEngine.Object.FindObjectsOfType<MGUIScreenBase>())
			return screen.screenKey;
		return "";
	}
	
	/// <summary>
	/// Every shown text, sprite and object in the view of a camera that draws its layer, top to
	/// bottom; hidden and inactive ones are left out.
	/// </summary>
	public static List<Item> Show()
	{
		List<Item> items = new List<Item>();
		foreach(MGBaseObject o in UnityEngine.Object.FindObjectsOfType<MGBaseObject>())
		{
			if(o is MGSubSystem || o is MGCoreSystem || !o.visible)
				continue;
			Item item = new Item();
			if(o is MGSpriteString)
			{
				item.kind = "text";
				item.label = ((MGSpriteString)o).text;
				if(string.IsNullOrEmpty(item.label))
					continue;
			}
			else
			{
				Renderer r = o.GetComponent<Renderer>();
				bool shown = r != null && r.enabled;
				// Units (heroes, enemies, the HQ) draw on child objects: a unit shows while any of
				// its own renderers does, not those of another object inside it.
				if(o is GE_BaseUnit)
					foreach(Renderer c in o.GetComponentsInChildren<Renderer>())
						shown |= c.enabled && c.GetComponentInParent<MGBaseObject>() == o;
				if(!shown)
					continue;
				item.kind = o.spriteData != null ? "sprite" : "object";
				// The framework numbers the names of touch areas that would repeat one ("gBtnClose#2").
				item.label = o.name.Split('#')[0];
			}
			Camera cam = cameraFor(o.gameObject.layer);
			if(cam == null)
				continue;
			// UI objects are placed by their bounds, so a left-aligned text is found at its middle.
			Vector3 centre = cam.orthographic ? new Vector3((o.borderLeft + o.borderRight) * 0.5f, (o.borderTop + o.borderBottom) * 0.5f, o.z) : o.transform.position;
			item.position = cam.WorldToScreenPoint(centre);
			if(item.position.z < cam.nearClipPlane || item.position.z > cam.farClipPlane || item.position.x < 0 || item.position.x > Screen.width || item.position.y < 0 || item.position.y > Screen.height)
				continue;
			items.Add(item);
		}
		items.Sort((a, b) => a.position.y != b.position.y ? b.position.y.CompareTo(a.position.y) : a.position.x.CompareTo(b.position.x));
		return items;
	}
	
	/// <summary>
	/// The active camera of the highest depth that draws the layer, or null.
	/// </summary>
	private static Camera cameraFor(int inLayer)
	{
		Camera found = null;
		foreach(Camera cam in UnityEngine.Object.FindObjectsOfType<Camera>())
		{
			if(cam.enabled && cam.targetTexture == null && (cam.cullingMask & (1 << inLayer)) != 0 && (found == null || cam.depth > found.depth))
				found = cam;
		}
		return found;
	}
}
