using UnityEngine;

/// <summary>
/// Switches between the cannon's camera, the walking camera and the bullet camera.
/// </summary>
public class CannonCam : MonoBehaviour
{
    public static CannonCam Instance;
    public GameObject firstCam;
    public GameObject cannonCam;
    public GameObject walkCam;
    public GameObject bulletCam;
    public float bulletCamTime = 2f;
    public SetWalk walker;

    void Awake()
    {
        Instance = this;
        SetCam.firstCam = firstCam;
    }

    /// <summary>
    /// Shows the explosion point on the bullet camera for bulletCamTime seconds.
    /// </summary>
    public void Exploded(Vector3 point)
    {
        bulletCam.SetActive(true);
        bulletCam.transform.LookAt(point);
        CancelInvoke();
        Invoke("HideBulletCam", bulletCamTime);
    }

    void HideBulletCam()
    {
        bulletCam.SetActive(false);
    }

    /// <summary>
    /// On, the walker and its camera take over from the cannon; off, the cannon takes back over.
    /// </summary>
    public void SetWalking(bool on)
    {
        walkCam.SetActive(on);
        cannonCam.SetActive(!on);
        if (on)
        {
            walker.AllowWalk();
        }
        else
        {
            walker.Ragdolled();
        }
    }
}
