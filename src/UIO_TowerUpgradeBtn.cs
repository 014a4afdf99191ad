using UnityEngine;

/// <summary>
/// This button is used in the upgrade tower radial menu, it will display an upgrade 
/// cost on the button if the associated tower can be upgraded 
/// (correct level, resources are available - and the ammo type is one that can be reloaded)
/// and there is enough resources for the upgrade to happen.
/// </summary>
public class UIO_TowerUpgradeBtn : UIO_RadialMenuItem_Base
{

    /// <summary>
    /// -1 means the plain level upgrade; only that slot is checked against max level.
    /// </summary>
    public int typeSlot = -1;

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
        bool isEnabled = true;

        if (_tower != null)
        {
            float cost = _tower.getUpgradeCost(typeSlot);

            // Too little money or locked tech disables the button, though the digits are still set
            // white.
            if ((cost > GE_GameMap.instance.buildMoney) || (techUnlocked == false))
            {

                if (_costDisplay != null)
                {
                    _costDisplay.setColor(Color.white);
                }
                isEnabled = false;
            }
            else
            {
                if (_costDisplay != null)
                {
                    _costDisplay.setColor(Color.white);
                }
            }

            // The cost is shown even when disabled; hideCost below removes it only at max level.
            setCost(_tower.getUpgradeCost(typeSlot));

            if (typeSlot == -1 && _tower.atMaxLevel())
            {
                isEnabled = false;
                // At max level the capsule is destroyed and the reference is kept, so setCost will
                // not rebuild it later.
                hideCost();
            }

            // A disabled tower overrides affordability and keeps the button dark.
            if (_tower.isDisabled())
            {
                isEnabled = false;
            }

            if (isEnabled)
            {
                setEnabledState();
            }
            else
            {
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
