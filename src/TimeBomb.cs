using UnityEngine;

public class TimeBomb : MonoBehaviour {
    public float time;
    // Start is called before the first frame update
    void Start()
    {
        // Detonates through the MetalBarrel on the same object once the delay has passed.
        Invoke("Explode", time);
    }

    void Explode () {
        GetComponent<MetalBarrel>().BulletHit();
    }
}
