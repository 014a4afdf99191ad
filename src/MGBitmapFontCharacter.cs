/*
 * Sprite data for one bitmap-font glyph, adding layout offsets, advance width, line height and a
 * key code to the base sprite fields.
 */
using UnityEngine;

public class MGBitmapFontCharacter : MGSpriteData
{
	public float xOffset;
	public float yOffset;
	
	public float lineHeight;
	public float xAdvance;
	
	public int keyCode;
	
	/// <summary>
	/// Fixes totalFrames at 1; lineHeight is not set here.
	/// </summary>
	public void initCharacterData(string inSpriteName, int inW, int inH, int inOX, int inOY, int inXoffset, int inYoffset, int inXAdvance, int inKeyCode)
	{
		w = inW;
		h = inH;
		
		ox = inOX;
		oy = inOY;
		
		xOffset = inXoffset;
		yOffset = inYoffset;
		
		xAdvance = inXAdvance;
		spriteName = inSpriteName;
		
		keyCode = inKeyCode;
		
		totalFrames = 1;
	}
}
