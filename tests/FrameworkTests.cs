/*
 * Exercises the UI framework directly, without the game's screen flow. newCore rebuilds a core
 * system on a reset engine with two sprite sheets loaded. tap turns a UI object's centre-origin
 * coordinates into a simulated mouse press and release, and spriteOn finds a child object by its
 * sprite name. One test checks that a later full-screen interactive sprite takes a tap aimed at a
 * button behind it. The other checks bitmap-font width, right alignment and wrapping against the
 * font's own glyph advances and line height.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class FrameworkTests
{
	/// <summary>A fresh engine with a plain core system and the shared and in-game UI sheets.</summary>
	private static MGCoreSystem newCore()
	{
		// The reset comes first, so the sheets and the core below are built on an empty engine.
		Engine.Reset();
		// The loader is constructed before its static loadSheet calls, and the instance is not
		// kept.
		new MGAtlasLoader();
		MGAtlasLoader.loadSheet("spritesheets/", "ui_shared", true, false, "Custom/MGBasic_VColor_TexAlphaMask");
		MGAtlasLoader.loadSheet("spritesheets/", "ui_inGame_C", true, true, "Custom/MGBasic_VColor_TexAlphaMask");
		MGCoreSystem core = new GameObject("core").AddComponent<MGCoreSystem>();
		core.init();
		return core;
	}
	
	/// <summary>A press and release at the UI point of inObj (1024x768 pixels, UI origin at the centre).</summary>
	private static void tap(MGBaseObject inObj)
	{
		// An object at UI (0, 0) is pressed at pixel (512, 384), the screen centre; one at (-100,
		// 50) is pressed at (412, 434).
		Vector3 pixel = new Vector3(inObj.x + 512, inObj.y + 384, 0);
		Input.SetMouse(pixel, true);
		// A 1/60 s step follows each mouse change, so the press and the release land on separate
		// frames.
		Engine.Step(1 / 60f);
		Input.SetMouse(pixel, false);
		Engine.Step(1 / 60f);
	}
	
	private static MGBaseObject spriteOn(Component inRoot, string inSprite)
	{
		// First throws when no child has that sprite, so a missing sprite fails the test here.
		return inRoot.GetComponentsInChildren<MGBaseObject>().First(o => o.spriteData != null && o.spriteData.spriteName == inSprite);
	}
	
	[Fact]
	public void tapReachesTheButtonUnlessAPopupCatcherIsInFront()
	{
		MGCoreSystem core = newCore();
		UI_Screen_TipsPreroll tips = core.addUIScreen<UI_Screen_TipsPreroll>("tips");
		core.openUIScreen("tips");
		MGBaseObject next = spriteOn(tips, "gBtnNext");
		
		// A full-screen catcher made later sits in front, as the game's pop-ups do.
		MGBaseObject catcher = tips.createSpriteNamed("gWhiteOut");
		// The scale-up makes the catcher cover the position of the next button.
		catcher.transform.localScale = Vector3.one * 80.5f;
		// Registering any handler, even doNothing, makes the catcher take the tap, so the tip
		// stays at hqTip_01.
		tips.setObjectInteraction(catcher, MGUIInteraction.interactionPhase.all, tips.doNothing);
		tap(next);
		Assert.Contains(tips.GetComponentsInChildren<MGBaseObject>(), o => o.spriteData != null && o.spriteData.spriteName == "hqTip_01");
		
		catcher.destruct();
		// The step lets the removal take effect before the second tap, which then reaches the
		// button and shows hqTip_02.
		Engine.Step(1 / 60f);
		tap(next);
		Assert.Contains(tips.GetComponentsInChildren<MGBaseObject>(), o => o.spriteData != null && o.spriteData.spriteName == "hqTip_02");
	}
	
	[Fact]
	public void stringWidthAndWrappingFollowTheFontMetrics()
	{
		MGCoreSystem core = newCore();
		new MGBitmapFontLoader();
		MGBitmapFontLoader.loadSheet("bitmapFonts/", "font_OTTTD_body");
		// The expected sizes use half of each glyph's advance and of the line height; (advA +
		// advB) * 0.5 is the width of "AB".
		float advance = (MGBitmapFontLoader.getSpriteForKeycode('A', "font_OTTTD_body").xAdvance + MGBitmapFontLoader.getSpriteForKeycode('B', "font_OTTTD_body").xAdvance) * 0.5f;
		float space = MGBitmapFontLoader.getSpriteForKeycode(' ', "font_OTTTD_body").xAdvance * 0.5f;
		float line = MGBitmapFontLoader.GetLineHeight("font_OTTTD_body") * 0.5f;
		
		MGSpriteString text = core.createCustomObject<MGSpriteString>("text");
		text.alignment = MGSpriteString.stringAlignment.right;
		text.x = 100;
		text.setString("AB", "font_OTTTD_body", Color.white);
		Assert.Equal(advance, text.stringWidth, 3);
		// Right alignment puts the string's right edge at x = 100, so a width of 30 gives a left
		// border of 70.
		Assert.Equal(100 - advance, text.borderLeft, 3);
		
		// The line fits exactly "AB AB", so "AB AB AB" wraps into two lines, the widest equal to
		// lineWidth.
		text.lineWidth = advance * 2 + space;
		text.setString("AB AB AB", "font_OTTTD_body", Color.white);
		Assert.Equal(advance * 2 + space, text.stringWidth, 3);
		Assert.Equal(2 * line, text.stringHeight, 3);
	}
}
