// Stand-in for the Unity engine: the frame loop the host drives (Engine.Step), game time, the
// messages sent to behaviours, coroutines, Invoke and deferred Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq.Expressions;
using System.Reflection;
namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>Folder of the Resources files.</summary>
		public static string resourcesRoot = Path.Combine(AppContext.BaseDirectory, "Resources");
		/// <summary>Set by Application.Quit().</summary>
		public static bool quitRequested;

		private static List<GameObject> _objects = new List<GameObject>();
		private static List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
		internal static List<BoxCollider> _boxes = new List<BoxCollider>();
		private static List<Coroutine> _coroutines = new List<Coroutine>();
		private static List<(MonoBehaviour owner, string method, float due)> _invokes = new List<(MonoBehaviour, string, float)>();
		private static List<(Object obj, float due)> _destroys = new List<(Object, float)>();
		private static Dictionary<(Type, string), Action<MonoBehaviour>> _messages = new Dictionary<(Type, string), Action<MonoBehaviour>>();

		/// <summary>
		/// Runs one frame: Start for behaviours not yet started, Update, coroutines, Invokes,
		/// LateUpdate, then the pending Destroys. Only active and enabled behaviours run.
		/// </summary>
		public static void Step(float inDeltaTime)
		{
			Time.Advance(inDeltaTime);
			MonoBehaviour[] all = _behaviours.ToArray();
			foreach(MonoBehaviour b in all)
			{
				if(!b._started && Runs(b))
				{
					if(!b._awoken) Awake(b);
					b._started = true;
					Send(b, "Start");
				}
			}
			foreach(MonoBehaviour b in all) if(b._started && Runs(b)) Send(b, "Update");
			foreach(Coroutine c in _coroutines.ToArray()) if(!c._done && c._frame != Time.frameCount) Resume(c);
			_coroutines.RemoveAll(c => c._done);
			foreach(var inv in _invokes.ToArray())
			{
				if(inv.due > Time.time) continue;
				_invokes.Remove(inv);
				if(!inv.owner._destroyed) Send(inv.owner, inv.method);
			}
			foreach(MonoBehaviour b in all) if(b._started && Runs(b)) Send(b, "LateUpdate");
			foreach(var d in _destroys.ToArray())
			{
				if(d.due > Time.time) continue;
				_destroys.Remove(d);
				DestroyNow(d.obj);
			}
			_objects.RemoveAll(o => o._destroyed);
			_behaviours.RemoveAll(b => b._destroyed);
			_boxes.RemoveAll(b => b._destroyed);
			Input.EndFrame();
		}

		/// <summary>Destroys every object and clears time, input, coroutines and the resources cache.</summary>
		public static void Reset()
		{
			foreach(GameObject g in _objects)
			{
				g._destroyed = true;
				foreach(Component c in g._components) c._destroyed = true;
			}
			_objects.Clear();
			_behaviours.Clear();
			_boxes.Clear();
			_coroutines.Clear();
			_invokes.Clear();
			_destroys.Clear();
			Time.Clear();
			Input.Clear();
			Resources.Clear();
			quitRequested = false;
		}

		private static bool Runs(MonoBehaviour inB) { return !inB._destroyed && inB._enabled && inB._gameObject.activeInHierarchy; }

		internal static void Register(GameObject inObj) { _objects.Add(inObj); }

		internal static void Register(Component inC)
		{
			if(inC is MonoBehaviour b) _behaviours.Add(b);
			else if(inC is BoxCollider box) _boxes.Add(box);
		}

		/// <summary>Live components of the type (or game objects) on active objects, in creation order.</summary>
		internal static List<Object> Find(Type inType)
		{
			List<Object> found = new List<Object>();
			foreach(GameObject g in _objects)
			{
				if(g._destroyed || !g.activeInHierarchy) continue;
				if(inType.IsInstanceOfType(g)) found.Add(g);
				foreach(Component c in g._components) if(inType.IsInstanceOfType(c)) found.Add(c);
			}
			return found;
		}

		internal static void Awake(MonoBehaviour inB)
		{
			inB._awoken = true;
			Send(inB, "Awake");
		}

		/// <summary>Awakes the behaviours never awoken in an object that is active in the hierarchy, and below it.</summary>
		internal static void Wake(GameObject inObj)
		{
			if(!inObj._activeSelf) return;
			foreach(Component c in inObj._components.ToArray()) if(c is MonoBehaviour b && !b._awoken && !b._destroyed) Awake(b);
			foreach(Transform t in inObj.transform._children.ToArray()) Wake(t._gameObject);
		}

		/// <summary>Calls a parameterless method of the behaviour by name (private ones too); an exception is logged.</summary>
		internal static void Send(MonoBehaviour inB, string inMethod)
		{
			Type type = inB.GetType();
			if(!_messages.TryGetValue((type, inMethod), out Action<MonoBehaviour> call))
			{
				call = null;
				for(Type t = type; t != typeof(MonoBehaviour) && call == null; t = t.BaseType)
				{
					MethodInfo m = t.GetMethod(inMethod, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
					if(m == null) continue;
					ParameterExpression p = Expression.Parameter(typeof(MonoBehaviour));
					call = Expression.Lambda<Action<MonoBehaviour>>(Expression.Call(Expression.Convert(p, t), m), p).Compile();
				}
				_messages[(type, inMethod)] = call;
			}
			if(call == null) return;
			try { call(inB); }
			catch(Exception e) { Debug.LogError(e); }
		}

		internal static Coroutine StartCoroutine(MonoBehaviour inOwner, IEnumerator inRoutine)
		{
			Coroutine c = new Coroutine { _owner = inOwner };
			c._stack.Push(inRoutine);
			_coroutines.Add(c);
			Resume(c);
			return c;
		}

		internal static void StopCoroutines(Predicate<Coroutine> inMatch)
		{
			foreach(Coroutine c in _coroutines) if(inMatch(c)) c._done = true;
		}

		/// <summary>Runs the coroutine to its next yield, unless it is still waiting.</summary>
		private static void Resume(Coroutine inC)
		{
			if(inC._owner._destroyed || !inC._owner._gameObject.activeInHierarchy) { inC._done = true; return; }
			if(inC._waitFor != null && !inC._waitFor._done) return;
			if(Time.time < inC._waitUntil) return;
			inC._waitFor = null;
			inC._frame = Time.frameCount;
			while(inC._stack.Count > 0 && !inC._done)
			{
				IEnumerator top = inC._stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch(Exception e) { Debug.LogError(e); inC._done = true; return; }
				if(!more) { inC._stack.Pop(); continue; }
				object y = top.Current;
				if(y is IEnumerator nested) { inC._stack.Push(nested); continue; }
				if(y is WaitForSeconds w) inC._waitUntil = Time.time + w._seconds;
				else if(y is Coroutine other) inC._waitFor = other;
				return;
			}
			inC._done = true;
		}

		internal static void Invoke(MonoBehaviour inOwner, string inMethod, float inDelay) { _invokes.Add((inOwner, inMethod, Time.time + inDelay)); }

		internal static void DestroyLater(Object inObj, float inDelay) { _destroys.Add((inObj, Time.time + inDelay)); }

		/// <summary>Destroys an object now: a game object with its children and components, calling OnDestroy.</summary>
		internal static void DestroyNow(Object inObj)
		{
			if(inObj._destroyed) return;
			if(inObj is GameObject g)
			{
				foreach(Transform t in g.transform._children.ToArray()) DestroyNow(t._gameObject);
				foreach(Component c in g._components.ToArray()) Finish(c);
				Transform tr = g.transform;
				if(tr._parent is not null) tr._parent._children.Remove(tr);
				g._destroyed = true;
			}
			else if(inObj is Component c)
			{
				if(c is Transform) return;
				Finish(c);
				c._gameObject?._components.Remove(c);
			}
			else inObj._destroyed = true;
		}

		private static void Finish(Component inC)
		{
			if(inC is MonoBehaviour b && b._awoken) Send(b, "OnDestroy");
			inC._destroyed = true;
		}
	}

	public static class Time
	{
		private static float _timeScale = 1f;
		public static float deltaTime { get; private set; }
		/// <summary>Game time: the sum of the scaled frame times.</summary>
		public static float time { get; private set; }
		/// <summary>The sum of the unscaled frame times given to Engine.Step.</summary>
		public static float realtimeSinceStartup { get; private set; }
		public static float timeScale { get { return _timeScale; } set { _timeScale = value; } }
		internal static int frameCount { get; private set; }

		internal static void Advance(float inDeltaTime)
		{
			deltaTime = inDeltaTime * _timeScale;
			time += deltaTime;
			realtimeSinceStartup += inDeltaTime;
			frameCount++;
		}

		internal static void Clear()
		{
			deltaTime = time = realtimeSinceStartup = 0f;
			_timeScale = 1f;
			frameCount = 0;
		}
	}
}
