/*
 * Loads bitmap fonts described by XML font files from Resources and serves their glyphs, materials
 * and textures through static lookups. loadSheet parses one font file. It loads the page texture
 * the file names, builds a material for that texture, turns every char element into an
 * MGBitmapFontCharacter and stores it in a per-font MGFontSheet keyed by glyph id. Fonts are
 * looked up by the XML path given to loadSheet, while materials and textures are keyed by the page
 * file name without its extension. The constructor creates the shared dictionaries and finds the
 * shader, so an instance must be constructed before any static method is called; each new instance
 * discards every font loaded before it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class MGBitmapFontLoader
{
	/// <summary>
	/// Texture per page file name with the extension stripped; an entry may hold null when the
	/// texture failed to load.
	/// </summary>
	static Dictionary<string, Texture> fontTextures;
	/// <summary>
	/// One sheet per XML path as passed to loadSheet; GetLineHeight and getSpriteForKeycode look
	/// fonts up by this same key.
	/// </summary>
	static Dictionary<string, MGFontSheet> characterSprites;
	static Dictionary<string, Material> fontMaterials;
	
	/// <summary>
	/// Page file attribute of the most recently loaded sheet, overwritten on every loadSheet call.
	/// </summary>
	static string texPath;
	
	private static Shader unlitShader;
	
	/// <summary>
	/// Assigns static fields, so every construction replaces the shared dictionaries with empty
	/// ones. When the shader is not found, the error is logged and unlitShader stays null.
	/// </summary>
	public MGBitmapFontLoader()
	{
		unlitShader = Shader.Find("Custom/MGBasic_VColor_TexAlphaMask");
		if(unlitShader == null)
		{
			Debug.LogError("MGBitmapFontLoader > failed to find unlit shader (Unlit/Texture)");
		}
		
		fontTextures = new Dictionary<string, Texture>();
		characterSprites = new Dictionary<string, MGFontSheet>();
		fontMaterials = new Dictionary<string, Material>();
	}
	
	#region loadSheet
	/// <summary>
	/// If the TextAsset at basePath + xmlPath is missing, the method returns after registering an
	/// empty sheet. A later call with the same path then logs the duplicate error and fills that
	/// same sheet.
	/// </summary>
	public static void loadSheet(string basePath, string xmlPath)
	{
		MGFontSheet sheetData = null;
		
		if (!characterSprites.ContainsKey(xmlPath))
		{
			sheetData = new MGFontSheet();
			characterSprites.Add(xmlPath, sheetData);
		}
		else
		{
			Debug.LogError("duplicate font name > already loaded font called: "+ xmlPath);
			sheetData = characterSprites[xmlPath];
		}
		
		// 1) XML
		TextAsset textAsset = (TextAsset) Resources.Load(basePath + xmlPath, typeof(TextAsset));
		if(textAsset == null)
		{
			Debug.Log("failed to find asset: "+xmlPath);
			return;
		}
		
		XmlDocument xDoc = new XmlDocument();
		xDoc.LoadXml(textAsset.ToString());
		
		// 2) TEXTURE
		texPath = xDoc.GetElementsByTagName("page")[0].Attributes.GetNamedItem("file").Value;
		
		// Keeps the text before the first dot, e.g. "myfont_0.png" gives "myfont_0"; this is both
		// the texture's Resources name and the key for the material and texture.
		string filename = texPath.Split(new char[]{ '.'})[0];
		
		Texture tex = Resources.Load(basePath + filename, typeof(Texture)) as Texture;
		// A missing texture is reported further down; the glyphs then take their size from scaleW
		// and scaleH alone.
		if(tex != null)
			tex.filterMode = FilterMode.Bilinear;
		
		int tW = tex != null ? tex.width : 0;
		int tH = tex != null ? tex.height : 0;
		int texID = 1;

		// COMMON ELEMENT ELEMENT
		//<common lineHeight=\"128\" base=\"106\" scaleW=\"1024\" scaleH=\"8192\" pages=\"1\" packed=\"0\" alphaChnl=\"1\" redChnl=\"0\" greenChnl=\"0\" blueChnl=\"0\">
		if(xDoc.GetElementsByTagName("common") != null)
		{
			// scaleW and scaleH override the texture's own size, e.g. scaleW="1024" sets tW to
			// 1024 even when no texture loaded; the glyphs' base render data is computed against
			// these values.
			if(xDoc.GetElementsByTagName("common")[0].Attributes.GetNamedItem("scaleW") != null)
				tW = int.Parse(xDoc.GetElementsByTagName("common")[0].Attributes.GetNamedItem("scaleW").Value);
			
			if(xDoc.GetElementsByTagName("common")[0].Attributes.GetNamedItem("scaleH") != null)
				tH = int.Parse(xDoc.GetElementsByTagName("common")[0].Attributes.GetNamedItem("scaleH").Value);
			
			if(xDoc.GetElementsByTagName("common")[0].Attributes.GetNamedItem("lineHeight") != null)
				sheetData.LineHeight = int.Parse(xDoc.GetElementsByTagName("common")[0].Attributes.GetNamedItem("lineHeight").Value);
		}
		// The material is named after the XML path but stored under the page file name, so two
		// fonts sharing one page file share one entry and the later load replaces the earlier
		// material.
		Material newMat = new Material(unlitShader);
		newMat.name = "atlas_"+xmlPath;
		
		newMat.SetTexture("_MainTex", tex);
	
		// Queue 4000 is Unity's overlay range, so text draws after geometry and transparent
		// objects.
		newMat.renderQueue = 4000;
		
		fontMaterials[filename] = newMat;
		
		if(tex == null)
		{
			Debug.LogError("MGBitmapFontLoader > failed to load atlas texture (filename:" + filename + ") referenced in atlas XML: " + xmlPath);
		}

		// Stored even when null; getAtlasTextureNamed then reports the name as missing.
		fontTextures[filename] = tex;
		
		// CHARACTER ELEMENTS
		XmlNodeList charElements = xDoc.GetElementsByTagName("char");
		
		// The first pass builds every glyph so that the second pass can search the whole list for
		// animation frames.
		List<MGBitmapFontCharacter> allCharacters = new List<MGBitmapFontCharacter>();
		foreach (XmlNode charNode in charElements)
		{
			MGBitmapFontCharacter newChar = new MGBitmapFontCharacter();
			
			newChar.isBitmapFontCharacter = true;
			newChar.is2X = true;
			
			// Each char element needs all of these attributes; for a missing one GetNamedItem
			// returns null and reading .Value throws.
			int x = int.Parse(charNode.Attributes.GetNamedItem("x").Value);
			int y = int.Parse(charNode.Attributes.GetNamedItem("y").Value);
			int width = int.Parse(charNode.Attributes.GetNamedItem("width").Value);
			int height = int.Parse(charNode.Attributes.GetNamedItem("height").Value);
			
			int xOffset = int.Parse(charNode.Attributes.GetNamedItem("xoffset").Value);
			int yOffset = int.Parse(charNode.Attributes.GetNamedItem("yoffset").Value);
			int xAdvance = int.Parse(charNode.Attributes.GetNamedItem("xadvance").Value);
			
			//sprite ID/unicode or keycode of the character, ie: 9
			int keyCode = int.Parse(charNode.Attributes.GetNamedItem("id").Value);
			// Glyphs are named by their character, e.g. id 65 gives "fontChar_A";
			// char.ConvertFromUtf32 throws for ids that are not valid Unicode scalar values.
			string spriteName = "fontChar_" + char.ConvertFromUtf32(keyCode);

			newChar.initCharacterData (spriteName, width, height, x, y, xOffset, yOffset, xAdvance, keyCode);

			newChar.lineHeight = texID;
			
			
			allCharacters.Add(newChar);
		}
		
		foreach(MGBitmapFontCharacter rootChar in allCharacters)
		{
			// all frames?
			int findFrame = rootChar.spriteName.IndexOf("f0001");
			// A name counts as animated only if "f0001" appears after its first character; IndexOf
			// returning 0 or -1 both mean a single frame.
			bool hasMultipleFrames = findFrame > 0;
			
			List <MGBitmapFontCharacter> arrayFromFrameNames = new List<MGBitmapFontCharacter>();
			if(hasMultipleFrames)
			{
				// The text before "_f0001" becomes the root name, e.g. "x_f0001" gives "x"; the
				// other frames are the glyphs whose first underscore-separated part equals it.
				string[] frameSpriteNameSplit = rootChar.spriteName.Split(new[] { "_f0001" }, System.StringSplitOptions.None);
				
				string newRootSpriteName = frameSpriteNameSplit[0];
	
				rootChar.spriteName = newRootSpriteName;
				
				arrayFromFrameNames = getSpriteDataArrayFromExistingArrayWithNamesMatching(newRootSpriteName, allCharacters, rootChar);
				
				// One slot for the root frame plus one per matched frame.
				rootChar.prepArraysWithNumFrames(arrayFromFrameNames.Count + 1);
			}
			else
			{
				rootChar.prepArraysWithNumFrames(1);
			}

			// Frame 1 comes from the glyph's own rectangle, measured against tW and tH.
			rootChar.createBaseRenderDataFromSourceSize(tW, tH);
			
			if(arrayFromFrameNames.Count > 0)
			{
				// Extra frames are numbered from 2 and are measured against the loaded texture's
				// actual width and height rather than tW and tH.
				int frameIndex = 2;
				
				foreach(MGBitmapFontCharacter otherChar in arrayFromFrameNames)
				{
					if(rootChar == otherChar)
						continue;
					
					rootChar.addRenderDataFromSourceWidth( tex.width, tex.height, frameIndex++, otherChar.w, otherChar.h, otherChar.ox, otherChar.oy, 0, 0, 0, 0);
				}
				rootChar.totalFrames = arrayFromFrameNames.Count + 1;
			}
			else
			{
				rootChar.totalFrames = 1;
			}
			
			rootChar.texID = 0;
			
			rootChar.atlasTexName = filename;
			
			// Keyed by glyph id, so a repeated id replaces the earlier glyph; frame glyphs are
			// also stored under their own ids.
			sheetData[rootChar.keyCode] = rootChar;
		}
	}
	#endregion
	
	#region util
	/// <summary>
	/// Returns every entry other than inBaseExclude whose text before the first underscore equals
	/// inStringMatch, since equal length plus containment amounts to equality. For "abc",
	/// "abc_f0002" matches, while "abcd_f0002" and "abc" (no underscore) do not.
	/// </summary>
	public static List<MGBitmapFontCharacter> getSpriteDataArrayFromExistingArrayWithNamesMatching(string inStringMatch, List<MGBitmapFontCharacter> inArray, MGBitmapFontCharacter inBaseExclude)
	{
		List<MGBitmapFontCharacter> newArr = new List<MGBitmapFontCharacter>();
		
		foreach(MGBitmapFontCharacter o in inArray)
		{
			if(o == inBaseExclude)
				continue;
		
			string spriteName = o.spriteName;
			string[] spriteNameSplit = spriteName.Split(new[] { "_" }, System.StringSplitOptions.None);
			
			if(spriteNameSplit.Length > 1)
			{
				string restOfStringToCheck = spriteNameSplit[0];
				if(restOfStringToCheck.Length == inStringMatch.Length)
				{
					if(restOfStringToCheck.IndexOf(inStringMatch) >= 0)
					{
						newArr.Add(o);
					}
				}
			}
		}
		
		return newArr;
	}
	
	/// <summary>
	/// Logs and returns null for an unknown page name or for one whose material was stored as null.
	/// </summary>
	public static Material getAtlasMaterialNamed(string inName)
	{
		if(!fontMaterials.ContainsKey(inName) || fontMaterials[inName] == null)
		{
			Debug.Log("MGBitmapFontLoader > no material exists named: " + inName);
			return null;
		}
		
		return fontMaterials[inName];
	}
	
	public static Texture getAtlasTextureNamed(string inName)
	{	
		if(!fontTextures.ContainsKey(inName) || fontTextures[inName] == null)
		{
			Debug.Log("MGBitmapFontLoader > no texture exists named: " + inName);
			return null;
		}
		
		return fontTextures[inName];
	}
	#endregion
	
	#region sprite data access
	/// <summary>
	/// inFont is the xmlPath given to loadSheet, not the page file name; logs and returns null when
	/// either the font or the glyph id is unknown.
	/// </summary>
	public static MGBitmapFontCharacter getSpriteForKeycode(int inKeycode, string inFont)
	{
		if(!characterSprites.ContainsKey(inFont))
		{
			Debug.Log("MGBitmapFontLoader > no font exists named: " + inFont);
			return null;
		}
		
		if(!characterSprites[inFont].ContainsKey(inKeycode))
		{
			Debug.Log("MGBitmapFontLoader > no sprite exists for keycode: "+ inKeycode);
			return null;
		}
		
		return characterSprites[inFont][inKeycode];
	}
	
	/// <summary>
	/// Returns -1 when no sheet is registered under inFont.
	/// </summary>
	public static float GetLineHeight(string inFont)
	{
		if(!characterSprites.ContainsKey(inFont))
		{
			Debug.Log("MGBitmapFontLoader > no font sheet exists for keycode: " + inFont);
			return -1;
		}
		
		return characterSprites[inFont].LineHeight;
	}	
	#endregion
}
