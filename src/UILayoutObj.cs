using UnityEngine;

/// <summary>
/// Draws a cube gizmo sized by the object's scale, to mark a layout area in the editor.
/// </summary>
public class UILayoutObj : MonoBehaviour
{
    public Color displayColor = Color.red;
	// Use this for initialization
	void Start () {
		
	}
    
    void  OnDrawGizmos (){
        Gizmos.color = displayColor;
        Gizmos.DrawCube (transform.position, transform.localScale);
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
