using UnityEngine;

/// <summary>
/// Blood for the hits on its zombie, and a ragdoll when something strikes it hard enough once
/// activated (ToRagdollEnemy activates it 2 s after spawn).
/// </summary>
public class ZombieCollisionDetector : MonoBehaviour
{
    public bool activated;
    /// <summary>
    /// The collision impulse above which the zombie is knocked into a ragdoll.
    /// </summary>
    public float strength;
    public float bloodTime = 2f;
    ToRagdollEnemy rte;

    void Start()
    {
        rte = GetComponent<ToRagdollEnemy>();
    }

    /// <summary>
    /// Blood at the body part that was shot and survived, following the part.
    /// </summary>
    public void GiveBlood(Transform part, bool head)
    {
        Bleed(part);
    }

    /// <summary>
    /// Blood on the body of a zombie shot dead.
    /// </summary>
    public void ShotToDead()
    {
        Bleed(rte.spine.transform);
    }

    void Bleed(Transform at)
    {
        GameObject blood = Instantiate(rte.bloods[Random.Range(0, rte.bloods.Length)], at.position, at.rotation, at);
        Destroy(blood, bloodTime);
    }

    void OnCollisionEnter(Collision collision)
    {
        if (activated && collision.impulse.magnitude > strength)
        {
            rte.RagdollThis(collision.relativeVelocity.normalized);
        }
    }
}
