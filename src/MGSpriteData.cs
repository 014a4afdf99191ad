using UnityEngine;

/// <summary>
/// One atlas sprite: its size and place on the atlas in pixels, the atlas width (sw) and height
/// (sh), and the UVs of each frame in the order top-left, top-right, bottom-left, bottom-right.
/// The UV arrays are shared: changing one changes the sprite for every later user.
/// </summary>
public class MGSpriteData
{
	public string spriteName;
	public int w;
	public int h;
	public int ox;
	public int oy;
	public int sw;
	public int sh;
	public int texID;
	public int totalFrames = 1;
	public string atlasTexName;
	public bool is2X;
	public bool isBitmapFontCharacter;
	
	private Vector2[][] _uvs;
	
	public void prepArraysWithNumFrames(int inNumFrames)
	{
		_uvs = new Vector2[inNumFrames][];
	}
	
	/// <summary>
	/// Frame 1 (index 0) from this sprite's own place on an inSourceW by inSourceH atlas.
	/// </summary>
	public void createBaseRenderDataFromSourceSize(int inSourceW, int inSourceH)
	{
		sw = inSourceW;
		sh = inSourceH;
		_uvs[0] = uvsFor(inSourceW, inSourceH, w, h, ox, oy);
	}
	
	/// <summary>
	/// Adds frame inFrame, counted from 1; the last four values (trims) are unused.
	/// </summary>
	public void addRenderDataFromSourceWidth(int inSourceW, int inSourceH, int inFrame, int inW, int inH, int inOX, int inOY, int a, int b, int c, int d)
	{
		_uvs[inFrame - 1] = uvsFor(inSourceW, inSourceH, inW, inH, inOX, inOY);
	}
	
	/// <summary>
	/// The live UVs of inFrame, counted from 0 and clamped to the frames there are.
	/// </summary>
	public Vector2[] getUVs(int inFrame)
	{
		return _uvs[Mathf.Clamp(inFrame, 0, _uvs.Length - 1)];
	}
	
	/// <summary>
	/// Atlas y runs down from the top and UV v runs up from the bottom.
	/// </summary>
	private static Vector2[] uvsFor(float inSourceW, float inSourceH, float inW, float inH, float inOX, float inOY)
	{
		float u0 = inOX / inSourceW;
		float u1 = (inOX + inW) / inSourceW;
		float vTop = 1f - inOY / inSourceH;
		float vBottom = 1f - (inOY + inH) / inSourceH;
		return new Vector2[] { new Vector2(u0, vTop), new Vector2(u1, vTop), new Vector2(u0, vBottom), new Vector2(u1, vBottom) };
	}
}
