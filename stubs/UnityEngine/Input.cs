// Stand-in for the Unity engine: input that the host sets before each Engine.Step (touches, the
// mouse, the wheel and keys). A press or release shows as Down/Up in the first frame after it.
using System;
using System.Collections.Generic;
namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum KeyCode { None, Escape, Menu }
	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}
	public static class Input
	{
		private static Touch[] _touches = new Touch[0];
		private static Vector3 _mouse;
		private static bool _button, _wasButton;
		private static float _scroll;
		private static HashSet<KeyCode> _keys = new HashSet<KeyCode>(), _wasKeys = new HashSet<KeyCode>();

		/// <summary>Host: the mouse position (pixels, origin bottom left) and whether button 0 is held.</summary>
		public static void SetMouse(Vector3 inPosition, bool inButton0) { _mouse = inPosition; _button = inButton0; }
		/// <summary>Host: the wheel movement of the next frame.</summary>
		public static void SetScroll(float inDelta) { _scroll = inDelta; }
		/// <summary>Host: whether a key is held.</summary>
		public static void SetKey(KeyCode inKey, bool inDown)
		{
			if(inDown) _keys.Add(inKey);
			else _keys.Remove(inKey);
		}

		public static int touchCount { get { return _touches.Length; } }
		public static Touch[] touches { get { return (Touch[])_touches.Clone(); } }
		public static Touch GetTouch(int index) { return _touches[index]; }
		public static Vector3 mousePosition { get { return _mouse; } }
		public static Vector2 mouseScrollDelta { get { return new Vector2(0f, _scroll); } }
		public static bool GetMouseButton(int button) { return button == 0 && _button; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && _button && !_wasButton; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !_button && _wasButton; }
		public static bool GetKeyDown(KeyCode key) { return _keys.Contains(key) && !_wasKeys.Contains(key); }

		internal static void EndFrame()
		{
			_wasButton = _button;
			_wasKeys = new HashSet<KeyCode>(_keys);
			_scroll = 0f;
			_touches = new Touch[0];
		}

		internal static void Clear()
		{
			_mouse = Vector3.zero;
			_button = false;
			_keys.Clear();
			EndFrame();
		}
	}
}
