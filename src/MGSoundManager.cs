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

/// <summary>
/// Sound effects and music by clip name. Clips are registered from Resources folders; a name with
/// no clip plays nothing. Nothing is heard here: the manager keeps what plays, the music and its
/// volume, and the sound setting; GE_Main.LoadData applies the saved options to them.
/// </summary>
public class MGSoundManager
{
	private static MGSoundManager _instance;
	
	public bool _audioSoundOn = true;
	public float _audioMusicVolume = 1f;
	
	private System.Collections.Generic.Dictionary<string, AudioClip> _clips = new System.Collections.Generic.Dictionary<string, AudioClip>();
	private MGSoundObj _music;
	
	public static MGSoundManager instance
	{
		get
		{
			if (_instance == null)
				_instance = new MGSoundManager();
			return _instance;
		}
	}
	
	/// <summary>The music playing, or null.</summary>
	public MGSoundObj music { get { return _music; } }
	
	/// <summary>
	/// Registers every clip directly in Resources/inFolder under its name and returns the names.
	/// </summary>
	public System.Collections.Generic.List<string> loadSoundsInFolder(string inFolder)
	{
		System.Collections.Generic.List<string> names = new System.Collections.Generic.List<string>();
		foreach (UnityEngine.Object o in Resources.LoadAll(inFolder, typeof(AudioClip)))
		{
			_clips[o.name] = (AudioClip)o;
			names.Add(o.name);
		}
		return names;
	}
	
	/// <summary>
	/// Starts the named clip at inVolume. Nothing plays, and null comes back, for an unknown name
	/// or while sound is off. inFlag has no effect.
	/// </summary>
	public MGSoundObj playSoundByName(string inName, bool inLoop = false, float inVolume = 1f, bool inFlag = false)
	{
		if (!_audioSoundOn || inName == null || !_clips.ContainsKey(inName))
			return null;
		return new MGSoundObj(inName, inVolume, inLoop);
	}
	
	public MGSoundObj playSoundObj(SfxItem inSfx, bool inLoop = false)
	{
		if (inSfx == null)
			return null;
		return playSoundByName(inSfx.name, inLoop, inSfx.volume);
	}
	
	public void stopSound(MGSoundObj inSound)
	{
		if (inSound != null)
			inSound.isPlaying = false;
	}
	
	/// <summary>
	/// Switches the background music; an unknown name stops it.
	/// </summary>
	public void setMusic(string inName, bool inLoop)
	{
		stopSound(_music);
		_music = _clips.ContainsKey(inName) ? new MGSoundObj(inName, _audioMusicVolume, inLoop) : null;
	}
	
	/// <summary>
	/// Applies _audioMusicVolume to the music playing.
	/// </summary>
	public void ChangeMusicVolume()
	{
		if (_music != null)
			_music.volume = _audioMusicVolume;
	}
}
