using System;
using System.Collections;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The objects the game's scene holds, with their inspector fields, as Unity would load them: a
/// root with GE_Main, the UI cameras and the map cameras, UI_MenuSystem, GE_GameMap and
/// OTTTDAssets. The host and the tests start the game from here.
/// </summary>
public static class Scene
{
	/// <summary>
	/// Builds the scene; GE_Main starts the game on the first frame.
	/// </summary>
	public static GE_Main Build()
	{
		GameObject root = new GameObject("GE_Main");
		
		// The UI cameras are orthographic; UI_MenuSystem places them. The mask camera draws the
		// pop-ups moved to UIMask and is switched on by the options pop-up.
		Camera uiCam = createCamera(root, "uiCam", 1 << LayerMask.NameToLayer("UI"), 2);
		uiCam.orthographic = true;
		uiCam.farClipPlane = 2000f;
		Camera uiCamMask = createCamera(root, "uiCam_maskLayers", 1 << LayerMask.NameToLayer("UIMask"), 3);
		uiCamMask.orthographic = true;
		uiCamMask.farClipPlane = 2000f;
		uiCamMask.gameObject.SetActive(false);
		
		// The map camera sees the world but not the UI, the layers only baked into the ground and
		// the shrapnel that is never drawn; GE_GameMap moves it and the HUD overlay camera with it.
		int notDrawn = (1 << LayerMask.NameToLayer("UI")) | (1 << LayerMask.NameToLayer("UIMask")) | (1 << LayerMask.NameToLayer("groundDecals")) | (1 << LayerMask.NameToLayer("nonRenderShrap"));
		Camera mapCam = createCamera(root, "mapCamera", ~notDrawn, 0);
		mapCam.transform.position = new Vector3(0f, 1000f, -1000f);
		mapCam.transform.rotation = Quaternion.Euler(45f, 0f, 0f);
		Camera hudCam = createCamera(root, "HUDOLCamera", 0, 1);
		
		UI_MenuSystem menu = createChild(root, "UI_MenuSystem").AddComponent<UI_MenuSystem>();
		menu.gameObject.layer = LayerMask.NameToLayer("UI");
		menu.uiCam = uiCam;
		menu.uiCam_maskLayers = uiCamMask;
		
		GE_GameMap map = createChild(root, "GE_GameMap").AddComponent<GE_GameMap>();
		map.mapCamera = mapCam;
		map.HUDOLCamera = hudCam;
		map.shadowMaterial = new Material(Shader.Find("Transparent/Diffuse"));
		map.shadowMaterial.name = "shadowMaterial";
		// Shrapnel hitting the ground looks for a collider of this name.
		map.groundCollider = createChild(root, "groundCollider");
		map.groundCollider.layer = LayerMask.NameToLayer("groundPlane");
		map.groundCollider.AddComponent<BoxCollider>();
		map.groundDecals = createChild(root, "groundDecals");
		map.groundDecals.layer = LayerMask.NameToLayer("groundDecals");
		
		OTTTDAssets assets = createChild(root, "OTTTDAssets").AddComponent<OTTTDAssets>();
		fillFromResources(assets);
		
		GE_Main main = root.AddComponent<GE_Main>();
		main.assets = assets;
		main.menuSystem = menu;
		main.gameMap = map;
		return main;
	}
	
	private static GameObject createChild(GameObject inParent, string inName)
	{
		GameObject go = new GameObject(inName);
		go.transform.parent = inParent.transform;
		return go;
	}
	
	private static Camera createCamera(GameObject inParent, string inName, int inCullingMask, float inDepth)
	{
		Camera cam = createChild(inParent, inName).AddComponent<Camera>();
		cam.cullingMask = inCullingMask;
		cam.depth = inDepth;
		return cam;
	}
	
	/// <summary>
	/// Sets each serialized field by its name: an asset field f from Resources/assets/f, a list
	/// field f from every asset of its element type in Resources/assets/f/, in name order. A field
	/// with no file stays empty; a serializable class field gets a new instance.
	/// </summary>
	private static void fillFromResources(MonoBehaviour inTarget)
	{
		foreach(FieldInfo f in inTarget.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
		{
			if(!f.IsPublic && !f.IsDefined(typeof(SerializeField)) || f.IsDefined(typeof(HideInInspector)))
				continue;
			Type t = f.FieldType;
			string path = "assets/" + f.Name;
			if(typeof(UnityEngine.Object).IsAssignableFrom(t))
			{
				f.SetValue(inTarget, Resources.Load(path, t));
			}
			else if(t.IsGenericType && t.GetGenericTypeDefinition() == typeof(System.Collections.Generic.List<>))
			{
				IList list = (IList)Activator.CreateInstance(t);
				foreach(UnityEngine.Object o in Resources.LoadAll(path, t.GetGenericArguments()[0]))
					list.Add(o);
				f.SetValue(inTarget, list);
			}
			else if(t.IsClass && !t.IsGenericType && t.IsDefined(typeof(SerializableAttribute), false) && t != typeof(string))
			{
				f.SetValue(inTarget, Activator.CreateInstance(t));
			}
		}
	}
}
