using UnityEngine;
/// <summary>
/// This button is used in the build tower radial menu, it will display a build 
/// cost on the button if the associated tower has been unlocked and 
/// there is enough resources for the build to happen.
/// </summary>
public class UIO_TowerBuildBtn : UIO_RadialMenuItem_Base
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
        // With no tower nothing is updated and the button keeps its last state.
        if (_tower != null)
        {
            float cost = _tower.getBuildCostForTowerName(_towerName);

            // Enabled only when the build cost is affordable and the tech is unlocked; for example
            // cost 150 with 100 money is disabled.
            if (cost <= GE_GameMap.instance.buildMoney && techUnlocked)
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
                    _costDisplay.setColor(OTTTDAssets.gcol_transparency50);
                }

                setDisabledState();
            }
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
