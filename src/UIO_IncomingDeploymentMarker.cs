/*
 * Animates a deployment marker. The ground mesh's vertex colors pulse as white at 0.1 ± 0.05,
 * following the sine of five times the elapsed time. The column mesh's UVs scroll down by 0.005
 * times MGTime.deltaP each frame. Both edit sharedMesh, so every object using those meshes shows
 * the same animation.
 */
using UnityEngine;

public class UIO_IncomingDeploymentMarker : MGBaseObject
{
	public MeshFilter groundMF;
	Color[] _mfColors;
	public MeshFilter columnMF;
	Vector2[] columnMFUVs;
	
	float _flashTimer;
	
	public override void init (){
		base.init();
		groundMF.sharedMesh.MarkDynamic();
		_mfColors = groundMF.sharedMesh.colors;
		
		columnMF.sharedMesh.MarkDynamic();
		columnMFUVs = columnMF.sharedMesh.uv;
	}
	
	public override void Update(){
		base.Update();
	
		_flashTimer += MGTime.deltaTime*5f;
		float sinFlash = Mathf.Sin( _flashTimer );
		for(int i = 0; i < _mfColors.Length; i++){
			_mfColors[i] = Color.white*(0.1f + sinFlash*0.05f);
		}
		groundMF.sharedMesh.colors = _mfColors;
		
		for(int i = 0; i < columnMFUVs.Length; i++){
			columnMFUVs[i].y -= 0.005f*MGTime.deltaP;
		}
		columnMF.sharedMesh.uv = columnMFUVs;
	}
	
}
