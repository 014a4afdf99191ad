/*
 * Blinks a button by switching its meshes between their original vertex colors and a copy with
 * alpha at 80%. init takes a snapshot of each mesh's colors in list order. The state methods rely
 * on originalColors matching dynamicColorMeshes index for index. _hasMutedStateColors stops either
 * method from rewriting colors that are already in its state.
 */
using UnityEngine;
using System.Collections.Generic;


public class UIO_NextWaveBtn : MGBaseObject
{
	
	public GameObject progressBar;
	public GameObject msgParent;
	
	public List<MeshFilter> dynamicColorMeshes;
	public List<Color[]> originalColors;
	
	public override void init (){
		base.init();
		
		originalColors = new List<Color[]>();
		foreach(MeshFilter mf in dynamicColorMeshes){
			mf.sharedMesh.MarkDynamic();
			Color[] newCols = new Color[mf.sharedMesh.colors.Length];
			for(int i = 0; i < newCols.Length;i++){
				newCols[i] = mf.sharedMesh.colors[i];
			}
			originalColors.Add( newCols);
		}
	}
	
	//	Swap Colors
	bool _hasMutedStateColors;
	
	public void setDisabledState(){
		if (_hasMutedStateColors == false){
			int i = 0;
			foreach(MeshFilter mf in dynamicColorMeshes){
				Color[] curCols = mf.sharedMesh.colors;
				for(int j= 0; j < curCols.Length;j++){
					curCols[j] = originalColors[i][j];
					curCols[j].a *= 0.8f;
				}
				mf.sharedMesh.colors = curCols;
				i++;
			}
			_hasMutedStateColors = true;
		}
	}
	
	public void setEnabledState(){
		if (_hasMutedStateColors == true){
			int i = 0;
			foreach(MeshFilter mf in dynamicColorMeshes){
				mf.sharedMesh.colors = originalColors[i];
				i++;
			}
			_hasMutedStateColors = false;
		}
	}
	
	
	float _flashTimer;
	public override void Update (){
		base.Update ();
		
		_flashTimer += MGTime.deltaP;
		// Example: the truncated timer mod 16 from 9 to 15 shows the muted colors and 0 to 8 the
		// originals, so each 16-unit cycle is dim for 7 units.
		if ( (int)_flashTimer%16 > 8){
			setDisabledState();
		} else {
			setEnabledState();
		}
	}
	
}
