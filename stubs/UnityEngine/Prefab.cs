// Stand-in for the Unity engine: prefab files (JSON game object trees) and Instantiate, which
// copies a tree with its components' serialized fields and points references inside the tree at
// the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
namespace UnityEngine
{
	internal static class Prefab
	{
		private const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		private static Dictionary<string, Type> _types = new Dictionary<string, Type>();

		/// <summary>Reads a prefab file into an inactive template; inCache receives the root before fields are filled, so files may refer to each other.</summary>
		internal static GameObject Load(string inFile, string inName, Action<GameObject> inCache)
		{
			JsonElement json = JsonDocument.Parse(File.ReadAllText(inFile)).RootElement;
			List<(Component, JsonElement)> pending = new List<(Component, JsonElement)>();
			GameObject root = Build(json, inName, null, pending);
			inCache(root);
			foreach((Component c, JsonElement j) in pending)
			{
				foreach(JsonProperty p in j.EnumerateObject())
				{
					if(p.Name != "type") SetMember(c, p.Name, p.Value, root);
				}
			}
			return root;
		}

		private static GameObject Build(JsonElement inNode, string inName, Transform inParent, List<(Component, JsonElement)> inPending)
		{
			GameObject g = new GameObject(Str(inNode, "name") ?? inName);
			g._asset = inParent is null;
			g._activeSelf = !inNode.TryGetProperty("active", out JsonElement a) || a.GetBoolean();
			string layer = Str(inNode, "layer");
			if(layer != null) g.layer = LayerMask.NameToLayer(layer);
			g.tag = Str(inNode, "tag") ?? "Untagged";
			Transform t = g.transform;
			t.SetParent(inParent, false);
			if(inNode.TryGetProperty("pos", out JsonElement pos)) t.localPosition = (Vector3)Value(pos, typeof(Vector3), null);
			if(inNode.TryGetProperty("rot", out JsonElement rot)) t.localRotation = (Quaternion)Value(rot, typeof(Quaternion), null);
			if(inNode.TryGetProperty("scale", out JsonElement scale)) t.localScale = (Vector3)Value(scale, typeof(Vector3), null);
			if(inNode.TryGetProperty("components", out JsonElement comps))
			{
				foreach(JsonElement c in comps.EnumerateArray()) inPending.Add((g.AddComponent(FindType(Str(c, "type"))), c));
			}
			if(inNode.TryGetProperty("children", out JsonElement children))
			{
				foreach(JsonElement c in children.EnumerateArray()) Build(c, "GameObject", t, inPending);
			}
			return g;
		}

		private static string Str(JsonElement inNode, string inKey) { return inNode.TryGetProperty(inKey, out JsonElement v) ? v.GetString() : null; }

		/// <summary>A class of the game or the engine by name.</summary>
		private static Type FindType(string inName)
		{
			if(_types.TryGetValue(inName, out Type found)) return found;
			foreach(Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				found = asm.GetType(inName) ?? asm.GetType("UnityEngine." + inName);
				if(found != null) break;
			}
			if(found == null) throw new InvalidOperationException("prefab component type not found: " + inName);
			return _types[inName] = found;
		}

		/// <summary>Sets a serialized field (public or [SerializeField]) or a settable engine property from JSON.</summary>
		private static void SetMember(object inTarget, string inName, JsonElement inValue, GameObject inRoot)
		{
			for(Type t = inTarget.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(inName, Fields);
				if(f != null && (f.IsPublic || f.IsDefined(typeof(SerializeField))))
				{
					f.SetValue(inTarget, Value(inValue, f.FieldType, inRoot));
					return;
				}
			}
			PropertyInfo p = inTarget.GetType().GetProperty(inName, BindingFlags.Instance | BindingFlags.Public);
			if(p == null || !p.CanWrite || p.DeclaringType.Assembly != typeof(Object).Assembly)
			{
				throw new InvalidOperationException("prefab: " + inTarget.GetType().Name + " has no field " + inName);
			}
			p.SetValue(inTarget, Value(inValue, p.PropertyType, inRoot));
		}

		/// <summary>A JSON value as the type: numbers, bools, strings, enum names, [x,y(,z,w)] vectors and colours, arrays and lists, {"ref"} and {"asset"} objects, and nested serializable objects.</summary>
		internal static object Value(JsonElement inValue, Type inType, GameObject inRoot)
		{
			if(inValue.ValueKind == JsonValueKind.Null) return inType.IsValueType ? Activator.CreateInstance(inType) : null;
			if(inValue.ValueKind == JsonValueKind.Object)
			{
				if(inValue.TryGetProperty("ref", out JsonElement r))
				{
					string path = r.GetString();
					Transform t = path == "" ? inRoot.transform : inRoot.transform.Find(path);
					if(t is null) throw new InvalidOperationException("prefab: no object at " + path);
					return Resources.As(t._gameObject, inType);
				}
				if(inValue.TryGetProperty("asset", out JsonElement a)) return Resources.Load(a.GetString(), inType);
				object o = Activator.CreateInstance(inType, true);
				foreach(JsonProperty p in inValue.EnumerateObject()) SetMember(o, p.Name, p.Value, inRoot);
				return o;
			}
			if(inType == typeof(string)) return inValue.GetString();
			if(inType == typeof(bool)) return inValue.GetBoolean();
			if(inType.IsEnum) return inValue.ValueKind == JsonValueKind.String ? Enum.Parse(inType, inValue.GetString()) : Enum.ToObject(inType, inValue.GetInt64());
			if(inType.IsPrimitive) return Convert.ChangeType(inValue.GetDouble(), inType);
			if(inValue.ValueKind != JsonValueKind.Array) throw new InvalidOperationException("prefab: cannot read " + inValue + " as " + inType.Name);
			if(inType.IsArray || IsList(inType))
			{
				Type elem = inType.IsArray ? inType.GetElementType() : inType.GetGenericArguments()[0];
				IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(elem));
				foreach(JsonElement e in inValue.EnumerateArray()) list.Add(Value(e, elem, inRoot));
				if(!inType.IsArray) return list;
				Array arr = Array.CreateInstance(elem, list.Count);
				list.CopyTo(arr, 0);
				return arr;
			}
			List<float> f = new List<float>();
			foreach(JsonElement e in inValue.EnumerateArray()) f.Add(e.GetSingle());
			float At(int i, float d) { return i < f.Count ? f[i] : d; }
			if(inType == typeof(Vector2)) return new Vector2(f[0], f[1]);
			if(inType == typeof(Vector3)) return new Vector3(f[0], f[1], At(2, 0f));
			if(inType == typeof(Vector4)) return new Vector4(f[0], f[1], f[2], f[3]);
			if(inType == typeof(Color)) return new Color(f[0], f[1], f[2], At(3, 1f));
			if(inType == typeof(Quaternion)) return f.Count == 4 ? new Quaternion(f[0], f[1], f[2], f[3]) : Quaternion.Euler(f[0], f[1], f[2]);
			throw new InvalidOperationException("prefab: cannot read " + inValue + " as " + inType.Name);
		}

		private static bool IsList(Type inType) { return inType.IsGenericType && inType.GetGenericTypeDefinition() == typeof(List<>); }

		/// <summary>
		/// Instantiate: a game object (or the object of a component) is copied with its children,
		/// placed, then awoken when active; any other asset is copied as it is.
		/// </summary>
		internal static Object Copy(Object inOriginal, Vector3? inPosition = null, Quaternion? inRotation = null)
		{
			GameObject src = inOriginal as GameObject ?? (inOriginal as Component)?._gameObject;
			if(src is null)
			{
				Object clone = inOriginal is Material m ? new Material(m) : inOriginal.ShallowCopy();
				clone._name = inOriginal._name + "(Clone)";
				return clone;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CopyTree(src, null, map);
			copy._name = src._name + "(Clone)";
			foreach(KeyValuePair<object, object> pair in map)
			{
				if(pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map);
			}
			if(inPosition.HasValue) copy.transform.position = inPosition.Value;
			if(inRotation.HasValue) copy.transform.rotation = inRotation.Value;
			copy._activeSelf = src._activeSelf;
			if(copy.activeInHierarchy) Engine.Wake(copy);
			return (Object)map[inOriginal];
		}

		private static GameObject CopyTree(GameObject inSrc, Transform inParent, Dictionary<object, object> inMap)
		{
			GameObject g = new GameObject(inSrc._name) { layer = inSrc.layer, tag = inSrc.tag };
			g._activeSelf = inParent is not null && inSrc._activeSelf;
			Transform t = g.transform, st = inSrc.transform;
			inMap[inSrc] = g;
			inMap[st] = t;
			t.SetParent(inParent, false);
			t.localPosition = st.localPosition;
			t.localRotation = st.localRotation;
			t.localScale = st.localScale;
			foreach(Component c in inSrc._components.ToArray())
			{
				if(!(c is Transform)) inMap[c] = g.AddComponent(c.GetType());
			}
			foreach(Transform child in st._children.ToArray()) CopyTree(child._gameObject, t, inMap);
			return g;
		}

		/// <summary>
		/// Copies the fields the engine serializes: for game classes public and [SerializeField]
		/// fields of serializable types; for engine classes their data ([NonSerialized] marks
		/// per-instance state).
		/// </summary>
		private static void CopyFields(object inSrc, object inDst, Dictionary<object, object> inMap)
		{
			for(Type t = inSrc.GetType(); t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
			{
				if(t == typeof(MonoBehaviour)) continue;
				bool engine = t.Assembly == typeof(Object).Assembly;
				foreach(FieldInfo f in t.GetFields(Fields))
				{
					if(f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)) || !Serializable(f.FieldType)) continue;
					if(!engine && !f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
					f.SetValue(inDst, CopyValue(f.GetValue(inSrc), inMap));
				}
			}
		}

		private static object CopyValue(object inValue, Dictionary<object, object> inMap)
		{
			// A null field of a plain serializable class stays null in the copy in this stub,
			// unlike Unity, whose serializer gives such a field a new instance.
			if(inValue is null) return null;
			if(inValue is Object o) return inMap.TryGetValue(o, out object mapped) ? mapped : o;
			Type type = inValue.GetType();
			if(inValue is Array a)
			{
				Array arr = Array.CreateInstance(type.GetElementType(), a.Length);
				for(int i = 0; i < a.Length; i++) arr.SetValue(CopyValue(a.GetValue(i), inMap), i);
				return arr;
			}
			if(IsList(type))
			{
				IList list = (IList)Activator.CreateInstance(type);
				foreach(object e in (IList)inValue) list.Add(CopyValue(e, inMap));
				return list;
			}
			if(type.IsPrimitive || type.IsEnum || type == typeof(string) || type.Assembly == typeof(Object).Assembly) return inValue;
			object copy = Activator.CreateInstance(type, true);
			CopyFields(inValue, copy, inMap);
			return copy;
		}

		/// <summary>Types the engine serializes: simple values, engine values and objects, game [Serializable] types, and arrays or lists of those.</summary>
		private static bool Serializable(Type inType)
		{
			if(inType.IsArray) return inType.GetArrayRank() == 1 && Plain(inType.GetElementType());
			if(IsList(inType)) return Plain(inType.GetGenericArguments()[0]);
			return Plain(inType);
		}

		private static bool Plain(Type inType)
		{
			if(inType.IsPrimitive || inType.IsEnum || inType == typeof(string) || typeof(Object).IsAssignableFrom(inType)) return true;
			if(inType.Assembly == typeof(Object).Assembly) return inType.IsValueType;
			return !inType.IsGenericType && !inType.IsAbstract && inType.Assembly != typeof(object).Assembly && inType.IsDefined(typeof(SerializableAttribute), false);
		}
	}
}
