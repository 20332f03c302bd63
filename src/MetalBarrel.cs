using UnityEngine;

/// <summary>
/// An explosive barrel (or carried bomb): the first BulletHit blows it up.
/// </summary>
public class MetalBarrel : MonoBehaviour
{
    public GameObject explosion;
    public float radius = 6f;
    /// <summary>
    /// The push given to the zombies within the radius.
    /// </summary>
    public float power = 6f;
    /// <summary>
    /// The impulse given to other bodies within the radius.
    /// </summary>
    public float force = 3750f;
    bool exploded;

    /// <summary>
    /// Zombies (layer 20) within the radius are ragdolled outward as by a rocket; other bodies
    /// are pushed away. The barrel is then destroyed.
    /// </summary>
    public void BulletHit()
    {
        if (exploded)
        {
            return;
        }
        exploded = true;
        Vector3 pos = transform.position;
        Instantiate(explosion, pos, Quaternion.identity);
        foreach (Collider c in Physics.OverlapSphere(pos, radius))
        {
            Vector3 dir = (c.transform.position - pos).normalized;
            if (c.gameObject.layer == 20)
            {
                c.GetComponentInParent<ToRagdollEnemy>().RagdollThis(dir * power, 0, null, false, true);
            }
            else if (c.attachedRigidbody)
            {
                c.attachedRigidbody.AddForce(dir * force, ForceMode.Impulse);
            }
        }
        Destroy(gameObject);
    }
}
