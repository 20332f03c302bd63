/*
 * Swaps a character's skinned mesh to one that matches which limbs are missing, then spawns a
 * loose limb and throws it. Mutilate picks an entry of meshes from four missing-limb flags, clones
 * the hand or leg prefab from bpReserve at partPlace, and gives every rigidbody in the clone this
 * object's velocity plus an upward impulse. Start caches the transform in trans.
 */
using UnityEngine;

public class Mutilator : MonoBehaviour, IMutilator {
    public GameObject blood;
    public Transform bloodExp;
    /// <summary>
    /// Index 0 is cloned for either hand and index 1 for either leg.
    /// </summary>
    public GameObject[] bpReserve;
    /// <summary>
    /// Needs at least 15 entries, one per combination of missing limbs tested in Mutilate.
    /// </summary>
    public SkinnedMeshRenderer[] meshes;
    public SkinnedMeshRenderer swapMesh;
    private Transform bloodClone;
    private Transform bodypart;
    private GameObject bloodPart;
    private GameObject[] enemyReserve;
    private Transform player;
    public Transform trans;
    public Transform partPlace;
    private GameObject bpClone;
	// Use this for initialization
	void Start () {
        trans = transform;
	}
    public GameObject Mutilate(SpewBlood.BodyParts bpart, bool nolHand, bool norHand, bool nolLeg, bool norLeg, int bpNum, Vector3 dir, float velo)
    {
        // The fifteen branches cover every flag combination except all false, which leaves
        // swapMesh unchanged. For example, only the left hand and right leg missing selects
        // meshes[3].
        if (norHand == true && nolHand == true && nolLeg == false && norLeg == false)
        {
            swapMesh.sharedMesh = meshes[0].sharedMesh;
        }
        else if (nolHand == true && norHand == false && nolLeg == true && norLeg == false)
        {
            swapMesh.sharedMesh = meshes[1].sharedMesh;
        }
        else if (nolHand == true && norHand == false && nolLeg == false && norLeg == false)
        {
            swapMesh.sharedMesh = meshes[2].sharedMesh;
        }
        else if (nolHand == true && norHand == false && nolLeg == false && norLeg == true)
        {
            swapMesh.sharedMesh = meshes[3].sharedMesh;
        }
        else if (nolHand == false && norHand == false && nolLeg == true && norLeg == false)
        {
            swapMesh.sharedMesh = meshes[4].sharedMesh;
        }
        else if (nolHand == false && norHand == true && nolLeg == false && norLeg == false)
        {
            swapMesh.sharedMesh = meshes[5].sharedMesh;
        }
        else if (nolHand == false && norHand == true && nolLeg == true && norLeg == false)
        {
            swapMesh.sharedMesh = meshes[6].sharedMesh;
        }
        else if (nolHand == false && norHand == true && nolLeg == false && norLeg == true)
        {
            swapMesh.sharedMesh = meshes[7].sharedMesh;
        }
        else if (nolHand == false && norHand == false && nolLeg == false && norLeg == true)
        {
            swapMesh.sharedMesh = meshes[8].sharedMesh;
        }
        else if (nolHand == false && norHand == true && nolLeg == true && norLeg == true)
        {
            swapMesh.sharedMesh = meshes[9].sharedMesh;
        }
        else if (nolHand == true && norHand == true && nolLeg == false && norLeg == true)
        {
            swapMesh.sharedMesh = meshes[10].sharedMesh;
        }
        else if (nolHand == true && norHand == false && nolLeg == true && norLeg == true)
        {
            swapMesh.sharedMesh = meshes[11].sharedMesh;
        }
        else if (nolHand == true && norHand == true && nolLeg == true && norLeg == false)
        {
            swapMesh.sharedMesh = meshes[12].sharedMesh;
        }
        else if (nolHand == true && norHand == true && nolLeg == true && norLeg == true)
        {
            swapMesh.sharedMesh = meshes[13].sharedMesh;
        }
        else if (nolHand == false && norHand == false && nolLeg == true && norLeg == true)
        {
            swapMesh.sharedMesh = meshes[14].sharedMesh;
        }

        int e_num = 0;
        switch (bpart)
        {
            case SpewBlood.BodyParts.lHand:
                e_num = 0;
                // Hands spawn one unit below partPlace, legs exactly at it. If bpart matches none
                // of these cases, bpClone keeps whatever an earlier call stored, or null on the
                // first call.
                bpClone = Instantiate(bpReserve[e_num], partPlace.position - Vector3.up, Quaternion.identity);
                
                break;
            case SpewBlood.BodyParts.lLeg:
                e_num = 1;
                bpClone = Instantiate(bpReserve[e_num], partPlace.position, Quaternion.identity);
                break;
            case SpewBlood.BodyParts.rHand:
                e_num = 0;
                bpClone = Instantiate(bpReserve[e_num], partPlace.position - Vector3.up, Quaternion.identity);
                break;
            case SpewBlood.BodyParts.rLeg:
                e_num = 1;
                bpClone = Instantiate(bpReserve[e_num], partPlace.position, Quaternion.identity);
                break;
        }

        Rigidbody[] cms = bpClone.GetComponentsInChildren<Rigidbody>();
        for (int y = 0; y < cms.Length; y++)
        {
            // Reads this object's Rigidbody, so one must be attached. Copying its velocity makes
            // the piece carry on with the body's motion. The impulse is half of velo along world
            // up, so velo 10 gives 5.
            cms[y].velocity = GetComponent<Rigidbody>().velocity;
            cms[y].AddForce((Vector3.up * velo) / 2, ForceMode.Impulse);
        }
        // cms[1] is the second rigidbody found, so the prefab needs at least two. It gets an extra
        // spin of 50 about the world x axis.
        cms[1].AddTorque(Vector3.right * 50, ForceMode.Impulse);
        // The clone also stays in bpClone until the next call replaces it.
        return bpClone;
    }
}
