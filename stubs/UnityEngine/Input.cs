// Stand-in for the Unity engine: declarations the missing framework and the host need beyond
// what src/ names directly (input, resource folders, saved preferences, the host's frame loop).
using System;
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
        public static int touchCount { get { throw null; } }
        public static Touch[] touches { get { throw null; } }
        public static Touch GetTouch(int index) { throw null; }
        public static bool multiTouchEnabled { get { throw null; } set { } }
        public static Vector3 mousePosition { get { throw null; } }
        public static Vector2 mouseScrollDelta { get { throw null; } }
        public static bool GetMouseButton(int button) { throw null; }
        public static bool GetMouseButtonDown(int button) { throw null; }
        public static bool GetMouseButtonUp(int button) { throw null; }
        public static float GetAxis(string axisName) { throw null; }
        public static bool GetKeyDown(KeyCode key) { throw null; }
        public static bool GetKey(KeyCode key) { throw null; }
    }
}
