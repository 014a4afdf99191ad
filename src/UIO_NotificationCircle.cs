using UnityEngine;

/// <summary>
/// Notification circle is a red alert circle used to represent alerts or numbers on top of other objects.
/// For instance unread or pending mail alerts, packegs of mail in a mailbox, unresolved quests
/// attached to a placeholder on the main menus... the object lets you specify the parent and
/// attaches itself to the parent.
/// Children can specialize this class as they need to.
/// </summary>
public class UIO_NotificationCircle : MGBaseObject
{
#region PROPERTIES
#endregion PROPERTIES
#region ELEMENTS
    private MGBaseObject _stNotification;
    private MGSpriteString _numDisplay;
#endregion ELEMENTS
#region INIT
    public void InitNotificationCircle(MGBaseObject obj, int inVal)
    {
        transform.parent = obj.transform;

        SetValue(inVal);
    }

    public void SetValue(int inVal)
    {
        // Zero or negative values create nothing and leave any existing badge untouched.
        if (inVal <= 0)
        {
            return;
        }

        if (_stNotification == null)
        {
            // The wide sprite is picked only when the first value is above 100; later values reuse
            // whichever sprite was made.
            _stNotification = _uiScreen.createSpriteNamed((inVal > 100) ? "gNotificationCircleWide" : "gNotificationCircle");
            _stNotification.transform.parent = transform;
            _stNotification.LPZ();

            _numDisplay = _uiScreen.createCustomObject<MGSpriteString>("numDisplay");
            _numDisplay.transform.parent = _stNotification.transform;
            _numDisplay.alignment = MGSpriteString.stringAlignment.center;
            _numDisplay.LPZ();
            // The digits are drawn in front of the circle.
            _numDisplay.lz = -1.0f;
        }

        _numDisplay.SetDigitSequence(inVal, "font_OTTTD_subHeading", Color.white);
    }
#endregion INIT
#region INTERACTION
#endregion INTERACTION
#region LOOP
#endregion LOOP
}
