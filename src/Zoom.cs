using UnityEngine;

/// <summary>
/// Remembers the unzoomed view and the chosen aiming sensitivity, so both can be restored.
/// </summary>
public class Zoom : MonoBehaviour
{
    public static Zoom Instance;
    public Camera cam;
    float normalFov;
    float sensitivity;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        normalFov = cam.fieldOfView;
        sensitivity = RotateGun.speed;
    }

    public void RestoreZoom()
    {
        cam.fieldOfView = normalFov;
        RotateGun.speed = sensitivity;
    }

    /// <summary>
    /// Takes the current RotateGun.speed as the sensitivity to restore.
    /// </summary>
    public void SensChanged()
    {
        sensitivity = RotateGun.speed;
    }
}
