/*
 * A hidden trigger that sends each entering layer-20 zombie along its waypoints through
 * AiZombie.Attack.
 */
using UnityEngine;

public class SpawnTasker : MonoBehaviour
{
    public Transform[] waypoints;
    public int giveSpeedMin, giveSpeedMax;
    public bool dontJump, dontCrawl;
    public float animSpeed;
    // Start is called before the first frame update
    void Start()
    {
        GetComponent<MeshRenderer>().enabled = false;
        if (animSpeed == 0)
            animSpeed = 1;
    }

    public void SetNewWPs(Transform[] newWps)
    {
        waypoints = newWps;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == 20) {
            int speed = 0;
            // With giveSpeedMax at 0 or less the speed passed is 0, and otherwise it is an int
            // from min up to max minus one.
            if (giveSpeedMax > 0) {
                speed = Random.Range(giveSpeedMin, giveSpeedMax);
            }
            other.gameObject.GetComponent<AiZombie>().Attack(waypoints, speed, dontJump, dontCrawl, animSpeed);
        }
    }
}
