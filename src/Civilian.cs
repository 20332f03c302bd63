using UnityEngine;

/// <summary>
/// A civilian the zombies go for. One with waypoints (the escorted friend) walks them from the
/// start and, at each, waits while the level says so, until StartMoving.
/// </summary>
public class Civilian : MonoBehaviour
{
    public Transform[] wps;
    public float speed;
    int i;
    bool moving;
    bool dead;
    Transform trans;
    Animator anim;

    void Start()
    {
        trans = transform;
        anim = GetComponentInChildren<Animator>();
        moving = wps.Length > 0;
    }

    void Update()
    {
        if (!moving)
        {
            return;
        }
        // The waypoint is taken at the civilian's own height, so it only turns and walks level.
        Vector3 target = new Vector3(wps[i].position.x, trans.position.y, wps[i].position.z);
        trans.LookAt(target);
        trans.position = Vector3.MoveTowards(trans.position, target, speed * Time.deltaTime);
        if (trans.position == target)
        {
            ReachedWaypoint();
        }
    }

    /// <summary>
    /// Stops here while the level has enemies for this waypoint, and after the last one.
    /// </summary>
    void ReachedWaypoint()
    {
        if (LEVELCNTRL.Instance.FriendSetEnemies())
        {
            moving = false;
        }
        i++;
        if (i == wps.Length)
        {
            moving = false;
        }
    }

    /// <summary>
    /// Walks on from the waypoint where the level stopped it; does nothing after the last one or
    /// after death.
    /// </summary>
    public void StartMoving()
    {
        if (!dead && i < wps.Length)
        {
            moving = true;
        }
    }

    public void Die()
    {
        if (dead)
        {
            return;
        }
        dead = true;
        moving = false;
        anim.SetTrigger("die");
    }
}
