/*
 * Acts as a global asset registry: the component stores itself in a static field reachable through
 * instance, loads sprite atlases, bitmap fonts, sounds and per-class hero voice lines, and turns
 * Inspector-assigned lists of prefabs, materials and meshes into name-keyed dictionaries.
 * initialInit must run first, because it sets the static instance and constructs the atlas and
 * font loaders that init then calls. init is a coroutine that yields increasing integers from 15
 * to 100 between stages. Every dictionary the lookup getters read is built inside init, so those
 * getters only work once init has run past the matching stage. Its last stage trims the UV
 * rectangles of named atlas sprites in place.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OTTTDAssets : MonoBehaviour
{
	/// <summary>
	/// Assigned only in initialInit, so instance returns null and sfx throws NullReferenceException
	/// until initialInit has run.
	/// </summary>
	private static OTTTDAssets _instance;

	/// <summary>
	/// These strings equal the sheet names passed to MGBitmapFontLoader.loadSheet: heading is
	/// loaded in initialInit, and subHeading and body are loaded in init.
	/// </summary>
	public static string font_heading = "font_OTTTD_heading";
	public static string font_subHeading = "font_OTTTD_subHeading";
	public static string font_body = "font_OTTTD_body";
	
	/// <summary>
	/// Keyed first by class name, then by chatter type, holding whatever list loadSoundsInFolder
	/// returned. Entries are added with Dictionary.Add, so loading the same class twice, for
	/// example by running init a second time, throws ArgumentException.
	/// </summary>
	public Dictionary<string, Dictionary<string, List<string>>> heroChatter = new Dictionary<string, Dictionary<string, List<string>>>();

	public Texture test;

	/// <summary>
	/// Serialized reference that the static sfx property reads through the singleton.
	/// </summary>
	[SerializeField] private SoundEffectsList soundEffects;
	
	public Color color_fx_shockBolts;
	public Color color_fx_flux;
	public Color color_phys;
	public Color color_en;
	public Color color_fire;

	public Transform gameIntro;
	/// <summary>
	/// init replaces this with a new empty dictionary, discarding any earlier contents.
	/// </summary>
	public Dictionary<string, Transform> t3DInstanceDictionary;
	public List<Transform> t3DInstanceList;

	/// <summary>
	/// Every channel, alpha included, carries the same factor, so multiplying another Color by one
	/// of these scales RGB and alpha alike. For example, white times gcol_transparency25 gives
	/// (0.25, 0.25, 0.25, 0.25).
	/// </summary>
	public static Color gcol_transparency25 = new Color(0.25f, 0.25f, 0.25f, 0.25f);
	public static Color gcol_transparency50 = new Color(0.5f, 0.5f, 0.5f, 0.5f);
	public static Color gcol_transparency75 = new Color(0.75f, 0.75f, 0.75f, 0.75f);
	public static Color gcol_transparencyThird = new Color(0.33333333f, 0.33333333f, 0.33333333f, 0.33333333f);
	/// <summary>
	/// The channels are written as 0–255 values divided by 255, e.g. 236/255 ≈ 0.925 for red, and
	/// alpha is 1.
	/// </summary>
	public static Color gcol_healthRed = new Color(236.0f / 255.0f, 46.0f / 255.0f, 45.0f / 255.0f, 1.0f);
	public static Color gcol_healthGreen = new Color(49.0f / 255.0f, 214.0f / 255.0f, 62.0f / 255.0f, 1.0f);
	public static Color gcol_btnBlue = new Color(30.0f / 255.0f, 186.0f / 255.0f, 233.0f / 255.0f, 1.0f);
	/// <summary>
	/// The integer literal 185 is divided by the float 255.0f, so the division is done in floating
	/// point and gives ≈0.725, not 0.
	/// </summary>
	public static Color gcol_btnOrange = new Color(248.0f / 255.0f, 185 / 255.0f, 75.0f / 255.0f, 1.0f);
	public static Color gcol_uiTeal = new Color(30.0f / 255.0f, 232.0f / 255.0f, 191.0f / 255.0f, 1.0f);
	public static Color gcol_uiRed = new Color(224.0f / 255.0f, 61.0f / 255.0f, 42.0f / 255.0f, 1.0f);
	public static Color gcol_dmgImpact = new Color(220.0f / 255.0f, 232.0f / 255.0f, 48 / 255.0f, 1.0f);
	public static Color gcol_dmgEnergy = new Color(0.0f, 255.0f / 255.0f, 248.0f / 255.0f, 1.0f);
	public static Color gcol_dmgFire = new Color(225.0f / 255.0f, 100.0f / 255.0f, 31.0f / 255.0f, 1.0f);
	public static Color gcol_btnTextLabelDarkBlue = new Color(18.0f/255.0f, 69.0f/255.0f, 128.0f/255.0f, 1.0f);
	public static Color gcol_bgDarken = new Color(60.0f / 255.0f, 60.0f / 255.0f, 60.0f / 255.0f, 1.0f);
	
	public static Color gcol_deepBlue = new Color(6.0f/ 255.0f, 19.0f/ 255.0f, 53.0f/ 255.0f, 1.0f);
	public static Color gcol_deepRed = new Color(27.0f/ 255.0f, 2.0f/ 255.0f, 0.0f, 1.0f);
	
	/// <summary>
	/// Color is a struct, so these fields copy the value at static initialisation. Reassigning
	/// gcol_btnBlue or gcol_btnOrange later does not change them.
	/// </summary>
	public static Color gcol_ref_passiveSkillColor = gcol_btnBlue;
	public static Color gcol_ref_activeSkillColor = gcol_btnOrange;
	
	/// <summary>
	/// These name the two boolean arguments of MGAtlasLoader.loadSheet: ENABLED and DISABLED go in
	/// the third position, AUTOHALFSIZE and MANUAL in the fourth. ENABLED and AUTOHALFSIZE are both
	/// true, so only the argument position gives them different meanings.
	/// </summary>
	private static bool CONST_2X_ENABLED = true;
	private static bool CONST_2X_DISABLED = false;
	private static bool CONST_2X_AUTOHALFSIZE = true;
	private static bool CONST_2X_MANUAL = false;
	
	/// <summary>
	/// The colour is the same in both fields; only alpha differs, 0.5 here and 0.1 in the _10A
	/// variant.
	/// </summary>
	public static Color HUD_Blue = new Color(0, 0.73f, 1, .5f);
	public static Color HUD_Blue_10A = new Color(0, 0.73f, 1, .1f);
	
	/// <summary>
	/// Throws NullReferenceException if read before initialInit has set the instance.
	/// </summary>
	public static SoundEffectsList sfx {
		get {
			return instance.soundEffects;
		}
	}

	/// <summary>
	/// The loader objects are constructed and then discarded, and all later work goes through their
	/// static loadSheet methods. Only the ui_shared atlas and the heading font are loaded here;
	/// everything else waits for init.
	/// </summary>
	public void initialInit ()
	{
		_instance = this;
		new MGAtlasLoader();
		MGAtlasLoader.loadSheet("spritesheets/", "ui_shared", CONST_2X_ENABLED, CONST_2X_MANUAL, "Custom/MGBasic_VColor_TexAlphaMask");
		new MGBitmapFontLoader();
		MGBitmapFontLoader.loadSheet("bitmapFonts/", "font_OTTTD_heading");
	}
	
	/// <summary>
	/// Stages run in a fixed order: sounds, music, voice lines for seven classes, atlases, fonts,
	/// hit shader, lookup dictionaries, armour, enemies and finally UV trimming. The UV trimming
	/// looks sprites up by name, so it has to come after the atlases that contain them are loaded.
	/// A name whose sprite is not found is skipped silently.
	/// </summary>
	public IEnumerator init()
	{
		MGSoundManager.instance.loadSoundsInFolder("Sound");
		yield return 15;
		
		MGSoundManager.instance.loadSoundsInFolder("Music");
		yield return 30;
		
		// Each class name here must match the armour keys and the getHeroTransformByName cases,
		// because callers use the same strings against all three lookups.
		loadHeroChatterForClass("assault");
		yield return 40;
		
		loadHeroChatterForClass("bombardier");
		yield return 45;
		
		loadHeroChatterForClass("engineer");
		yield return 50;

		loadHeroChatterForClass("recon");
		yield return 55;

		loadHeroChatterForClass("rocketeer");
		yield return 60;

		loadHeroChatterForClass("saboteur");
		yield return 65;
		
		loadHeroChatterForClass("scientist");
		yield return 70;
		
		// UI sheets pass ENABLED; the gp_fx sheets pass DISABLED with MANUAL. ui_depth and the
		// additive effect sheets name their own shaders, and gp_fx_trans passes an empty shader
		// string.
		MGAtlasLoader.loadSheet("spritesheets/", "ui_title", CONST_2X_ENABLED, CONST_2X_MANUAL, "Custom/MGBasic_VColor_TexAlphaMask");
		MGAtlasLoader.loadSheet("spritesheets/", "ui_01", CONST_2X_ENABLED, CONST_2X_MANUAL, "Custom/MGBasic_VColor_TexAlphaMask");
		MGAtlasLoader.loadSheet("spritesheets/", "ui_inGame_A", CONST_2X_ENABLED, CONST_2X_AUTOHALFSIZE, "Custom/MGBasic_VColor_TexAlphaMask");
		MGAtlasLoader.loadSheet("spritesheets/", "ui_inGame_C", CONST_2X_ENABLED, CONST_2X_AUTOHALFSIZE, "Custom/MGBasic_VColor_TexAlphaMask");
		MGAtlasLoader.loadSheet("spritesheets/", "ui_skillIcons", CONST_2X_ENABLED, CONST_2X_AUTOHALFSIZE, "Custom/MGBasic_VColor_TexAlphaMask");
		MGAtlasLoader.loadSheet("spritesheets/", "ui_credits", CONST_2X_ENABLED, CONST_2X_AUTOHALFSIZE, "Custom/MGBasic_VColor_TexAlphaMask");
		MGAtlasLoader.loadSheet("spritesheets/", "ui_weapons", CONST_2X_ENABLED, CONST_2X_MANUAL, "Custom/MGBasic_VColor_TexAlphaMask");
		MGAtlasLoader.loadSheet("spritesheets/", "ui_iAP", CONST_2X_ENABLED, CONST_2X_AUTOHALFSIZE, "Custom/MGBasic_VColor_TexAlphaMask");
		MGAtlasLoader.loadSheet("spritesheets/", "ui_depth", CONST_2X_ENABLED, CONST_2X_MANUAL, "Unlit/TransparentWithDepthBuffer");
		
		MGAtlasLoader.loadSheet("spritesheets/", "gp_fx_cutout_A", CONST_2X_DISABLED, CONST_2X_MANUAL, "Custom/simpleADD");
		MGAtlasLoader.loadSheet("spritesheets/", "gp_fxAdd", CONST_2X_DISABLED, CONST_2X_MANUAL, "Custom/simpleADD");
		MGAtlasLoader.loadSheet("spritesheets/", "gp_fx_trans", CONST_2X_DISABLED, CONST_2X_MANUAL, "");
		yield return 80;
				
		MGBitmapFontLoader.loadSheet("bitmapFonts/", "font_OTTTD_subHeading");
		MGBitmapFontLoader.loadSheet("bitmapFonts/", "font_OTTTD_body");
		yield return 85;
		
		// Shader.Find returns null when the shader is absent. Loading then continues after the
		// logged error, and addHitMaterialToLookup returns null from that point on.
		hitShader = Shader.Find("spriteAtlasOpaque_lighten");
		if(!hitShader) {
			Debug.LogError("GE_Assets > failed to find hit shader (spriteAtlasOpaue_lighten)");
		}
		
		//make sure we have no duplicates
		_materialLookup = new Dictionary<string, Material>();
		// The first material with a given name wins; each later duplicate is logged and left out
		// instead of throwing.
		foreach(Material m in materialLookups) {
			if(_materialLookup.ContainsKey(m.name) == false) {
				_materialLookup.Add(m.name, m);
			}
			else{
				Debug.LogError("trying to add two material lookups with the same name: " + m.name);
			}
		}
		
		// Recreated empty here and filled only by addHitMaterialToLookup. Calling that method
		// before init reaches this point finds the field unassigned.
		hitMaterialLookup = new Dictionary<string, Material>();
		if(hitShader != null) {
		}
		
		_gameLevelDictionary = new Dictionary<string, Transform>();
		// Unlike the material loop, this and the next two loops use Add directly. Two Transforms
		// with the same name throw ArgumentException, which ends the coroutine before later stages
		// run.
		foreach(Transform t in gameLevels) {
			_gameLevelDictionary.Add(t.name, t);
		}
		
		_towerPrefabDictionary = new Dictionary<string, Transform>();
		foreach(Transform t in towerPrefabs) {
			_towerPrefabDictionary.Add(t.name, t);
		}
		
		_heroWeaponsDictionary = new Dictionary<string, Transform>();
		foreach(Transform t in heroWeapons) {
			_heroWeaponsDictionary.Add(t.name, t);
		}
		
		yield return 90;
		
		// The keys are class names; the "bombardier" key takes its list from the
		// suit_bombadierDefault field.
		_armourSets = new Dictionary<string, List<MeshFilter>>();
		_armourSets.Add("recon", suit_reconDefault);
		_armourSets.Add("saboteur", suit_saboteurDefault);
		_armourSets.Add("rocketeer", suit_rocketeerDefault);
		_armourSets.Add("engineer", suit_engineerDefault);
		_armourSets.Add("assault", suit_assaultDefault);
		_armourSets.Add("bombardier", suit_bombadierDefault);
		_armourSets.Add("scientist", suit_scientistDefault);
		
		// Both enemy lists feed one dictionary, so an enemy name that appears in both lists, or
		// twice in one, throws on Add.
		enemyPrefabs = new Dictionary<string, Transform>();
		foreach(Transform t in enemyList_steamCrust) {
			enemyPrefabs.Add(t.name, t);
		}
		foreach(Transform t in enemyList_horror) {
			enemyPrefabs.Add(t.name, t);
		}
		yield return 95;

		t3DInstanceDictionary = new Dictionary<string, Transform>();
		
		
		
		// Left pieces trim only their right edge (0, .2), middle pieces trim both edges, and right
		// pieces trim only their left edge. gBottomSlab is trimmed on both axes.
		contractUVsHorizontal("gTitleBannerBGMidSection", .1f, .1f);
		contractUVsHorizontal("gTitleBannerBGLeft", 0, .1f);
		
		
		contractUVsHorizontal("gHeroCellFrameRight", .1f, 0);
		
		contractUVsHorizontal("gHero9GridFrameLeft", 0, .2f);
		contractUVsHorizontal("gHero9GridFrameMid", .2f, .2f);
		
		contractUVsHorizontal("gThinTitleBarLeft", 0, .2f);
		contractUVsHorizontal("gThinTitleBarMid", .2f, .2f);
		
		contractUVsHorizontal("gItemRowLeft", 0, .2f);
		contractUVsHorizontal("gItemRowMid", .2f, .2f);
		
		contractUVsHorizontal("gHeroViewFrameLeft", 0, .2f);
		contractUVsHorizontal("gHeroViewFrameMid", .2f, .2f);
		
		contractUVsHorizontal("gNewHeroFrameLeft", 0, .2f);
		contractUVsHorizontal("gNewHeroFrameMid", .2f, .2f);
	
		contractUVsHorizontal("gShopTabActiveLeft", 0, .2f);
		contractUVsHorizontal("gShopTabActiveMid", .2f, .2f);
		
		contractUVsHorizontal("gItemListHeaderLeft", 0, .2f);
		contractUVsHorizontal("gItemListHeaderMid", .2f, .2f);
		
		contractUVsHorizontal("gLevelSelectorFrameLeft", 0, .2f);
		contractUVsHorizontal("gLevelSelectorFrameMid", .2f, .2f);
		
		contractUVsHorizontal("gLevelSelectRowLeft", 0, .2f);
		contractUVsHorizontal("gLevelSelectRowMid", .2f, .2f);
		
		contractUVsHorizontal("gEndScreenLeft", 0, .2f);
		contractUVsHorizontal("gEndScreenMid", .2f, .2f);
		contractUVsHorizontal("gEndScreenUnderlayMid", .2f, .2f);
		
		contractUVsHorizontal("gHeroDiedLeft", 0, .2f);
		contractUVsHorizontal("gHeroDiedMid", .2f, .2f);
		
		contractUVsHorizontal("gLargeTipBoxLeft", 0, .2f);
		contractUVsHorizontal("gLargeTipBoxMid", .2f, .2f);
		
		contractUVsHorizontal("gCampaignProgressFrameLeft", 0, .2f);
		contractUVsHorizontal("gCampaignProgressFrameMid", .2f, .2f);
		
		contractUVsHorizontal("gBulletinFrameLeft", 0, .2f);
		contractUVsHorizontal("gBulletinFrameMid", .2f, .2f);
		
		contractUVsHorizontal("gNewUnlockOuterFrameLeft", 0, .2f);
		contractUVsHorizontal("gNewUnlockOuterFrameMid", .2f, .2f);
		
		contractUVsHorizontal("gOptionsFrameLeft", 0, .2f);
		contractUVsHorizontal("gOptionsFrameMid", .2f, .2f);

		contractUVsHorizontal("gOptionsMusicSliderLeft", 0, .2f);
		contractUVsHorizontal("gOptionsMusicSliderMid", .2f, .2f);
		
		contractUVsHorizontal("gPopupBoxLeft", 0, .2f);
		contractUVsHorizontal("gPopupBoxMid", .2f, .2f);
		
		contractUVsHorizontal("gEquippedItemLeft", 0, .005f);
		contractUVsHorizontal("gEquippedItemMid", .2f, .2f);
		contractUVsHorizontal("gEquippedItemRight", .2f, 0);
		
		contractUVsHorizontal("gPrimaryStatFrameLeft", 0, .1f);
		contractUVsHorizontal("gPrimaryStatFrameMid", .1f, .1f);
		contractUVsHorizontal("gPrimaryStatFrameRight", 0.01f, 0);
		
		
		contractUVsHorizontal("gBottomSlab", .1f, .1f);
		contractUVsVertical("gBottomSlab", .1f, .1f);
		
		contractUVsHorizontal("gFloatingTipBoxLeft", 0, .1f);
		contractUVsHorizontal("gFloatingTipBoxMid", .1f, .1f);
		
		contractUVsHorizontal("gGroundStretch", .1f, .1f);
		
		contractUVsHorizontal("gIAPCellLeft", 0, .1f);
		contractUVsHorizontal("gIAPCellMid", .1f, .1f);
		
		contractUVsHorizontal("gSaveFileInfoLeft", 0, .1f);
		contractUVsHorizontal("gSaveFileInfoMid", .1f, .1f);
		
		yield return 100;
	}
	
	/// <summary>
	/// Builds a copy of m that uses the hit shader and m's main texture. It registers m under its
	/// own name and the copy under name + "_hit", then returns the copy. Registering two materials
	/// with the same name throws on Add. If hitShader is null, nothing is added and the method
	/// returns null.
	/// </summary>
	public Material addHitMaterialToLookup(Material m)
	{
		if(hitShader != null) {
			Material temp = new Material(hitShader);
			temp.name = m.name + "_hit";
			temp.SetTexture("_MainTex", m.mainTexture);
			hitMaterialLookup.Add(m.name, m);
			hitMaterialLookup.Add(m.name + "_hit", temp);
			return temp;
		}
		return null;
	}
	
	/// <summary>
	/// temp is added to heroChatter before it is filled; because it is a reference, the entries
	/// added afterwards still appear under the class key.
	/// </summary>
	private void loadHeroChatterForClass(string inClassName)
	{
		Dictionary<string, List<string>> temp = new Dictionary<string, List<string>>();
		heroChatter.Add(inClassName, temp);
	
		// The dictionary key is "afterKilling" but the folder requested is "afterkilling", so the
		// key and the folder name are not the same string.
		temp.Add("afterKilling", loadHeroChatterForType(inClassName, "afterkilling"));
		temp.Add("awaitOrder", loadHeroChatterForType(inClassName, "awaitOrder"));
		temp.Add("death", loadHeroChatterForType(inClassName, "death"));
		temp.Add("defeat", loadHeroChatterForType(inClassName, "defeat"));
		temp.Add("fallenAlly", loadHeroChatterForType(inClassName, "fallenAlly"));
		temp.Add("greeting", loadHeroChatterForType(inClassName, "greeting"));
		temp.Add("hurt", loadHeroChatterForType(inClassName, "hurt"));
		temp.Add("idle", loadHeroChatterForType(inClassName, "idle"));
		temp.Add("receiveOrder", loadHeroChatterForType(inClassName, "receiveOrder"));
		temp.Add("taunt", loadHeroChatterForType(inClassName, "taunt"));
		temp.Add("victory", loadHeroChatterForType(inClassName, "victory"));
		temp.Add("usePower", loadHeroChatterForType(inClassName, "usePower"));
		
		loadHeroChatterForType(inClassName, "specialCase");
	}
	
	/// <summary>
	/// Builds a path of the form hero_voices/&lt;class&gt;/&lt;type&gt;; for example, ("recon",
	/// "taunt") becomes "hero_voices/recon/taunt".
	/// </summary>
	private List<string> loadHeroChatterForType(string inClassName, string inChatterType)
	{
		return MGSoundManager.instance.loadSoundsInFolder("hero_voices/" + inClassName + "/" + inChatterType);
	}
	
	/// <summary>
	/// Moves the x of UVs 0 and 2 right by (w/sw)*inLeft and the x of UVs 1 and 3 left by
	/// (w/sw)*inRight. For example, w=64, sw=1024 and inLeft=.2 gives a shift of 0.0125. The cast
	/// makes the division floating point even if both fields are integers. The sprite data is
	/// edited in place and not reset, so calling this twice for the same sprite contracts it twice,
	/// and only UV set 0 changes.
	/// </summary>
	public void contractUVsHorizontal(string spriteName, float inLeft, float inRight)
	{
		//contract left side of this sprite
		MGSpriteData s = MGAtlasLoader.getSpriteNamed(spriteName);
		if(s != null) {
			s.getUVs(0)[0].x += ((float)s.w / s.sw) * inLeft;
			s.getUVs(0)[1].x -= ((float)s.w / s.sw) * inRight;
			s.getUVs(0)[2].x += ((float)s.w / s.sw) * inLeft;
			s.getUVs(0)[3].x -= ((float)s.w / s.sw) * inRight;
		}
	}
	
	/// <summary>
	/// Lowers the y of UVs 0 and 1 by (h/sw)*inTop and raises the y of UVs 2 and 3 by
	/// (h/sw)*inBottom. For example, h=32, sw=1024 and inTop=.1 gives 0.003125. Like the horizontal
	/// version, it edits the sprite in place and adds up over repeated calls.
	/// </summary>
	public void contractUVsVertical(string spriteName, float inTop, float inBottom)
	{
		MGSpriteData s = MGAtlasLoader.getSpriteNamed(spriteName);
		if(s != null) {
			s.getUVs(0)[0].y -= ((float)s.h / s.sw) * inTop;
			s.getUVs(0)[1].y -= ((float)s.h / s.sw) * inTop;
			s.getUVs(0)[2].y += ((float)s.h / s.sw) * inBottom;
			s.getUVs(0)[3].y += ((float)s.h / s.sw) * inBottom;
		}
	}

	/// <summary>
	/// Checks for the key without logging, so callers can test first and avoid the error that
	/// getHeroWeaponByName logs on a miss.
	/// </summary>
	public bool checkWeaponExists(string inKey)
	{
		return _heroWeaponsDictionary.ContainsKey(inKey);
	}
	
	public Transform getHeroWeaponByName(string inKey)
	{
		if(_heroWeaponsDictionary.ContainsKey(inKey)) {
			return _heroWeaponsDictionary[inKey];
		} else {
			Debug.LogError("getWeaponByName > key not found: " + inKey);
			return null;
		}
	}
	
	/// <summary>
	/// A miss is logged as a warning rather than an error and returns null. The dictionary only
	/// exists after init.
	/// </summary>
	public Material getMaterialByName(string inName)
	{
		if(_materialLookup.ContainsKey(inName)) {
			return _materialLookup[inName];
		} else {
			Debug.LogWarning("could not find material: " + inName);
			return null;
		}
	}
	
	/// <summary>
	/// On a miss this returns a new empty list instead of null, so callers can iterate the result
	/// without a null check; each miss allocates a fresh list.
	/// </summary>
	public List<MeshFilter> getHeroArmourSetByName(string inKey)
	{
		if(_armourSets.ContainsKey(inKey)) {
			return _armourSets[inKey];
		} else {
			Debug.LogError("getArmourSetByName > key not found: " + inKey);
			return new List<MeshFilter>();
		}
	}
	
	/// <summary>
	/// Matches the exact, case-sensitive class names with a switch over the serialized hero fields,
	/// not a dictionary, so it works even before init. Any other name logs an error and returns
	/// null.
	/// </summary>
	public Transform getHeroTransformByName(string inName)
	{
		switch(inName) {
			case "assault":
				return hero_assault;
			case "bombardier":
				return hero_bombardier;
			case "recon":
				return hero_recon;
			case "saboteur":
				return hero_saboteur;
			case "rocketeer":
				return hero_rocketeer;
			case "engineer":
				return hero_engineer;
			case "scientist":
				return hero_scientist;
			default:
				Debug.LogError("could not get hero transform for name: " + inName);
				return null;
		}
	}
	
	public void auditMissionFiles(List<string> inMapNames)
	{
	}
	
	/// <summary>
	/// Logs an error on a miss as well as returning false, so use it only when a missing level is
	/// itself the error.
	/// </summary>
	public bool levelNameIsValidAndExists(string inName)
	{
		if(!_gameLevelDictionary.ContainsKey(inName)) {
			Debug.LogError("no level exists with the name: " + inName);
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// Returns null on a miss after logging, so a caller that does not check will fail later with
	/// NullReferenceException.
	/// </summary>
	public Transform getLevelByName(string inName)
	{
		if(!_gameLevelDictionary.ContainsKey(inName)) {
			Debug.LogError("no level exists with the name: " + inName);
			return null;
		}
		return _gameLevelDictionary[inName];
	}
	
	/// <summary>
	/// Keys are the prefab Transform names from towerPrefabs; a miss logs an error and returns
	/// null.
	/// </summary>
	public Transform getTowerTransformByLookup(string inTowerName)
	{
		if(!_towerPrefabDictionary.ContainsKey(inTowerName)) {
			Debug.LogError("bad tower lookup: " + inTowerName);
			return null;
		}
		return _towerPrefabDictionary[inTowerName];
	}
	
	/// <summary>
	/// Looks up the merged dictionary of both enemy lists, keyed by Transform name; a miss logs an
	/// error and returns null.
	/// </summary>
	public Transform getEnemyTransformByLookup(string inEnemy)
	{
		if(!enemyPrefabs.ContainsKey(inEnemy)) {
			Debug.LogError("bad enemy lookup: " + inEnemy);
			return null;
		}
		return enemyPrefabs[inEnemy];
	}
	
	/// <summary>
	/// Reads the static field set in initialInit and does not search the scene for the component.
	/// </summary>
	public static OTTTDAssets instance {
		get {
			return _instance;
		}
	}
	
	/// <summary>
	/// Read once by init to build _materialLookup; later changes to this list are not reflected in
	/// the lookup.
	/// </summary>
	public List<Material> materialLookups;
	private Dictionary<string, Material> _materialLookup;

	public Material sc_enviro_atlas;
	public Material hero_atlas;
	public Material mat_maskOccluder;
	
	public Transform worldMap_steamCrust;
	public Transform TEMP_hc_hero_engineerBackpack;
	public Material mat_horrorExplosion;

	public Transform mapMarker;
	public Transform mapMarkerPassed;
	public Transform mapMarkerLocked;

	public Transform screenLayout_missionView;
	
	/// <summary>
	/// Each level is reachable only by its Transform name once init has copied this list into
	/// _gameLevelDictionary.
	/// </summary>
	public List<Transform> gameLevels;
	private Dictionary<string, Transform> _gameLevelDictionary;
	
	public Material mat_fx_colorgeo_ADD;
	public Material mat_fx_colorgeo_NORM;
	public Material mat_fx_rim;
	
	public Material mat_transWhite;
	public Material mat_stealth;
	public Material mat_villain;
	public Material mat_electro;
	public Material mat_quatum;
	public Material mat_glowRed;
	public Material mat_bombardierHead;
	public Material mat_saboteurBackpack;
	
	public Material mat_explosion3;

	public List<Material> baseUnitMaterials;
	public Dictionary<string, Material> hitMaterialLookup;
	/// <summary>
	/// Hidden from the Inspector because init fills it from Shader.Find.
	/// </summary>
	[HideInInspector] public Shader hitShader;
	
	public Transform smallShadow;
	
	
	public Transform fx_fluxReverser;
	public Transform fx_basicShield;
	public Transform fx_lootCollect;
	public Transform fx_fireBlob;
	public Transform fx_fireBlobBig;
	public Transform fx_brightEnergyLine;
	public Transform fx_explosionHemisphere;
	public Transform fx_explosionFullSphere;
	public Transform fx_groundSmokeSplash;
	public Transform fx_particleExplosion;
	public Transform fx_particleExplosionHorror;
	public Transform fx_particleExplosionElectro;
	
	public Transform falloffCylinder_rimFX;//this is an imposter
	
	public Transform blackPlane;
	public Transform ground_steamcrust;
	public Transform ground_horror;
	public Transform ground_robo;
	
	public List<Transform> splatter_blood;
	
	private Dictionary<string, Transform> _towerPrefabDictionary;
	
	/// <summary>
	/// Source list for _towerPrefabDictionary; prefab names must be unique, or init throws.
	/// </summary>
	public List<Transform> towerPrefabs;
	
	/// <summary>
	/// Null until init builds it from the two enemy lists below.
	/// </summary>
	public Dictionary<string, Transform> enemyPrefabs;
	
	public List<Transform> enemyList_steamCrust;
	public List<Transform> enemyList_horror;
	
	public Transform herocorp_hq;
	public Transform herocorp_tank;
	public Transform herocorp_chopper;
	public Transform herocorp_defenderMine;
	public Transform herocorp_velocadrone;
	public Transform misc_scientistTentacle;
	
	/// <summary>
	/// getHeroTransformByName returns these fields directly by class name.
	/// </summary>
	public Transform hero_recon;
	public Transform hero_saboteur;
	public Transform hero_rocketeer;
	public Transform hero_engineer;
	public Transform hero_assault;
	public Transform hero_bombardier;
	public Transform hero_scientist;
	
	/// <summary>
	/// These lists become the values of _armourSets in init and are returned without copying, so
	/// callers that change a returned list change the stored one.
	/// </summary>
	public List<MeshFilter> suit_reconDefault;
	public List<MeshFilter> suit_saboteurDefault;
	public List<MeshFilter> suit_rocketeerDefault;
	public List<MeshFilter> suit_engineerDefault;
	public List<MeshFilter> suit_assaultDefault;
	public List<MeshFilter> suit_bombadierDefault;
	public List<MeshFilter> suit_scientistDefault;
	
	public List<MeshFilter> lightHeroSuitB;
	public List<MeshFilter> mediumHeroSuitB;
	public List<MeshFilter> heavyHeroSuitB;
	
	private Dictionary<string, List<MeshFilter>> _armourSets;
	
	/// <summary>
	/// Copied into _heroWeaponsDictionary by Transform name; duplicate names stop init with an
	/// exception.
	/// </summary>
	public List<Transform> heroWeapons;
	private Dictionary<string, Transform> _heroWeaponsDictionary;
	
	public List<Transform> shrap_steamCrust_pinata;
	public List<Transform> shrap_steamCrust_fish;
	public List<Transform> shrap_steamCrust_crustacean;
	public List<Transform> shrap_steamCrust_goldArmor;
	
	public List<Transform> shrap_horror_meaty;
	
	public List<Transform> shrap_hero;
	
	public List<Transform> shrap_mechanical;
	
	public Transform tower_installPoint;
	
	//special effects dynamics
	public Transform dynForce_fluxShockwave;
	public Transform dynForce_satCannon;
	public Transform dynForce_disruptionField;
	public Transform dynForce_quantumField;
	public Transform dynForce_cloakingField;
	
	public Transform offHandTool_repairGun;
	
	public Transform enemywpn_tankCannonA;
	public Transform enemywpn_acDoubleBarrel;
	
	public Transform delayedTowerDeployment;
	
	public Transform projectile_fireBomb;
	public Transform projectile_electroBomb;
	public Transform projectile_impactBomb;
	public Transform projectile_LRM;
	public Transform projectile_landMine;
	public Transform projectile_fireMine;
	
	public Transform lootCoin;
	
	//ui for towersDef
	public Transform ui_selectionRing;
	public Transform ui_selectionRingUnit;
	public Transform ui_groundTipMarker;
	public Transform ui_rangeDisplay;
	
	public Transform ui_towerBuildCard;
	public Transform ui_towerRepairCard;
	public Transform ui_towerUpgradeCard;
	public Transform ui_towerSellCard;
	
	public Transform ui_heroPortrait;
	public Transform ui_hqHealthBar;
	public Transform ui_heroAbility;
	public Transform ui_hqButton;
	
	public Transform ui_hqInventoryObj;
	public Transform ui_unitDisplayPanel;
	
	public Transform ui_verticalPercentageBar;
	public Transform ui_wpndmgPie;
	
	public Transform ui_towerBuildInfo;
	
	public Transform ui_tipBox;
	
	public Transform screenHUD_cashWaveBG;
	
	public Transform screenHUD_nextWaveBtn;
	
	public Transform screenHUD_enemyMark;
	public Transform mapHUD_destinationLocator;
	public Transform mapHUD_labeledMarker;
	
	public Transform mapHUD_incomingDeployment;
	public Transform mapHUD_enemySeekerMarker;
	public Transform mapHUD_markEnemyDisplay;
	
	public Transform mapHUD_groundTargetWarningBlip;
	
	public Transform planetPrefabSteamcrust;
	public Transform planetPrefabHorror;
}
