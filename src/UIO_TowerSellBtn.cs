using UnityEngine;

/// <summary>
/// This button is used in the sell tower radial menu, it will display a sell 
/// cost on the button if the associated tower can be sold.
/// </summary>
public class UIO_TowerSellBtn : UIO_RadialMenuItem_Base
{
#region INIT
    public override void init()
    {
        base.init();
    }
#endregion INIT

    public void updateDisplay()
    {
        // No tower, or one still pending deployment, disables the button and shows a cost of zero.
        bool towerReady = true;
        if (_tower != null)
        {
            if (_tower.pendingDeployment != null)
            {
                towerReady = false;
                
            }
        }
        else
        {
            towerReady = false;
        }

        if (towerReady)
        {
            // _tower is known to be non-null here because towerReady is true.
            setCost(_tower.getSellValue());
            setEnabledState();
        }
        else
        {
            setCost(0.0f);
            setDisabledState();
        }
    }

#region LOOP
    public override void Update()
    {
        updateDisplay();
        base.Update();
    }
#endregion LOOP
}
