/*
 * Sways a chain of arm parts on a shared sine wave, each part phase-shifted further than the last
 * by random amounts, around the arm's starting rotation.
 */
using UnityEngine;
using System.Collections.Generic;

public class GE_ShanktopusArm : MonoBehaviour {
	public List<GameObject> tParts;
	public List<float> sinOffsets = new List<float>();
	
	private float _armSin;
	
	private Vector3 _initialRotation;
	
	void Start () {
		_armSin = Random.value*MathLib.R360;
		_initialRotation = transform.rotation.eulerAngles;
		
		for (int i = 0; i < tParts.Count; i++) {
			// Each offset lies between 0.33 and 1.33 radians.
			sinOffsets.Add(0.33f + Random.value);
		}
	}
	
	void Update () {
		_armSin += 0.04f*MGTime.deltaP;
		
		int ix = 0;
		float sinOffset = 0.0f;
		foreach (GameObject part in tParts)
		{
			part.transform.rotation = Quaternion.Euler(new Vector3(
				_initialRotation.x-25+35*Mathf.Sin(_armSin+sinOffset),
				_initialRotation.y+25*Mathf.Sin(_armSin+sinOffset),
				_initialRotation.z+25*Mathf.Sin(_armSin+sinOffset)));
			
			// Offsets accumulate, so the first part uses phase 0 and each later part lags further,
			// giving a travelling wave.
			sinOffset += sinOffsets[ix];
			
			ix++;
		}
	}
}
