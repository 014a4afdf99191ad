using UnityEngine;

public class UIO_PlanBox : MGBaseObject
{
#region VAR

#endregion VAR
#region INIT
    public override void init()
    {
        base.init();
    }

    /// <summary>
    /// Scales the plan box to a user specified size (from 0-100, 0 being the smallest).
    /// </summary>
    /// <param name="inSize">The size the scale object (x,y) from 0-100.</param>
    public void scaleToSize(Vector3 inSize)
    {
        // A size of 50 gives a scale of 0.5; z always stays 1.
        transform.localScale = new Vector3( inSize.x / 100.0f, inSize.y / 100.0f, 1);
    }

    public void setColor(Color inColor)
    {
        MGMeshUtil.setMeshColorOnGameObject(gameObject, inColor);
    }
#endregion INIT

#region LOOP
    public override void Update()
    {
        base.Update();
    }
#endregion LOOP
}
