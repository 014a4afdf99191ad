using UnityEngine;

/// <summary>
/// Spins its object about z on UI time, so a spinner turns while game time is frozen.
/// </summary>
public class CmpUiFxSpin : MonoBehaviour
{
	public float degreesPerSecond = -360f;
	
	void Update()
	{
		transform.Rotate(0, 0, degreesPerSecond * MGTime.deltaTimeUI);
	}
}
