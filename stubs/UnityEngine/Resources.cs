// Stand-in for the Unity engine: assets loaded from files under Engine.resourcesRoot (prefabs,
// materials, placeholder textures and sounds, text), and PlayerPrefs kept in a file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text { get; internal set; }
		public override string ToString() { return text; }
	}

	public sealed class AudioClip : Object
	{
		/// <summary>Length in seconds.</summary>
		public float length { get; internal set; }
	}

	/// <summary>
	/// Loads `path` (without extension) under Engine.resourcesRoot: .prefab (an inactive template),
	/// .mat, .tex ("width height"), .clip ("seconds"), any other file as a TextAsset. Each file is
	/// loaded once.
	/// </summary>
	public static class Resources
	{
		private static Dictionary<string, Object> _cache = new Dictionary<string, Object>();

		/// <summary>The asset of that path and type (a prefab's transform or component when asked for one), or null.</summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			string full = Path.Combine(Engine.resourcesRoot, path);
			string dir = Path.GetDirectoryName(full), stem = Path.GetFileName(full);
			if(!Directory.Exists(dir)) return null;
			foreach(string file in Sorted(dir))
			{
				if(Path.GetFileNameWithoutExtension(file) != stem) continue;
				Object o = As(LoadFile(file), systemTypeInstance);
				if(o is not null) return o;
			}
			return null;
		}

		/// <summary>Every asset of the type directly in the folder, in file name order.</summary>
		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			List<Object> list = new List<Object>();
			string dir = Path.Combine(Engine.resourcesRoot, path);
			if(!Directory.Exists(dir)) return list.ToArray();
			foreach(string file in Sorted(dir))
			{
				Object o = As(LoadFile(file), systemTypeInstance);
				if(o is not null) list.Add(o);
			}
			return list.ToArray();
		}

		internal static void Clear() { _cache.Clear(); }

		private static string[] Sorted(string inDir)
		{
			string[] files = Directory.GetFiles(inDir);
			Array.Sort(files, StringComparer.Ordinal);
			return files;
		}

		/// <summary>The asset as the type: itself, or for a prefab its transform or a component.</summary>
		internal static Object As(Object inAsset, Type inType)
		{
			if(inAsset is null || inType.IsInstanceOfType(inAsset)) return inAsset;
			GameObject g = inAsset as GameObject ?? (inAsset as Component)?._gameObject;
			if(g is null) return null;
			if(inType == typeof(GameObject)) return g;
			return typeof(Component).IsAssignableFrom(inType) ? g.GetComponent(inType) : null;
		}

		private static Object LoadFile(string inFile)
		{
			if(_cache.TryGetValue(inFile, out Object cached)) return cached;
			string name = Path.GetFileNameWithoutExtension(inFile);
			string ext = Path.GetExtension(inFile);
			if(ext == ".prefab") return Prefab.Load(inFile, name, g => _cache[inFile] = g);
			string text = File.ReadAllText(inFile);
			string[] words = text.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			Object o;
			if(ext == ".mat")
			{
				JsonElement j = JsonDocument.Parse(text).RootElement;
				Material m = new Material(Shader.Find(j.TryGetProperty("shader", out JsonElement s) ? s.GetString() : "Diffuse"));
				if(j.TryGetProperty("color", out JsonElement c)) m.color = (Color)Prefab.Value(c, typeof(Color), null);
				if(j.TryGetProperty("texture", out JsonElement t)) m.mainTexture = (Texture)Load(t.GetString(), typeof(Texture));
				o = m;
			}
			else if(ext == ".tex") o = new Texture2D(int.Parse(words[0]), int.Parse(words[1]));
			else if(ext == ".clip") o = new AudioClip { length = float.Parse(words[0], CultureInfo.InvariantCulture) };
			else o = new TextAsset { text = text };
			o._name = name;
			_cache[inFile] = o;
			return o;
		}
	}

	/// <summary>Saved key/value pairs, written to prefs.json in PlayerPrefs.folder on every change.</summary>
	public static class PlayerPrefs
	{
		private static string _folder;
		private static Dictionary<string, int> _ints;
		private static Dictionary<string, float> _floats;
		private static Dictionary<string, string> _strings;

		/// <summary>Folder of the prefs file: env GAME_PREFS_DIR, else ".prefs" in the current directory. Setting it reloads.</summary>
		public static string folder
		{
			get
			{
				if(_folder == null)
				{
					string env = Environment.GetEnvironmentVariable("GAME_PREFS_DIR");
					_folder = string.IsNullOrEmpty(env) ? Path.Combine(Directory.GetCurrentDirectory(), ".prefs") : env;
				}
				return _folder;
			}
			set { _folder = value; _ints = null; }
		}

		private static string FilePath { get { return Path.Combine(folder, "prefs.json"); } }

		private static void Ensure()
		{
			if(_ints != null) return;
			_ints = new Dictionary<string, int>();
			_floats = new Dictionary<string, float>();
			_strings = new Dictionary<string, string>();
			if(!File.Exists(FilePath)) return;
			JsonElement j = JsonDocument.Parse(File.ReadAllText(FilePath)).RootElement;
			foreach(JsonProperty p in j.GetProperty("ints").EnumerateObject()) _ints[p.Name] = p.Value.GetInt32();
			foreach(JsonProperty p in j.GetProperty("floats").EnumerateObject()) _floats[p.Name] = p.Value.GetSingle();
			foreach(JsonProperty p in j.GetProperty("strings").EnumerateObject()) _strings[p.Name] = p.Value.GetString();
		}

		public static void DeleteAll() { Ensure(); _ints.Clear(); _floats.Clear(); _strings.Clear(); Save(); }
		public static void DeleteKey(string key) { DeleteFromAll(key); Save(); }
		public static int GetInt(string key, int defaultValue = 0) { Ensure(); return _ints.TryGetValue(key, out int v) ? v : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { Ensure(); return _floats.TryGetValue(key, out float v) ? v : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { Ensure(); return _strings.TryGetValue(key, out string v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { DeleteFromAll(key); _ints[key] = value; Save(); }
		public static void SetFloat(string key, float value) { DeleteFromAll(key); _floats[key] = value; Save(); }
		public static void SetString(string key, string value) { DeleteFromAll(key); _strings[key] = value; Save(); }

		private static void DeleteFromAll(string inKey) { Ensure(); _ints.Remove(inKey); _floats.Remove(inKey); _strings.Remove(inKey); }

		/// <summary>Writes the file through a temporary one, so a crash never leaves half a file.</summary>
		public static void Save()
		{
			Ensure();
			Directory.CreateDirectory(folder);
			string tmp = FilePath + ".tmp";
			File.WriteAllText(tmp, JsonSerializer.Serialize(new { ints = _ints, floats = _floats, strings = _strings }));
			File.Move(tmp, FilePath, true);
		}
	}
}
