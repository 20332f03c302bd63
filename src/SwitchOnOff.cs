using UnityEngine;

public class SwitchOnOff : MonoBehaviour {

    public bool alwaysOn;
    public int prob;
    public bool canRotate;
    // Start is called before the first frame update
    void Start () {
        // Keeps the object with probability 1/prob. A prob of 1 or less always disables it.
        if (!alwaysOn && Random.Range (0, prob) == 0) {
            this.gameObject.SetActive (false);
        }

        if (canRotate) {
            transform.Rotate(transform.up, Random.Range(0, 360));
        }
    }
}
