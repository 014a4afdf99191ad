// Stand-in for the Unity engine: objects, game objects, components and behaviours. A destroyed
// object compares equal to null and is false as a bool, as in the engine.
using System;
using System.Collections;
using System.Collections.Generic;
namespace UnityEngine
{
	public class Object
	{
		internal string _name = "";
		internal bool _destroyed;

		/// <summary>A component shares its game object's name.</summary>
		public string name
		{
			get { return this is Component c && c._gameObject is not null ? c._gameObject._name : _name; }
			set
			{
				if(this is Component c && c._gameObject is not null) c._gameObject._name = value;
				else _name = value;
			}
		}

		/// <summary>Destroyed at the end of the current frame.</summary>
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		/// <summary>Destroyed at the end of the frame once t seconds of game time have passed.</summary>
		public static void Destroy(Object obj, float t) { if(obj is not null) Engine.DestroyLater(obj, t); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Prefab.Copy(original, position, rotation); }

		/// <summary>Every live component (or game object) of the type on an active game object.</summary>
		public static T[] FindObjectsOfType<T>() where T : Object { return Engine.Find(typeof(T)).ConvertAll(o => (T)o).ToArray(); }

		private static bool IsNull(Object o) { return o is null || o._destroyed; }
		public static implicit operator bool(Object exists) { return !IsNull(exists); }
		public static bool operator ==(Object x, Object y)
		{
			bool xn = IsNull(x), yn = IsNull(y);
			return xn || yn ? xn && yn : ReferenceEquals(x, y);
		}
		public static bool operator !=(Object x, Object y) { return !(x == y); }
		public override bool Equals(object other) { return other is Object o ? this == o : other is null && _destroyed; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		internal Object ShallowCopy() { return (Object)MemberwiseClone(); }
	}

	public class Component : Object
	{
		internal GameObject _gameObject;

		public Transform transform { get { return _gameObject?._components[0] as Transform; } }
		public GameObject gameObject { get { return _gameObject; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public T GetComponent<T>() { return _gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return _gameObject.GetComponent(type); }
		public T[] GetComponentsInChildren<T>() { return _gameObject.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return _gameObject.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { for(Transform t = transform; t != null; t = t.parent) { T c = t.GetComponent<T>(); if(c != null) return c; } return default(T); }
	}

	public class Behaviour : Component
	{
		internal bool _enabled = true;
		public bool enabled { get { return _enabled; } set { _enabled = value; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool _awoken, _started;

		/// <summary>Runs the routine up to its first yield now, then once a frame after Update.</summary>
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
		public void StopAllCoroutines() { Engine.StopCoroutines(c => c._owner == this); }
		/// <summary>Calls the named method of this behaviour after time seconds of game time.</summary>
		public void Invoke(string methodName, float time) { Engine.Invoke(this, methodName, time); }
	}

	/// <summary>A running coroutine: a stack of routines, the innermost on top.</summary>
	public sealed class Coroutine
	{
		internal MonoBehaviour _owner;
		internal Stack<IEnumerator> _stack = new Stack<IEnumerator>();
		internal float _waitUntil;
		internal Coroutine _waitFor;
		internal int _frame;
		internal bool _done;
	}

	public sealed class WaitForSeconds
	{
		internal float _seconds;
		public WaitForSeconds(float seconds) { _seconds = seconds; }
	}

	public sealed class GameObject : Object
	{
		internal List<Component> _components = new List<Component>();
		internal bool _activeSelf = true;
		/// <summary>Set on a loaded prefab's root: the template is never in the scene.</summary>
		internal bool _asset;
		private string _tag = "Untagged";

		public GameObject(string name)
		{
			_name = name;
			Attach(typeof(Transform));
			Engine.Register(this);
		}

		public Transform transform { get { return (Transform)_components[0]; } }
		public GameObject gameObject { get { return this; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public int layer { get; set; }
		public string tag { get { return _tag; } set { _tag = value; } }
		public bool activeSelf { get { return _activeSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				for(Transform t = transform; ; t = t._parent)
				{
					if(!t._gameObject._activeSelf) return false;
					if(t._parent is null) return !t._gameObject._asset;
				}
			}
		}

		/// <summary>Activating wakes the behaviours that were never awoken.</summary>
		public void SetActive(bool value)
		{
			_activeSelf = value;
			if(value && activeInHierarchy) Engine.Wake(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		/// <summary>Adds a new component; a behaviour on an active object is awoken at once.</summary>
		public Component AddComponent(Type componentType)
		{
			Component c = Attach(componentType);
			Engine.Register(c);
			if(c is MonoBehaviour b && activeInHierarchy) Engine.Awake(b);
			return c;
		}

		private Component Attach(Type inType)
		{
			Component c = (Component)Activator.CreateInstance(inType, true);
			c._gameObject = this;
			_components.Add(c);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach(Component c in _components) if(c is T t) return t;
			return default(T);
		}

		public Component GetComponent(Type type) { return _components.Find(c => type.IsInstanceOfType(c)); }

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		/// <summary>This object's and its descendants' components, depth first; inactive ones only when asked.</summary>
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			for(Transform t = transform; t is not null && !includeInactive; t = t._parent)
			{
				if(!t._gameObject._activeSelf) return list.ToArray();
			}
			Collect(this, includeInactive, list);
			return list.ToArray();
		}

		private static void Collect<T>(GameObject inObj, bool inIncludeInactive, List<T> inList)
		{
			if(!inIncludeInactive && !inObj._activeSelf) return;
			foreach(Component c in inObj._components) if(c is T t) inList.Add(t);
			foreach(Transform child in inObj.transform._children) Collect(child._gameObject, inIncludeInactive, inList);
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }
	public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public static class Application
	{
		/// <summary>Sets Engine.quitRequested for the host.</summary>
		public static void Quit() { Engine.quitRequested = true; }
	}
}
