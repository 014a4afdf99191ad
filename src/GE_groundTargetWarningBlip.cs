/*
 * Pulsing ground warning whose scale eases toward maxScale with a growing sine wobble. Once
 * _displayTime reaches 120 it shrinks by 5% per frame and destructs below 0.05. Without useTimer
 * the time never advances, so it never shrinks by itself.
 */
using UnityEngine;

public class GE_groundTargetWarningBlip : MGBaseObject
{
	public bool useTimer;
	
	public float maxScale = 0.6f;
	
	private float _displayScale = 0f;
	private float _displayTime = 0f;
	
	private float _dSin;
	private float _dSinF = 0.15f;
	private float _dSinA = 0.025f;
	
	public GE_groundTargetWarningBlip()
	{
		
	}
	
    public override void init ()
    {
        base.init ();
		
		transform.localScale = Vector3.zero;
    }

    public override void Update ()
    {
        base.Update ();
		
		_dSin += _dSinF;
		
		
		if(useTimer)
		{
			// Counted in 60ths of a second, so 120 is two seconds.
			_displayTime += MGTime.deltaTime * 60f;
		}
		
		if(_displayTime < 120)
		{
			_displayScale += (maxScale - _displayScale) * 0.1f;
			
			_dSinA += (0.2f - _dSinA) * 0.05f;
		}
		else
		{
			
			_dSinA *= 0.95f;
			
			_displayScale *= 0.95f;
			
			if(_displayScale < 0.05f)
			{
				destruct();
			}
		}
		
		float ts = _displayScale + (Mathf.Sin(_dSin) * _dSinA);
		
		// The wobble can push the scale below zero while shrinking, so it is clamped.
		if(ts < 0)
		{
			ts = 0;
		}
		
		transform.localScale = Vector3.one * ts;
    }	
}
