/*
 * A HUD element with selected, deselected and pressed looks, each shown by writing one color into
 * every vertex of each mesh in colorSwapMeshFilters. init marks those meshes dynamic, and destruct
 * clears them before the base teardown. setSelected, setDeselected and setDownState all go through
 * setColor. Width and height come from boundsObj's renderer bounds when boundsObj is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIO_BaseSelectableHUDElement : MGBaseObject {

	public List<MeshFilter> colorSwapMeshFilters;
	public GameObject hitBoxParent;
	public GameObject boundsObj;
	protected BoxCollider _hitBox;
	/// <summary>
	/// Replaced in addCustomBoxCollider with the new collider's half-extents (bounds.extents), not
	/// its full size.
	/// </summary>
	protected Vector3 _hitBoxSize = Vector3.one;
	public Color selectedColor;
	public Color deselectedColor;
	public Color downColor;
	protected Color _currentColor;
	public bool isCurrentlyDown = false;
	protected bool _isSelected = false;


	public override void init(){
		base.init();
		if ( colorSwapMeshFilters != null ){
			foreach(MeshFilter mf in colorSwapMeshFilters){
				if ( mf != null ){
					mf.mesh.MarkDynamic();
				}
			}
		}
	}
	
	public override void destruct(){
		if ( colorSwapMeshFilters != null ){
			foreach(MeshFilter mf in colorSwapMeshFilters){
				if ( mf != null ){
					mf.mesh.Clear();
				}
			}
		}
		base.destruct();
	}
	
	public bool isSelected{
		get{ return _isSelected; }
	}
	
	public void setSelected(){
		setColor( selectedColor );
		_isSelected = true;
	}
	
	public void setDeselected(){
		setColor( deselectedColor );
		_isSelected = false;
	}
	
	/// <summary>
	/// Changes only the color; _isSelected keeps whatever value it had.
	/// </summary>
	public void setDownState(){
		setColor( downColor );
	}

	override public float h{
		get	{ 
			if ( boundsObj != null ){
				return boundsObj.renderer.bounds.size.y;  
			}
			return _h; 
		}
	}

	override public float w{
		get 
		{ 
			if ( boundsObj != null ){
				return boundsObj.renderer.bounds.size.x;  
			}
			return _w; 
		}
	}

	public override BoxCollider addCustomBoxCollider() {
		// hitBoxParent must be assigned before this is called.
		_hitBox = hitBoxParent.gameObject.AddComponent<BoxCollider>();
		_hitBoxSize = _hitBox.bounds.extents;
		return _hitBox;
	}

	protected virtual void setColor( Color inColor ){
		// _currentColor starts as the default color (all zero), so a first call with fully
		// transparent black writes nothing.
		if ( _currentColor == inColor){
			return;
		}
		_currentColor = inColor;
		if ( colorSwapMeshFilters != null ){
			for(int i = 0; i < colorSwapMeshFilters.Count; i++){
				MeshFilter mf = colorSwapMeshFilters[i];
				if ( mf == null ){
					continue;
				}
				// Mesh.colors hands back a copy, so the edited array is assigned back below for
				// the change to show; a mesh with no vertex colors gives an empty array and is
				// left as it is.
				Color[] mcs = mf.mesh.colors;
				for ( int j = 0; j < mcs.Length; j++){
					mcs[j] = inColor;
				}
				mf.mesh.colors = mcs;
			}
		}
	}
	
}
