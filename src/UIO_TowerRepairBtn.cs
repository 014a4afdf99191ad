using UnityEngine;

/// <summary>
/// This button is used in the repair tower radial menu, it will display a repair 
/// cost on the button if the associated tower needs repair and 
/// there is enough resources for the repair to happen.
/// </summary>
public class UIO_TowerRepairBtn : UIO_RadialMenuItem_Base
{
#region INIT
    public override void init()
    {
        base.init();
    }
#endregion INIT
#region INTERACTION
    
    /// <summary>
    /// Display the cost and whether it is enabled or not
    /// </summary>
    public void updateDisplay()
    {
        if (_tower != null)
        {
            // Enabled only when some money is held and the tower is below full health, for example
            // 0.8 of full.
            if (GE_GameMap.instance.buildMoney > 0 && _tower.getHealthP() < 1.0f)
            {
                if (_costDisplay != null)
                {
                    _costDisplay.setColor(Color.white);
                }

                setEnabledState();
            }
            else
            {
                if (_costDisplay != null)
                {
                    _costDisplay.setColor(Color.white);
                }

                setDisabledState();
            }

            // The cost is refreshed each frame, after the state, so the digits pick up the current
            // colour.
            setCost(_tower.getRepairCost());
        }
    }
#endregion INTERACTION
#region LOOP
    public override void Update()
    {
        updateDisplay();
        base.Update();
    }
#endregion LOOP
}
