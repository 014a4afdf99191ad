using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Loads sprite sheets into static tables and looks sprites up by name; names are global across
/// sheets. The instance constructor must run before any static call, since it creates the tables.
/// A sheet is Resources/basePath+sheetName (a text file, one sprite a line: name, width, height in
/// layout units and, for an animated sprite, its frame count) and the texture basePath+sheetName+
/// "_atlas". Sprites are placed on the atlas row by row in file order; the frames of an animated
/// sprite sit side by side and each is also registered on its own as name_f0001, name_f0002, ...
/// The 2X and half-size flags are accepted and have no effect, as sizes are given in layout units.
/// </summary>
public class MGAtlasLoader
{
	private static Dictionary<string, MGSpriteData> _sprites;
	private static Dictionary<string, Material> _materials;
	
	public MGAtlasLoader()
	{
		_sprites = new Dictionary<string, MGSpriteData>();
		_materials = new Dictionary<string, Material>();
	}
	
	public static void loadSheet(string inBasePath, string inSheetName, bool inIs2X, bool inAutoHalfSize, string inShaderName)
	{
		TextAsset data = Resources.Load(inBasePath + inSheetName, typeof(TextAsset)) as TextAsset;
		Texture tex = Resources.Load(inBasePath + inSheetName + "_atlas", typeof(Texture)) as Texture;
		if (data == null || tex == null)
		{
			Debug.LogError("MGAtlasLoader > failed to load sheet: " + inBasePath + inSheetName);
			return;
		}
		
		Material mat = new Material(Shader.Find(inShaderName == "" ? "Unlit/Transparent" : inShaderName));
		mat.name = "atlas_" + inSheetName;
		mat.SetTexture("_MainTex", tex);
		_materials[inSheetName] = mat;
		
		int penX = 0;
		int penY = 0;
		int rowH = 0;
		foreach (string line in data.ToString().Split('\n'))
		{
			string[] parts = line.Trim().Split(new char[] { ' ', '\t' }, System.StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length < 3 || parts[0].StartsWith("#"))
				continue;
			
			int w = int.Parse(parts[1]);
			int h = int.Parse(parts[2]);
			int frames = parts.Length > 3 ? int.Parse(parts[3]) : 1;
			if (penX > 0 && penX + w * frames > tex.width)
			{
				penX = 0;
				penY += rowH;
				rowH = 0;
			}
			
			MGSpriteData sprite = newSprite(parts[0], w, h, penX, penY, inSheetName, inIs2X);
			sprite.prepArraysWithNumFrames(frames);
			sprite.createBaseRenderDataFromSourceSize(tex.width, tex.height);
			sprite.totalFrames = frames;
			for (int f = 1; f <= frames && frames > 1; f++)
			{
				int fx = penX + w * (f - 1);
				if (f > 1)
					sprite.addRenderDataFromSourceWidth(tex.width, tex.height, f, w, h, fx, penY, 0, 0, 0, 0);
				MGSpriteData frame = newSprite(parts[0] + "_f" + f.ToString("D4"), w, h, fx, penY, inSheetName, inIs2X);
				frame.prepArraysWithNumFrames(1);
				frame.createBaseRenderDataFromSourceSize(tex.width, tex.height);
				_sprites[frame.spriteName] = frame;
			}
			_sprites[sprite.spriteName] = sprite;
			
			penX += w * frames;
			rowH = Mathf.Clamp(h, rowH, int.MaxValue);
		}
	}
	
	private static MGSpriteData newSprite(string inName, int inW, int inH, int inOX, int inOY, string inSheetName, bool inIs2X)
	{
		MGSpriteData sprite = new MGSpriteData();
		sprite.spriteName = inName;
		sprite.w = inW;
		sprite.h = inH;
		sprite.ox = inOX;
		sprite.oy = inOY;
		sprite.atlasTexName = inSheetName;
		sprite.is2X = inIs2X;
		return sprite;
	}
	
	public static bool checkSpriteExists(string inSpriteName)
	{
		return _sprites != null && inSpriteName != null && _sprites.ContainsKey(inSpriteName);
	}
	
	/// <summary>
	/// The named sprite, or null for an unknown name or a sheet not loaded yet.
	/// </summary>
	public static MGSpriteData getSpriteNamed(string inSpriteName)
	{
		return checkSpriteExists(inSpriteName) ? _sprites[inSpriteName] : null;
	}
	
	/// <summary>
	/// The material of the sheet holding inSprite, or null.
	/// </summary>
	public static Material getMaterialForSprite(MGSpriteData inSprite)
	{
		if (inSprite == null || !_materials.ContainsKey(inSprite.atlasTexName))
			return null;
		return _materials[inSprite.atlasTexName];
	}
}
