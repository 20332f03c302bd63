using UnityEngine;

/// <summary>
/// A traffic car: drives straight on at its speed, takes quarter turns when told, and becomes a
/// plain physics body when hit.
/// </summary>
public class CarMove : MonoBehaviour
{
    public float speed;
    public float turnTime = 1f;
    Transform trans;
    Rigidbody rb;
    bool driving = true;
    bool turning;
    float t;
    Quaternion startRot, endRot;

    void Awake()
    {
        trans = transform;
        rb = GetComponent<Rigidbody>();
    }

    void Update()
    {
        if (!driving)
        {
            return;
        }
        trans.Translate(Vector3.forward * speed * Time.deltaTime);
        if (turning)
        {
            t += Time.deltaTime / turnTime;
            trans.rotation = Quaternion.Slerp(startRot, endRot, t);
            if (t >= 1)
            {
                turning = false;
            }
        }
    }

    /// <summary>
    /// A quarter turn to the left or right over turnTime seconds.
    /// </summary>
    public void StartTurning(bool left)
    {
        startRot = trans.rotation;
        endRot = startRot * Quaternion.Euler(0, left ? -90 : 90, 0);
        t = 0;
        turning = true;
    }

    /// <summary>
    /// Driving ends and physics takes over the car; the caller adds any push.
    /// </summary>
    public void EnablePhysics(Transform hitter)
    {
        driving = false;
        turning = false;
        rb.isKinematic = false;
    }
}
