using UnityEngine;

public class RotateGun : MonoBehaviour
{
    /// <summary>
    /// Aiming sensitivity, set from the sensitivity slider.
    /// </summary>
    public static float speed;
}
