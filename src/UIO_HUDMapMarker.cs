/*
 * A map marker box that can carry a sprite, a spinning ground marker and a lifetime. Once
 * setBoxSprite has created the box sprite, width and height report that sprite's size. setTimer
 * arms auto-expiry, and Update then destructs the marker when the countdown drops below zero.
 */
using UnityEngine;

public class UIO_HUDMapMarker : MGBaseObject
{
	public GameObject mainBox;
	
	float _markerTimer;
	bool _autoExpire;
	UIO_GroundTipMarker _groundMarker;
	MGBaseObject _boxSprite;
	
	public override void init ()
	{
		base.init ();
	}
	
	public override float w{
		get{
			if ( _boxSprite != null ){
				return _boxSprite.w;
			} else {
				return base.w;
			}
		}
		set{
			base.w = value;
		}
	}
	
	public override float h{
		get{
			if ( _boxSprite != null ){
				return _boxSprite.h;
			} else {
				return base.h;
			}
		}
		set{
			base.h = value;
		}
	}
	
	public void setBoxSprite( string inSprite ){
		_boxSprite = _parentSystem.createSpriteNamed( inSprite );
		_boxSprite.transform.parent = mainBox.transform;
		_boxSprite.LPZ();
	}
	
	public void setTimer( float inTimer ){
		_autoExpire = true;
		_markerTimer = inTimer;
	}
	
	/// <summary>
	/// Replaces any earlier ground marker. The new one sits 0.1 above the given point and is
	/// parented to this marker, so it goes when the marker does.
	/// </summary>
	public void setGroundMarker(Vector3 inPosition){
		if ( _groundMarker != null ){
			_groundMarker.destruct();
		}
		_groundMarker = _parentSystem.createTypedObjectFromPrefab<UIO_GroundTipMarker>( OTTTDAssets.instance.ui_groundTipMarker );
		_groundMarker.transform.position = inPosition + new Vector3( 0, 0.1f, 0);
		_groundMarker.transform.parent = transform;
		if ( _boxSprite != null ){
			// The Y scale is half of (sprite y minus half its height) over 50; for example, y 120
			// and h2 20 give 100 / 50 * 0.5 = 1.
			_groundMarker.vertical.transform.localScale = 
				new Vector3( 2.0f, (_boxSprite.y- _boxSprite.h2 )/50*0.5f, 1 );
		}
	}
	
	public override void Update ()
	{
		base.Update ();
		
		if ( _autoExpire == true){
			_markerTimer -= MGTime.deltaTime;
			if ( _markerTimer < 0 ){
				destruct();
			}
		}
	}
	
}
