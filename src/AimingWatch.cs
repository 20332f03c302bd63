/*
 * Releases the touchpad on disable and stops firing when a FireWeapon instance exists.
 */
using UnityEngine;
using TouchControlsKit;
public class AimingWatch : MonoBehaviour
{
    public TCKTouchpad tpad;
    void OnEnable()
    {

    }

    void OnDisable()
    {
        tpad.TouchOff();
        if (FireWeapon.Instance)
            FireWeapon.Instance.SetFiring(false);
    }
}
