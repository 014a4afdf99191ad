using UnityEngine;

using System.Collections.Generic;

/** 
build a sliced panel out of 9 sprites.   the middle one grows to fit the border

*/
public class UIO_SlicedPanel : MGBaseObject
{
	MGSpriteString _objTitle = null;	
	public MGBaseObject _panel = null;
		
	public UIO_SlicedPanel(){}
	
	public override void init( )
	{
		base.init( );	
	}
	
	public override float w{ get{ return _w;} }
	public override float h{ get{ return _h;} }
	
	public MGSpriteString objTitle{ get{ return _objTitle; } }	
	
	public void setColor( Color inColor)
	{
		MGMeshUtil.setMeshColorOnGameObject( _panel.gameObject, inColor, false);
	}
	
	/// <summary>
	/// The colour passed in tints both the panel and the title text.
	/// </summary>
	public void initObject( string inSprite, string inTitle, float inWidth, float inHeight, Color inTitleColor, float titleOffsetX=0, float titleOffsetY=0, string customTitleFont=""  )
	{
		_w = inWidth;
		_h = inHeight;
		_panel = _uiScreen.createSpriteNamed( inSprite );
				
		BuildMesh(  );
		
		setColor( inTitleColor );
			
		// title
		_objTitle = _uiScreen.createCustomObject<MGSpriteString>( "objTitle" );
		// The title object is created even when the title is empty; it is only parented and filled
		// when a title is given.
		if( inTitle != string.Empty )
		{
			_objTitle.transform.parent = transform;
			_objTitle.LPZ( );
			_objTitle.x = -w2 + 20 + titleOffsetX;
			_objTitle.y = h2-30 + titleOffsetY;
			_objTitle.alignment = MGSpriteString.stringAlignment.left;
			string titleFont = "font_OTTTD_subHeading";
			if( customTitleFont != string.Empty )
				titleFont = customTitleFont;
			_objTitle.setString( inTitle, titleFont, inTitleColor, true );
		}
	}
		
	public void centerText()
	{
		if( objTitle == null )
			 return;
		_objTitle.lx = -_objTitle.stringWidth * 0.5f;
	} 
		
	public override void Update(  )
	{
		base.Update( );
	}
	
	// this is central to the sliced panel
	// builds the mesh with the uvs pointing to their sprites on the atlas
	protected virtual void BuildMesh( )
	{
		
		// grab the mesh and old uvs
		Mesh mesh = _panel.GetComponent<MeshFilter>().mesh;
		// The sprite's own UVs are read before the mesh is replaced; uv[0] and uv[3] are taken as
		// the opposite corners of the sprite on the atlas, so the source quad must keep that
		// vertex order.
		Vector2[] uv = mesh.uv;
				
		List<Vector3> meshVerts = new List<Vector3>();
		List<int> meshIndices = new List<int>();
		List<Vector2> meshUVs = new List<Vector2>();
		
		// build the vertices
		// 0123
		// 4567
		// 89ab
		// cdef
		
		Vector3 pos = Vector3.zero;
		for( int y=0; y<4; y++ )
		{
			for( int x=0; x<4; x++ )
			{
				// Columns 0 and 1 hang off the left edge and columns 2 and 3 off the right, so
				// only the centre cell stretches. For a 300 wide panel from a 90 wide sprite the x
				// values are -150, -120, 120, 150.
				if( x <= 1 )
					pos.x = -w2 + (((float)x%2) * (_panel.w/3)); // 0.333 is assuming the box is drawn out of thirds
				else
					pos.x = w2 - (((float)(x+1)%2) * (_panel.w/3));
				
				if( y <= 1 )
					pos.y = h2 - (((float)y%2) * (_panel.h/3)); // 0.333 is assuming the box is drawn out of thirds
				else
					pos.y = -h2 + (((float)(y+1)%2) * (_panel.h/3));
				
				meshVerts.Add( pos );
			}
		}

		
		// build the tri index array
		for( int yy=0; yy<3; yy++ )
		{
			for( int xx=0; xx<3; xx++ )
			{
				// Two triangles per cell over the 4x4 grid give 9 quads and 54 indices, all built
				// from rows of 4 vertices.
				meshIndices.Add( ( xx + yy * 4 ) + 0 );
				meshIndices.Add( ( xx + yy * 4 ) + 1 );
				meshIndices.Add( ( xx + ( yy + 1 ) * 4 ) + 0 );
				
				meshIndices.Add( ( xx + yy * 4 ) + 1 );
				meshIndices.Add( ( xx + ( yy + 1 ) * 4 ) + 1 );
				meshIndices.Add( ( xx + ( yy + 1 ) * 4 ) + 0 );
			}
		}
		
		
		// build the uv array
		Vector2 uvPos = Vector2.zero;
		for( int yyy=0; yyy<4; yyy++ )
		{
			for( int xxx=0; xxx<4; xxx++ )
			{
				// The UVs always split the sprite into even thirds, so a border drawn at any other
				// width will be cut in the wrong place.
				if( xxx <= 1 )
					uvPos.x = uv[0].x + (((float)xxx%2) * ((uv[3].x-uv[0].x) / 3.0f)); // 0.333 is assuming the box is drawn out of thirds
				else
					uvPos.x = uv[3].x - (((float)(xxx+1)%2) * ((uv[3].x-uv[0].x) / 3.0f));
				
				if( yyy <= 1 )
					uvPos.y = uv[0].y - (((float)yyy%2) * ((uv[0].y-uv[3].y)/ 3.0f)); // 0.333 is assuming the box is drawn out of thirds
				else
					uvPos.y = uv[3].y + (((float)(yyy+1)%2) * ((uv[0].y-uv[3].y)/ 3.0f));
				
				meshUVs.Add( uvPos );
			}
		}
		
		// Vertices are set before triangles so the new indices never point past the end of the old
		// vertex array.
		mesh.vertices = meshVerts.ToArray();
		mesh.triangles = meshIndices.ToArray();
		mesh.uv = meshUVs.ToArray();
		
		// possibly unecessary, but I think there was a reason
        mesh.RecalculateNormals();
        mesh.RecalculateBounds();
        mesh.Optimize();
	}

}
