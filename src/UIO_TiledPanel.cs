using UnityEngine;

using System.Collections.Generic;

/** 
build a tiled panel out of 9 sprites. 

*/
public class UIO_TiledPanel : UIO_SlicedPanel
{
		
	
	
	public UIO_TiledPanel(){}
	
	// this is central to the tiled panel
	// builds the mesh with the uvs pointing to their sprites on the atlas
	protected override void BuildMesh( )
	{
		
		// grab the mesh and old uvs
		Mesh mesh = _panel.GetComponent<MeshFilter>().mesh;
		Vector2[] uv = mesh.uv;
				
		List<Vector3> meshVerts = new List<Vector3>();
		List<int> meshIndices = new List<int>();
		List<Vector2> meshUVs = new List<Vector2>();
		
		// build the vertices
		float f = _w/(_panel.w/3);
		// The tile count is rounded up to an odd number, so a middle tile is always present. For
		// example 500/(90/3) is 16.6, cast to 16, raised to 17.
		int numSpritesX = (int)f;
		if( numSpritesX%2 == 0 )
			numSpritesX++;
		f = _h/(_panel.h/3);
		int numSpritesY = (int)f;
		if( numSpritesY%2 == 0 )
			numSpritesY++;
		
		// width of the tiles to fit screen
		float tileWidth = ( _w - (_panel.w/3)*2 ) / ( numSpritesX - 2);
		float tileHeight = ( _h - (_panel.h/3)*2 ) / ( numSpritesY - 2);
		
		Vector3 pos = Vector3.zero;
		for( int y=0; y<=numSpritesY; y++ )
		{
			for( int x=0; x<=numSpritesX; x++ )
			{
				if( x <= 1 )
					pos.x = -w2 + x * _panel.w/3; // 0.333 is assuming the box is drawn out of thirds
				else if( x >= numSpritesX-1 )
					pos.x = w2 + (x-numSpritesX) * _panel.w/3;
				else
				{
					pos.x = -w2 + (_panel.w/3) + tileWidth * (x-1);
				}
				
				if( y <= 1 )
					pos.y = h2 - y * _panel.h/3; // 0.333 is assuming the box is drawn out of thirds
				else if( y >= numSpritesY-1 )
					pos.y = -h2 - (y-numSpritesY) * _panel.h/3;
				else
				{
					pos.y = h2 - (_panel.h/3) - tileHeight * (y-1);
				}
				
				meshVerts.Add( pos );
			}
		}

		
		// build the tri index array
		for( int yy=0; yy<numSpritesY; yy++ )
		{
			for( int xx=0; xx<numSpritesX; xx++ )
			{
				// Rows hold numSpritesX+1 vertices, so the stride is that number, not numSpritesX.
				meshIndices.Add( ( xx + yy * (numSpritesX+1) ) + 0 );
				meshIndices.Add( ( xx + yy * (numSpritesX+1) ) + 1 );
				meshIndices.Add( ( xx + ( yy + 1 ) * (numSpritesX+1) ) + 0 );
				
				meshIndices.Add( ( xx + yy * (numSpritesX+1) ) + 1 );
				meshIndices.Add( ( xx + ( yy + 1 ) * (numSpritesX+1) ) + 1 );
				meshIndices.Add( ( xx + ( yy + 1 ) * (numSpritesX+1) ) + 0 );
			}
		}
		
		
		// build the uv array
		Vector2 uvPos = Vector2.zero;
		for( int yyy=0; yyy<=numSpritesY; yyy++ )
		{
			for( int xxx=0; xxx<=numSpritesX; xxx++ )
			{
				if( xxx == 0 )
					uvPos.x = uv[0].x;
				else if( xxx == numSpritesX )
					uvPos.x = uv[3].x;
				else
					uvPos.x = uv[0].x + (uv[3].x-uv[0].x) / 3 * ((xxx%2 == 0 ) ? 2 : 1); // hardcoded at thirds
				
				if( yyy == 0 )
					uvPos.y = uv[0].y;
				else if( yyy == numSpritesY )
					uvPos.y = uv[3].y;
				else
					uvPos.y = uv[0].y + (uv[3].y-uv[0].y)/3 * ((yyy%2 == 0 ) ? 2 : 1); // hardocded at thirds
				
				meshUVs.Add( uvPos );
			}
		}
		
		mesh.vertices = meshVerts.ToArray();
		mesh.triangles = meshIndices.ToArray();
		mesh.uv = meshUVs.ToArray();
		
		// possibly unecessary, but I think there was a reason
        mesh.RecalculateNormals();
        mesh.RecalculateBounds();
        mesh.Optimize();
	}

}
