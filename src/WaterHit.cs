/*
 * Reacts to layer-8 bodies entering the water trigger, and with dampen on, each entry multiplies
 * drag by 8 and halves velocity.
 */
using UnityEngine;

public class WaterHit : MonoBehaviour {
    public GameObject waterSplash;
    public bool dampen = true;
    Transform carAudio;
    public AudioClip [] splash;
    float time;
    // Start is called before the first frame update
    void Start () {
        carAudio = GameObject.Find ("CARAUDIO").transform;
    }

    void OnTriggerEnter (Collider other) {
        if (other.gameObject.layer == 8) {
            if(dampen) {
                other.attachedRigidbody.drag *= 8f;
                other.attachedRigidbody.velocity /= 2f;
            }
            // The time field allows a splash only every two seconds per trigger; the shared
            // CARAUDIO object moves to the entry point before it plays a random clip.
            if (Time.time > time) {
                GameObject splasho = Instantiate (waterSplash, other.transform.position, Quaternion.identity);
                Destroy (splasho, 2f);
                time = Time.time + 2f;
                carAudio.position = other.transform.position;
                carAudio.GetComponent<AudioSource>().PlayOneShot (splash[Random.Range (0, splash.Length)]);

            }
        }
    }
}
