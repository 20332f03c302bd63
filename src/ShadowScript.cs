using UnityEngine;

/// <summary>
/// Has no behaviour; attaching it does nothing.
/// </summary>
public class ShadowScript : MonoBehaviour {
    // Start is called before the first frame update
    void Start () {
    }
}
