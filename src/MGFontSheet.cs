using System.Collections.Generic;

/// <summary>
/// Glyph table of one bitmap font, keyed by character code, with the font's line height in pixels.
/// </summary>
public class MGFontSheet : Dictionary<int, MGBitmapFontCharacter>
{
	public float LineHeight;
}
