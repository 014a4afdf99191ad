using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Base of every game and UI object. It holds the links to the systems that made it, its 2D
/// geometry (x, y, z world and lx, ly, lz local position; w and h are the unscaled size times the
/// local scale), an optional atlas sprite with frame animation, and the factories that make other
/// objects: each factory links, parents and places the new object, calls its init() before
/// returning, and remembers it for destructObjects().
/// </summary>
public class MGBaseObject : MonoBehaviour
{
	protected MGCoreSystem _parentSystem;
	protected MGSubSystem _subSystem;
	protected MGUIScreenBase _uiScreen;
	
	protected float _w;
	protected float _h;
	protected int _currentFrame;
	
	/// <summary>Frames advanced per 60 fps frame step; 0 leaves the frame alone.</summary>
	public float framerate;
	public bool loopAnimation;
	public bool autoDestruct;
	
	/// <summary>The pool this object returns to on destruct, or null.</summary>
	public MGObjectPool pool;
	
	private MGSpriteData _spriteData;
	private Mesh _mesh;
	private float _frameTimer;
	private bool _visible = true;
	private MGDynamicMesh _dynamicMesh;
	private List<MGBaseObject> _createdObjects = new List<MGBaseObject>();
	
	#region lifecycle
	public virtual void init()
	{
	}
	
	public virtual void Start()
	{
	}
	
	/// <summary>
	/// Runs the frame animation and the dynamic mesh, if any.
	/// </summary>
	public virtual void Update()
	{
		if (framerate > 0)
		{
			_frameTimer += framerate * MGTime.deltaP;
			while (_frameTimer >= 1f)
			{
				_frameTimer -= 1f;
				if (_currentFrame < totalFrames - 1)
					setCurrentFrame(_currentFrame + 1);
				else if (loopAnimation)
					setCurrentFrame(0);
				else
				{
					_frameTimer = 0;
					if (autoDestruct)
						destruct();
					break;
				}
			}
		}
		if (_dynamicMesh != null)
			_dynamicMesh.update(MGTime.deltaP);
	}
	
	/// <summary>
	/// Removes the object and its children (at the end of the frame; it is hidden and inactive at
	/// once). A pooled object goes back to its pool instead.
	/// </summary>
	public virtual void destruct()
	{
		if (pool != null)
		{
			pool.returnObject(this);
			return;
		}
		if (this == null)
			return;
		gameObject.SetActive(false);
		Destroy(gameObject);
	}
	
	/// <summary>
	/// Destructs every object made through this object's factories; pooled ones go idle and stay
	/// remembered, to be sent back again by the next call.
	/// </summary>
	protected virtual void destructObjects()
	{
		List<MGBaseObject> objects = new List<MGBaseObject>(_createdObjects);
		_createdObjects.RemoveAll(o => o == null || o.pool == null);
		foreach (MGBaseObject obj in objects)
		{
			if (obj != null)
				obj.destruct();
		}
	}
	#endregion
	
	#region factories
	public MGBaseObject createSpriteNamed(string inSpriteName)
	{
		return createCustomSprite<MGBaseObject>(inSpriteName);
	}
	
	/// <summary>
	/// A T showing the named sprite; an unknown name still gives an object, with no sprite.
	/// </summary>
	public T createCustomSprite<T>(string inSpriteName) where T : MGBaseObject
	{
		GameObject go = new GameObject(inSpriteName);
		go.AddComponent<MeshFilter>();
		go.AddComponent<MeshRenderer>();
		T obj = go.AddComponent<T>();
		MGSpriteData sprite = MGAtlasLoader.getSpriteNamed(inSpriteName);
		if (sprite == null && !string.IsNullOrEmpty(inSpriteName))
			Debug.Log("MGBaseObject > no sprite named: " + inSpriteName);
		obj.setSprite(sprite);
		return addCreatedObject(obj, true);
	}
	
	public T createCustomObject<T>(string inName) where T : MGBaseObject
	{
		return addCreatedObject(new GameObject(inName).AddComponent<T>(), true);
	}
	
	public MGBaseObject createObjectFromPrefab(Transform inPrefab)
	{
		Transform t = (Transform)Instantiate(inPrefab, inPrefab.position, inPrefab.rotation);
		MGBaseObject obj = t.GetComponent<MGBaseObject>();
		if (obj == null)
			obj = t.gameObject.AddComponent<MGBaseObject>();
		return addCreatedObject(obj, false);
	}
	
	public T createTypedObjectFromPrefab<T>(Transform inPrefab) where T : MGBaseObject
	{
		return createObjectFromPrefab(inPrefab) as T;
	}
	
	/// <summary>
	/// Links inObj to this object's systems, parents it here, places it (at the origin with the
	/// next z, unless a prefab is placed outside a screen), remembers it (a subsystem's core
	/// remembers it too) and calls its init().
	/// </summary>
	protected T addCreatedObject<T>(T inObj, bool inAtOrigin) where T : MGBaseObject
	{
		inObj.linkFrom(this);
		Vector3 local = inObj.transform.position;
		inObj.transform.parent = transform;
		if (inAtOrigin || inObj._uiScreen != null)
			local = new Vector3(0, 0, nextZ());
		inObj.transform.localPosition = local;
		if (inObj._uiScreen != null)
			inObj.gameObject.layer = LayerMask.NameToLayer("UI");
		
		remember(inObj);
		if (this is MGSubSystem)
			_parentSystem.remember(inObj);
		inObj.init();
		return inObj;
	}
	
	private void remember(MGBaseObject inObj)
	{
		if (_createdObjects.Count % 256 == 255)
			_createdObjects.RemoveAll(o => o == null);
		_createdObjects.Add(inObj);
	}
	
	/// <summary>
	/// Takes the system links of inCreator: a core system, subsystem or screen links itself.
	/// </summary>
	internal void linkFrom(MGBaseObject inCreator)
	{
		_parentSystem = inCreator as MGCoreSystem ?? inCreator._parentSystem;
		_subSystem = inCreator as MGSubSystem ?? inCreator._subSystem;
		_uiScreen = inCreator as MGUIScreenBase ?? inCreator._uiScreen;
	}
	
	/// <summary>
	/// The local z for the next object made here; screens hand it out from their z-stack.
	/// </summary>
	protected virtual float nextZ()
	{
		return 0;
	}
	
	internal MGDynamicMesh dynamicMesh
	{
		set { _dynamicMesh = value; }
	}
	
	public MGDynamicMesh getDynamicMeshObj()
	{
		return _dynamicMesh;
	}
	#endregion
	
	#region geometry
	public float x
	{
		get { return transform.position.x; }
		set { Vector3 p = transform.position; p.x = value; transform.position = p; }
	}
	
	public float y
	{
		get { return transform.position.y; }
		set { Vector3 p = transform.position; p.y = value; transform.position = p; }
	}
	
	public float z
	{
		get { return transform.position.z; }
		set { Vector3 p = transform.position; p.z = value; transform.position = p; }
	}
	
	public float lx
	{
		get { return transform.localPosition.x; }
		set { Vector3 p = transform.localPosition; p.x = value; transform.localPosition = p; }
	}
	
	public float ly
	{
		get { return transform.localPosition.y; }
		set { Vector3 p = transform.localPosition; p.y = value; transform.localPosition = p; }
	}
	
	public float lz
	{
		get { return transform.localPosition.z; }
		set { Vector3 p = transform.localPosition; p.z = value; transform.localPosition = p; }
	}
	
	/// <summary>Local position zero.</summary>
	public void LPZ()
	{
		transform.localPosition = Vector3.zero;
	}
	
	/// <summary>Unscaled width: the sprite's, else _w.</summary>
	public virtual float baseW
	{
		get { return _spriteData != null ? _spriteData.w : _w; }
	}
	
	public virtual float baseH
	{
		get { return _spriteData != null ? _spriteData.h : _h; }
	}
	
	/// <summary>Width times the local x scale, signed; setting it stores the unscaled width.</summary>
	public virtual float w
	{
		get { return baseW * transform.localScale.x; }
		set { _w = value; }
	}
	
	public virtual float h
	{
		get { return baseH * transform.localScale.y; }
		set { _h = value; }
	}
	
	public float w2 { get { return w * 0.5f; } }
	public float h2 { get { return h * 0.5f; } }
	
	/// <summary>Left edge relative to the anchor: centred objects reach half their width left.</summary>
	protected virtual float leftOffset { get { return -Mathf.Abs(w) * 0.5f; } }
	
	/// <summary>Top edge relative to the anchor.</summary>
	protected virtual float topOffset { get { return Mathf.Abs(h) * 0.5f; } }
	
	public virtual float borderLeft { get { return x + leftOffset; } }
	public virtual float borderRight { get { return x + leftOffset + Mathf.Abs(w); } }
	public virtual float borderTop { get { return y + topOffset; } }
	public virtual float borderBottom { get { return y + topOffset - Mathf.Abs(h); } }
	public virtual float lBorderLeft { get { return lx + leftOffset; } }
	public virtual float lBorderRight { get { return lx + leftOffset + Mathf.Abs(w); } }
	public virtual float lBorderTop { get { return ly + topOffset; } }
	public virtual float lBorderBottom { get { return ly + topOffset - Mathf.Abs(h); } }
	
	/// <summary>
	/// Shows or hides this object's own drawing; the object stays active and keeps its touch areas.
	/// </summary>
	public bool visible
	{
		get { return _visible; }
		set
		{
			_visible = value;
			MeshRenderer mr = GetComponent<MeshRenderer>();
			if (mr != null)
				mr.enabled = value;
		}
	}
	
	/// <summary>
	/// Adds a box of the object's size (its unscaled size, so the local scale applies to it) on
	/// this object, to take touches.
	/// </summary>
	public virtual BoxCollider addCustomBoxCollider()
	{
		BoxCollider box = gameObject.AddComponent<BoxCollider>();
		// w and h are scaled (and some objects override them); the box is in local units.
		Vector3 scale = transform.localScale;
		box.size = new Vector3(scale.x == 0f ? 0f : Mathf.Abs(w / scale.x), scale.y == 0f ? 0f : Mathf.Abs(h / scale.y), 1f);
		return box;
	}
	#endregion
	
	#region sprite
	public MGSpriteData spriteData
	{
		get { return _spriteData; }
	}
	
	public int totalFrames
	{
		get { return _spriteData != null ? _spriteData.totalFrames : 1; }
	}
	
	/// <summary>
	/// Builds the quad for inSprite, centred on the origin, vertices and UVs in the order top-left,
	/// top-right, bottom-left, bottom-right, with white vertex colours.
	/// </summary>
	internal void setSprite(MGSpriteData inSprite)
	{
		_spriteData = inSprite;
		_currentFrame = 0;
		_mesh = new Mesh();
		_mesh.vertices = quad();
		_mesh.uv = uvs();
		_mesh.colors = new Color[] { Color.white, Color.white, Color.white, Color.white };
		_mesh.triangles = new int[] { 0, 1, 2, 2, 1, 3 };
		GetComponent<MeshFilter>().mesh = _mesh;
		GetComponent<MeshRenderer>().sharedMaterial = MGAtlasLoader.getMaterialForSprite(inSprite);
	}
	
	private Vector3[] quad()
	{
		float hw = baseW * 0.5f;
		float hh = baseH * 0.5f;
		return new Vector3[] { new Vector3(-hw, hh, 0), new Vector3(hw, hh, 0), new Vector3(-hw, -hh, 0), new Vector3(hw, -hh, 0) };
	}
	
	private Vector2[] uvs()
	{
		return _spriteData != null ? (Vector2[])_spriteData.getUVs(_currentFrame).Clone() : new Vector2[4];
	}
	
	/// <summary>
	/// Shows another sprite: the quad takes its size and UVs and keeps its colours.
	/// </summary>
	public void swapSpriteData(MGSpriteData inSpriteData)
	{
		if (_mesh == null)
			return;
		_spriteData = inSpriteData;
		_currentFrame = 0;
		_mesh.vertices = quad();
		_mesh.uv = uvs();
		GetComponent<MeshRenderer>().sharedMaterial = MGAtlasLoader.getMaterialForSprite(inSpriteData);
	}
	
	public void swapSpriteDataByName(string inSpriteName)
	{
		swapSpriteData(MGAtlasLoader.getSpriteNamed(inSpriteName));
	}
	
	/// <summary>
	/// Shows frame inFrame, counted from 0 and clamped to the frames there are.
	/// </summary>
	public void setCurrentFrame(int inFrame)
	{
		_currentFrame = Mathf.Clamp(inFrame, 0, totalFrames - 1);
		if (_mesh != null)
			_mesh.uv = uvs();
	}
	#endregion
}
