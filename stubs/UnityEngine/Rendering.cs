// Stand-in for the Unity engine: meshes, materials, textures, renderers, cameras, animators and
// particles. They keep the data the code reads back and draw nothing.
using System;
using System.Collections.Generic;
namespace UnityEngine
{
	/// <summary>Arrays are copied in and out, as in the engine; the bounds follow the vertices.</summary>
	public sealed class Mesh : Object
	{
		private Vector3[] _vertices = new Vector3[0];
		private Vector2[] _uv = new Vector2[0];
		private Color[] _colors = new Color[0];
		private int[] _triangles = new int[0];
		public Vector3[] vertices { get { return (Vector3[])_vertices.Clone(); } set { _vertices = (Vector3[])value.Clone(); } }
		public Vector2[] uv { get { return (Vector2[])_uv.Clone(); } set { _uv = (Vector2[])value.Clone(); } }
		public Color[] colors { get { return (Color[])_colors.Clone(); } set { _colors = (Color[])value.Clone(); } }
		public int[] triangles { get { return (int[])_triangles.Clone(); } set { _triangles = (int[])value.Clone(); } }
		public Bounds bounds { get { return Bounds.Around(_vertices); } }
		public void Clear()
		{
			_vertices = new Vector3[0];
			_uv = new Vector2[0];
			_colors = new Color[0];
			_triangles = new int[0];
		}
		public void MarkDynamic() { }
		public void Optimize() { }
		public void RecalculateBounds() { }
		/// <summary>
		/// Recalculating normals does nothing in this stub, and the mesh keeps no normals at all,
		/// unlike Unity, which computes a normal for each vertex from the triangles.
		/// </summary>
		public void RecalculateNormals() { }
	}

	public sealed class MeshFilter : Component
	{
		private Mesh _sharedMesh;
		[NonSerialized] private bool _ownsMesh;
		/// <summary>This filter's own mesh: the shared mesh is copied (or a new one made) on first use.</summary>
		public Mesh mesh
		{
			get
			{
				if(!_ownsMesh)
				{
					Mesh m = _sharedMesh is null ? new Mesh() : (Mesh)Prefab.Copy(_sharedMesh);
					_sharedMesh = m;
					_ownsMesh = true;
				}
				return _sharedMesh;
			}
			set { _sharedMesh = value; _ownsMesh = true; }
		}
		public Mesh sharedMesh { get { return _sharedMesh; } set { _sharedMesh = value; _ownsMesh = false; } }
	}

	public class Renderer : Component
	{
		private bool _enabled = true;
		private Material[] _materials = new Material[0];
		[NonSerialized] private bool _ownsMaterial;
		public bool enabled { get { return _enabled; } set { _enabled = value; } }
		/// <summary>World box around the mesh of this object's MeshFilter (empty at the position without one).</summary>
		public Bounds bounds
		{
			get
			{
				Mesh m = GetComponent<MeshFilter>()?.sharedMesh;
				return m is null ? new Bounds(transform.position, Vector3.zero) : m.bounds.Through(transform);
			}
		}
		public Material sharedMaterial
		{
			get { return _materials.Length > 0 ? _materials[0] : null; }
			set { _materials = new Material[] { value }; _ownsMaterial = false; }
		}
		/// <summary>This renderer's own material: the shared one is copied on first use.</summary>
		public Material material
		{
			get
			{
				if(!_ownsMaterial && sharedMaterial is not null) _materials[0] = new Material(_materials[0]) { name = _materials[0].name + " (Instance)" };
				_ownsMaterial = true;
				return sharedMaterial;
			}
			set { _materials = new Material[] { value }; _ownsMaterial = true; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class Material : Object
	{
		private Dictionary<string, Color> _colors = new Dictionary<string, Color> { { "_Color", Color.white } };
		private Dictionary<string, Texture> _textures = new Dictionary<string, Texture>();
		private Dictionary<string, Vector4> _vectors = new Dictionary<string, Vector4>();
		public Material(Shader shader) { this.shader = shader; }
		/// <summary>A copy of the source's shader, colours, textures and settings.</summary>
		public Material(Material source)
		{
			_name = source._name;
			shader = source.shader;
			renderQueue = source.renderQueue;
			_colors = new Dictionary<string, Color>(source._colors);
			_textures = new Dictionary<string, Texture>(source._textures);
			_vectors = new Dictionary<string, Vector4>(source._vectors);
		}
		public Shader shader { get; set; }
		public int renderQueue { get; set; } = 2000;
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public void SetColor(string propertyName, Color color) { _colors[propertyName] = color; }
		public Color GetColor(string propertyName) { return _colors.TryGetValue(propertyName, out Color c) ? c : Color.clear; }
		public void SetTexture(string propertyName, Texture texture) { _textures[propertyName] = texture; }
		public Texture GetTexture(string propertyName) { return _textures.TryGetValue(propertyName, out Texture t) ? t : null; }
		public void SetVector(string propertyName, Vector4 vector) { _vectors[propertyName] = vector; }
	}

	public sealed class Shader : Object
	{
		private static Dictionary<string, Shader> _shaders = new Dictionary<string, Shader>();
		/// <summary>The shader of that name; every name exists.</summary>
		public static Shader Find(string name)
		{
			// Any name gives a shader in this stub, made and cached on first request, unlike
			// Unity, which returns null for a shader it cannot find.
			if(!_shaders.TryGetValue(name, out Shader s)) _shaders[name] = s = new Shader { _name = name };
			return s;
		}
	}

	public class Texture : Object
	{
		public int width { get; set; }
		public int height { get; set; }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
		public int anisoLevel { get; set; } = 1;
	}

	public sealed class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public void Apply() { }
		/// <summary>
		/// Reading pixels copies nothing in this stub, unlike Unity, which copies the rectangle
		/// from the active render target into the texture.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { }
	}

	public sealed class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format, RenderTextureReadWrite readWrite)
		{
			this.width = width;
			this.height = height;
			this.depth = depth;
		}
		public static RenderTexture active { get; set; }
		public int depth { get; set; }
		public bool enableRandomWrite { get; set; }
		public bool useMipMap { get; set; }
		/// <summary>
		/// Creating the texture allocates nothing in this stub and always reports success, unlike
		/// Unity, which makes the GPU texture.
		/// </summary>
		public bool Create() { return true; }
		public void Release() { }
		public void DiscardContents() { }
		public void MarkRestoreExpected() { }
	}

	public static class Screen
	{
		/// <summary>
		/// The screen is fixed at 1024 by 768 in this stub, unlike Unity, which reports the size of
		/// the actual window or display.
		/// </summary>
		public static int width { get; } = 1024;
		public static int height { get; } = 768;
	}

	/// <summary>
	/// A camera looking along its transform's forward. Screen points are in pixels of the screen (or
	/// of the target texture) from the bottom left; their z is the distance in front of the camera.
	/// </summary>
	public sealed class Camera : Behaviour
	{
		private float _aspect = -1f;
		public float aspect { get { return _aspect > 0f ? _aspect : (float)pixelWidth / pixelHeight; } set { _aspect = value; } }
		public Color backgroundColor { get; set; } = new Color(0.192f, 0.302f, 0.475f, 0f);
		public CameraClearFlags clearFlags { get; set; }
		public int cullingMask { get; set; } = -1;
		public float depth { get; set; }
		public float farClipPlane { get; set; } = 1000f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float fieldOfView { get; set; } = 60f;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public RenderingPath renderingPath { get; set; }
		public RenderTexture targetTexture { get; set; }
		public TransparencySortMode transparencySortMode { get; set; }
		private int pixelWidth { get { return targetTexture is null ? Screen.width : targetTexture.width; } }
		private int pixelHeight { get { return targetTexture is null ? Screen.height : targetTexture.height; } }
		/// <summary>
		/// Rendering draws nothing in this stub, unlike Unity, which renders the camera's view into
		/// its target.
		/// </summary>
		public void Render() { }

		/// <summary>Half the view's height and width at distance 1 (perspective) or anywhere (orthographic).</summary>
		private Vector2 HalfView()
		{
			float h = orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Vector2(h * aspect, h);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = transform.InverseTransformPoint(position);
			Vector2 half = HalfView();
			float s = orthographic ? 1f : v.z;
			return new Vector3((v.x / (half.x * s) + 1f) * 0.5f * pixelWidth, (v.y / (half.y * s) + 1f) * 0.5f * pixelHeight, v.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector2 half = HalfView();
			float s = orthographic ? 1f : position.z;
			Vector3 v = new Vector3((position.x / pixelWidth * 2f - 1f) * half.x * s, (position.y / pixelHeight * 2f - 1f) * half.y * s, position.z);
			return transform.TransformPoint(v);
		}

		/// <summary>Ray from the near plane through the screen point.</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 start = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			return new Ray(start, orthographic ? transform.forward : start - transform.position);
		}
	}

	public sealed class ParticleSystem : Component
	{
		public float startSize { get; set; } = 1f;
		public float startSpeed { get; set; } = 5f;
	}

	public struct AnimatorStateInfo
	{
		public int nameHash { get; internal set; }
		public float normalizedTime { get; internal set; }
	}

	public struct AnimatorTransitionInfo { public float normalizedTime { get; internal set; } }

	/// <summary>
	/// Keeps parameters and the state last played. The state's normalized time runs at speed per
	/// second of game time (each clip is taken to last one second). Prefabs may give states
	/// ("name" or "name:boolParameter"): the last whose bool is true, else the first, is played
	/// whenever that choice changes.
	/// </summary>
	public class Animator : Behaviour
	{
		private Dictionary<string, bool> _bools = new Dictionary<string, bool>();
		[NonSerialized] private int _state, _chosen;
		[NonSerialized] private float _stateTime, _lastTime = Time.time;
		private float _speed = 1f;

		public float speed { get { return _speed; } set { Advance(); _speed = value; } }
		public string[] states { get; set; }

		/// <summary>The CRC-32 of the name, as the engine hashes names.</summary>
		public static int StringToHash(string name)
		{
			uint crc = 0xFFFFFFFF;
			foreach(byte b in System.Text.Encoding.UTF8.GetBytes(name))
			{
				crc ^= b;
				for(int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
			}
			return (int)~crc;
		}

		public void SetBool(string name, bool value) { _bools[name] = value; }
		public bool GetBool(string name) { return _bools.TryGetValue(name, out bool b) && b; }

		public void Play(int stateNameHash, int layer, float normalizedTime)
		{
			_state = stateNameHash;
			_stateTime = normalizedTime;
			_lastTime = Time.time;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			Choose();
			Advance();
			return new AnimatorStateInfo { nameHash = _state, normalizedTime = _stateTime };
		}

		public AnimatorTransitionInfo GetAnimatorTransitionInfo(int layerIndex) { return new AnimatorTransitionInfo(); }

		private void Choose()
		{
			if(states == null || states.Length == 0) return;
			string chosen = states[0].Split(':')[0];
			foreach(string s in states)
			{
				string[] parts = s.Split(':');
				if(parts.Length > 1 && GetBool(parts[1])) chosen = parts[0];
			}
			int hash = StringToHash(chosen);
			if(hash == _chosen) return;
			_chosen = hash;
			if(hash != _state) Play(hash, 0, 0f);
		}

		private void Advance()
		{
			_stateTime += (Time.time - _lastTime) * _speed;
			_lastTime = Time.time;
		}
	}

	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawSphere(Vector3 center, float radius) { }
	}

	/// <summary>
	/// Blitting copies nothing in this stub, unlike Unity, which draws the source into the
	/// destination texture; Combine likewise merges no meshes.
	/// </summary>
	public static class Graphics { public static void Blit(Texture source, RenderTexture dest) { } }
	public static class StaticBatchingUtility { public static void Combine(GameObject staticBatchRoot) { } }

	public enum FilterMode { Point, Bilinear }
	public enum CameraClearFlags { Nothing = 4 }
	public enum TransparencySortMode { Orthographic = 2 }
	public enum RenderingPath { Forward = 1 }
	public enum RenderTextureReadWrite { Default }
	public enum RenderTextureFormat { Default = 7 }
}
