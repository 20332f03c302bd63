using UnityEngine;

public interface IMutilator
{
    /// <summary>
    /// Cuts off bpart and returns the severed part; the flags tell which limbs are already gone.
    /// </summary>
    GameObject Mutilate(SpewBlood.BodyParts bpart, bool nolHand, bool norHand, bool nolLeg, bool norLeg, int bpNum, Vector3 dir, float velo);
}
