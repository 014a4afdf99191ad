// Engine declarations the MG framework needs beyond UnityEngine.cs and Input.cs.
namespace UnityEngine
{
	public class AudioClip : Object { }
}
