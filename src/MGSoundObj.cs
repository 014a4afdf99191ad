/// <summary>
/// Handle to one playing sound: what plays, how loud, whether it loops and whether it still plays.
/// </summary>
public class MGSoundObj
{
	public string name;
	public float volume;
	public bool loop;
	public bool isPlaying = true;
	
	public MGSoundObj(string inName, float inVolume, bool inLoop)
	{
		name = inName;
		volume = inVolume;
		loop = inLoop;
	}
}
