/*
 * Builds a horizontal banner of a fixed width from three sprites: a left cap, a middle piece
 * stretched to fill the gap, and a right cap. When no right sprite is given, the right cap is the
 * left one mirrored. initObject sets the width from its argument and the height from the taller of
 * the left cap and the middle. It also creates the title string object, which is placed and filled
 * only for a non-empty title. setColor and centerText work on the parts that initObject creates.
 */
using UnityEngine;


/** 
used for variable width panels, title banners, etc 

*/
public class UIO_VariableWidthObject : MGBaseObject
{
	MGSpriteString _objTitle = null;	
	public MGBaseObject _objLeft = null;
	public MGBaseObject _objRight = null;
	public MGBaseObject _objmiddle = null;
		
	public UIO_VariableWidthObject(){}
	
	public override void init( )
	{
		base.init( );	
	}
	
	public override float w{ get{ return _w;} }
	public override float h{ get{ return _h;} }
	
	public MGSpriteString objTitle{ get{ return _objTitle; } }
	
	public MGBaseObject objLeft{ get{ return _objLeft; } }
	public MGBaseObject objMiddle{ get{ return _objmiddle; } }
	public MGBaseObject objRight{ get{ return _objRight; } }
	
	
	/// <summary>
	/// Skips any part that is still null, so it does nothing for parts that initObject has not
	/// created yet.
	/// </summary>
	public void setColor( Color inColor)
	{
		if( _objLeft != null )
			MGMeshUtil.setMeshColorOnGameObject( _objLeft.gameObject, inColor, false);
		if( _objRight != null )
			MGMeshUtil.setMeshColorOnGameObject( _objRight.gameObject, inColor, false);
		if( _objmiddle != null )
			MGMeshUtil.setMeshColorOnGameObject( _objmiddle.gameObject, inColor, false);
	}
	
	public void initObject( string leftSprite, string midSprite, string rightSprite, string inTitle, float inWidth, Color inTitleColor, float titleOffsetX=0, float titleOffsetY=0, string customTitleFont=""  )
	{
		_w = inWidth;
		// left half
		_objLeft = _uiScreen.createSpriteNamed( leftSprite );	
		_objLeft.transform.parent = transform;
		_objLeft.transform.localPosition = new Vector3( -inWidth/2 + _objLeft.w/2, 0, 0 );
		
		// if there's no texture for a right, mirror the left
		float sca = 1;
		if( rightSprite == string.Empty )
		{
			rightSprite = leftSprite;
			sca = -1;
		}
		
		// set color
		MGMeshUtil.setMeshColorOnGameObject( _objLeft.gameObject, inTitleColor, false);
		
		// Starts the height from the left cap. It is raised below if the middle sprite is taller.
		_h = _objLeft.h;
				
		// right half
		_objRight = _uiScreen.createSpriteNamed( rightSprite );	
		_objRight.transform.parent = transform;
		_objRight.transform.localPosition = new Vector3( inWidth/2 - _objRight.w/2, 0, 0 );
		_objRight.transform.localScale = new Vector3( sca, 1, 1 );
		
		// set color
		MGMeshUtil.setMeshColorOnGameObject( _objRight.gameObject, inTitleColor, false);
		
		// middle
		_objmiddle = _uiScreen.createSpriteNamed( midSprite );	
		_objmiddle.transform.parent = transform;
		// The middle fills whatever width the two caps leave. For example, a width of 600 with
		// 40-wide caps and a 20-wide middle gives an x scale of 26, so the middle covers 520
		// units.
		_objmiddle.transform.localScale = new Vector3( (inWidth-_objLeft.w-Mathf.Abs(_objRight.w))/_objmiddle.w, 1, 1);
		_objmiddle.transform.localPosition = new Vector3( _objLeft.lx+_objLeft.w2+_objmiddle.w2, 0, 0 );
		
		// check the height of the mid... if it is higher than the halves, use it
		if( objMiddle.h > _h )
			_h = objMiddle.h;
		
		// set color
		MGMeshUtil.setMeshColorOnGameObject( _objmiddle.gameObject, inTitleColor, false);
				
		// title
		_objTitle = _uiScreen.createCustomObject<MGSpriteString>( "objTitle" );
		if( inTitle != string.Empty )
		{
			_objTitle.transform.parent = transform;
			_objTitle.LPZ( );
			// The title starts at the left cap's right edge and sits 30 units below the top edge,
			// shifted by the given offsets.
			_objTitle.x = _objLeft.x + _objLeft.w2 + titleOffsetX;
			_objTitle.y = h2-30 + titleOffsetY;
			_objTitle.alignment = MGSpriteString.stringAlignment.left;
			string tFont = "font_OTTTD_subHeading";
			if( customTitleFont != string.Empty )
				tFont = customTitleFont;
			_objTitle.setString( inTitle, tFont, inTitleColor, true );
		}
	}
		
	public void centerText()
	{
		if( objTitle == null )
			 return;
		// Centers the left-aligned title on the banner's origin by shifting it left by half its
		// rendered width.
		_objTitle.lx = -_objTitle.stringWidth * 0.5f;
	} 
		
	public override void Update(  )
	{
		base.Update( );
	}
	
}
