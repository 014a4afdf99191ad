using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Bitmap-font text. setString lays the glyphs out at once, from the font metrics that
/// MGBitmapFontLoader read (pixels of 2X art, so halved into layout units), wrapping at word
/// boundaries to stay within lineWidth (0: no wrapping) and at "\n". The anchor is the object's
/// position: x is the left edge, centre or right edge by alignment; y is the centre of the first
/// line (top), the centre of the block (center) or its bottom (bottom). The borders follow.
/// </summary>
public class MGSpriteString : MGBaseObject
{
	public enum stringAlignment { left, center, right }
	public enum stringVerticalAlignment { top, center, bottom }
	
	private stringAlignment _alignment = stringAlignment.left;
	private stringVerticalAlignment _vertAlignment = stringVerticalAlignment.top;
	private float _lineWidth;
	private string _text;
	
	/// <summary>The string shown.</summary>
	public string text
	{
		get { return _text; }
	}
	private string _font;
	private Color _color = Color.white;
	private float _stringWidth;
	private float _lineHeight;
	private int _lineCount;
	private Mesh _textMesh;
	
	public stringAlignment alignment
	{
		get { return _alignment; }
		set { _alignment = value; rebuild(); }
	}
	
	public stringVerticalAlignment vertAlignment
	{
		get { return _vertAlignment; }
		set { _vertAlignment = value; rebuild(); }
	}
	
	/// <summary>Wrap width in layout units; 0 means no wrapping.</summary>
	public float lineWidth
	{
		get { return _lineWidth; }
		set { _lineWidth = value; rebuild(); }
	}
	
	/// <summary>Width of the widest line.</summary>
	public float stringWidth { get { return _stringWidth; } }
	/// <summary>Height of the whole block: lines times the line height.</summary>
	public float stringHeight { get { return _lineCount * _lineHeight; } }
	public float fieldHeight { get { return stringHeight; } }
	/// <summary>The font's line height.</summary>
	public float characterHeight { get { return _lineHeight; } }
	
	public override float baseW { get { return _stringWidth; } }
	public override float baseH { get { return stringHeight; } }
	
	protected override float leftOffset
	{
		get
		{
			if (_alignment == stringAlignment.left)
				return 0;
			return _alignment == stringAlignment.center ? -Mathf.Abs(w) * 0.5f : -Mathf.Abs(w);
		}
	}
	
	protected override float topOffset
	{
		get
		{
			if (_vertAlignment == stringVerticalAlignment.top)
				return _lineHeight * 0.5f * Mathf.Abs(transform.localScale.y);
			return _vertAlignment == stringVerticalAlignment.center ? Mathf.Abs(h) * 0.5f : Mathf.Abs(h);
		}
	}
	
	/// <summary>
	/// Shows inString in inFont and inColor; every extent is valid on return. inFlag has no effect.
	/// </summary>
	public void setString(string inString, string inFont, Color inColor, bool inFlag = false)
	{
		_text = inString ?? "";
		_font = inFont;
		_color = inColor;
		rebuild();
	}
	
	/// <summary>Shows inValue rounded to a whole number.</summary>
	public void SetDigitSequence(float inValue, string inFont, Color inColor)
	{
		setString(Mathf.RoundToInt(inValue).ToString(), inFont, inColor);
	}
	
	/// <summary>Recolours every glyph.</summary>
	public void setColor(Color inColor)
	{
		_color = inColor;
		if (_textMesh == null)
			return;
		Color[] colors = _textMesh.colors;
		for (int i = 0; i < colors.Length; i++)
			colors[i] = inColor;
		_textMesh.colors = colors;
	}
	
	/// <summary>Width of inLine in layout units; unknown glyphs take no room.</summary>
	private float measure(string inLine)
	{
		float width = 0;
		foreach (char c in inLine)
		{
			MGBitmapFontCharacter glyph = MGBitmapFontLoader.getSpriteForKeycode(c, _font);
			if (glyph != null)
				width += glyph.xAdvance * 0.5f;
		}
		return width;
	}
	
	/// <summary>Splits the text at "\n" and, with a lineWidth, between words.</summary>
	private List<string> wrap()
	{
		List<string> lines = new List<string>();
		foreach (string paragraph in _text.Split('\n'))
		{
			if (_lineWidth <= 0)
			{
				lines.Add(paragraph);
				continue;
			}
			string line = null;
			foreach (string word in paragraph.Split(' '))
			{
				string longer = line == null ? word : line + " " + word;
				if (line != null && measure(longer) > _lineWidth)
				{
					lines.Add(line);
					line = word;
				}
				else
					line = longer;
			}
			lines.Add(line ?? "");
		}
		return lines;
	}
	
	/// <summary>
	/// Measures the text and rebuilds its mesh: one quad a glyph, coloured with the text colour.
	/// </summary>
	private void rebuild()
	{
		if (_text == null)
			return;
		float lineHeight = MGBitmapFontLoader.GetLineHeight(_font);
		if (lineHeight < 0)
		{
			_stringWidth = 0;
			_lineHeight = 0;
			_lineCount = 0;
			return;
		}
		_lineHeight = lineHeight * 0.5f;
		List<string> lines = wrap();
		_lineCount = lines.Count;
		_stringWidth = 0;
		foreach (string line in lines)
			_stringWidth = Mathf.Clamp(measure(line), _stringWidth, float.MaxValue);
		
		float top = _vertAlignment == stringVerticalAlignment.top ? _lineHeight * 0.5f : _vertAlignment == stringVerticalAlignment.center ? stringHeight * 0.5f : stringHeight;
		List<Vector3> verts = new List<Vector3>();
		List<Vector2> uvs = new List<Vector2>();
		Material material = null;
		foreach (string line in lines)
		{
			float penX = _alignment == stringAlignment.left ? 0 : _alignment == stringAlignment.center ? -measure(line) * 0.5f : -measure(line);
			foreach (char c in line)
			{
				MGBitmapFontCharacter glyph = MGBitmapFontLoader.getSpriteForKeycode(c, _font);
				if (glyph == null)
					continue;
				float x0 = penX + glyph.xOffset * 0.5f;
				float y0 = top - glyph.yOffset * 0.5f;
				float x1 = x0 + glyph.w * 0.5f;
				float y1 = y0 - glyph.h * 0.5f;
				verts.Add(new Vector3(x0, y0, 0));
				verts.Add(new Vector3(x1, y0, 0));
				verts.Add(new Vector3(x0, y1, 0));
				verts.Add(new Vector3(x1, y1, 0));
				uvs.AddRange(glyph.getUVs(0));
				if (material == null)
					material = MGBitmapFontLoader.getAtlasMaterialNamed(glyph.atlasTexName);
				penX += glyph.xAdvance * 0.5f;
			}
			top -= _lineHeight;
		}
		
		int[] tris = new int[verts.Count / 4 * 6];
		Color[] colors = new Color[verts.Count];
		for (int q = 0; q < verts.Count / 4; q++)
		{
			int v = q * 4;
			tris[q * 6] = v;
			tris[q * 6 + 1] = v + 1;
			tris[q * 6 + 2] = v + 2;
			tris[q * 6 + 3] = v + 2;
			tris[q * 6 + 4] = v + 1;
			tris[q * 6 + 5] = v + 3;
		}
		for (int i = 0; i < colors.Length; i++)
			colors[i] = _color;
		
		if (_textMesh == null)
		{
			_textMesh = new Mesh();
			gameObject.AddComponent<MeshFilter>().mesh = _textMesh;
			gameObject.AddComponent<MeshRenderer>().enabled = visible;
		}
		_textMesh.Clear();
		_textMesh.vertices = verts.ToArray();
		_textMesh.uv = uvs.ToArray();
		_textMesh.colors = colors;
		_textMesh.triangles = tris;
		if (material != null)
			GetComponent<MeshRenderer>().sharedMaterial = material;
	}
}
