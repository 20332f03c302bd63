using UnityEngine;

/// <summary>
/// Tells the entering car which way to turn; every collider entering must carry CarMove.
/// </summary>
public class TurnDetector : MonoBehaviour
{
    public bool turnLeft;
    // Start is called before the first frame update
    void Start()
    {
        GetComponent<MeshRenderer>().enabled = false;
    }

    void OnTriggerEnter(Collider other)
    {
        other.GetComponent<CarMove>().StartTurning(turnLeft);
    }
}
