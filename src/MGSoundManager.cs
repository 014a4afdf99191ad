using System;
using UnityEngine;

[Serializable]
public class SoundEffectsList
{
	public SfxItem sfx_uiCoins, 
			sfx_uiSkillUp, 
			sfx_uiSubtleClick, 
			sfx_uiNotice, 
			sfx_uiWarning;
	
	public SfxItem sfx_uiPositive, 
			sfx_uiNegative;
		
	public SfxItem sfx_uiShuffle, 
			sfx_pause;	
	
	public SfxItem sfx_selectTower, 
			sfx_buildTower, 
			sfx_useAbility, 
			sfx_bringItOn, 
			sfx_quit;	
	
	public SfxItem sfx_gainXp, 
			sfx_levelUp, 
			sfx_rankStars;
	
	/// <summary>
	/// Only these two entries get defaults here; the rest come from serialized data or stay null.
	/// </summary>
	public SoundEffectsList(){
		
		sfx_uiPositive = new SfxItem("UI Sounds_2", 1f);
		sfx_uiNegative = new SfxItem("UI Sounds_1", 1f);
		
	}	
}

[Serializable]
public class SfxItem
{
	public string name = string.Empty;
	
	[Range(0f,1f)]
	public float volume = 1f;
	
	public SfxItem(string n, float vol){
		name = n;
		// Clamps to match the inspector Range, so 1.4 becomes 1.
		volume = Mathf.Clamp01(vol);
	}
}
