using UnityEngine;

/// <summary>
/// Holds the body parts a zombie can lose.
/// </summary>
public class SpewBlood : MonoBehaviour
{
    public enum BodyParts
    {
        lHand,
        rHand,
        lLeg,
        rLeg
    }
}
