using UnityEngine;

/// <summary>
/// Fires the gun while the fire button is held: the rifle hits what its ray meets, the rocket
/// launcher, once switched in, launches rockets.
/// </summary>
public class FireWeapon : MonoBehaviour
{
    public static FireWeapon Instance;
    /// <summary>
    /// Read by each rocket at launch: when on, its explosion is shown by the bullet camera. Taken
    /// from the saved "bulletCamOn" preference (1 = on) and set by the bullet-cam button.
    /// </summary>
    public static bool bulletCamOn;
    public Transform gun;
    public Transform muzzle;
    public float fireInterval;
    public LayerMask shootMask;
    public GameObject rifle;
    public GameObject rocketLauncher;
    public GameObject rocket;
    bool firing;
    bool rockets;
    float nextShot;

    void Awake()
    {
        Instance = this;
        bulletCamOn = PlayerPrefs.GetInt("bulletCamOn") == 1;
    }

    void Update()
    {
        if (firing && Time.time >= nextShot)
        {
            Shoot();
            nextShot = Time.time + fireInterval;
        }
    }

    public void SetFiring(bool on)
    {
        firing = on;
    }

    /// <summary>
    /// The rocket launcher replaces the rifle for the rest of the level.
    /// </summary>
    public void SwitchGuns()
    {
        rockets = true;
        rifle.SetActive(false);
        rocketLauncher.SetActive(true);
    }

    void Shoot()
    {
        if (rockets)
        {
            Instantiate(rocket, muzzle.position, Quaternion.LookRotation(gun.forward));
            return;
        }
        RaycastHit hit;
        if (Physics.Raycast(gun.position, gun.forward, out hit, Mathf.Infinity, shootMask))
        {
            // A carried bomb sits under its zombie, so the barrel is looked for first.
            MetalBarrel barrel = hit.collider.GetComponentInParent<MetalBarrel>();
            if (barrel)
            {
                barrel.BulletHit();
                return;
            }
            ToRagdollEnemy zombie = hit.collider.GetComponentInParent<ToRagdollEnemy>();
            if (zombie)
            {
                zombie.RagdollThis(gun.forward, 0, hit.collider.transform, true);
            }
        }
    }
}
