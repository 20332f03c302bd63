/*
 * Turns an animated enemy into a physics ragdoll when it dies. RagdollThis is the entry point: a
 * shot subtracts health, and only health at or below zero goes on to death. Death stops animation
 * and coroutines, builds per-bone rigidbodies and joints in CreateRagdoll, launches the body and
 * destroys it after five seconds. SetWalking switches between walking driven by SetWalk and idling
 * with random poses.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ToRagdollEnemy : MonoBehaviour
{
    /// <summary>
    /// CreateRagdoll joins thighs and spine to hip, knees to thighs, head and upper arms to spine,
    /// and forearms to upper arms.
    /// </summary>
    public GameObject hip, lThigh, lKnee, rThigh, rKnee, spine, head, lUparm, lForearm, rUparm, rForearm;
    public GameObject[] bloods;
    Animator anim;
    bool hit;
    Collider [] collis;
    Transform _transform;
    bool flyin;
    public LayerMask lmask;
    public float LookSmooth, speed;
    int i;
    public Transform [] wps;
    IEnumerator move, checkDist;
    Rigidbody rb;
    public Transform camTarget;
    ZombieCollisionDetector zcd;
    /// <summary>
    /// CreateRagdoll shrinks these base launch strengths in place, and this happens once per object
    /// because the hit flag blocks a second death.
    /// </summary>
    float pov = 14.5f;
    float povY = 14.5f;
    bool moving;
    public float tolerance = 250f;
    Vector3 temp;
    [SerializeField]
    Material [] skins;
    SkinnedMeshRenderer [] smrs;
    bool walking;
    public bool crouch, driver, stayStill;
    public float health;
    float waitti = 0.02f;
    public GameObject bomb;
    bool hasBomb;
    float mass = 1f;
    AiZombie ai;
    bool headshot;

    void Awake()
    {
        CivilianMngr.Instance.AddEnemy(camTarget);
        anim = GetComponent<Animator>();
        ai = GetComponent<AiZombie>();
    }

    // Use this for initialization
    void Start () {
        if (skins.Length > 0) {
            smrs = GetComponentsInChildren<SkinnedMeshRenderer>();
            // One random skin is picked, and the same one-material array goes to every skinned
            // renderer so all parts match.
            Material[] mats = new Material[] { skins[Random.Range(0, skins.Length)] };
            foreach(SkinnedMeshRenderer smr in smrs) {
                smr.materials = mats;
            }
        }
        collis = GetComponentsInChildren<Collider>();
        // Forearm colliders stay off while alive and come back on with the rest of collis at
        // death.
        lForearm.GetComponent<Collider>().enabled = false;
        rForearm.GetComponent<Collider>().enabled = false;
        GetComponent<Collider>().enabled = true;
        _transform = transform;
        zcd = GetComponent<ZombieCollisionDetector>();
        Invoke("ActivateCollision", 2f);
        rb = GetComponent<Rigidbody>();

    }

    IEnumerator ChangePose()
    {
        while (true)
        {
            // The integer Range waits 5 to 24 seconds, then fires a trigger named "1", "2" or "3".
            yield return new WaitForSeconds(Random.Range(5, 25));
            anim.SetTrigger(Random.Range(1, 4).ToString());
        }
    }

    void ActivateCollision()
    {
        zcd.activated = true;
    }

   public void ActivateBomb()
    {
        anim.SetBool("carryBomb", true);
        bomb.SetActive(true);
        hasBomb = true;

    }

    public void ExplodeBomb()
    {
        bomb.GetComponent<MetalBarrel>().BulletHit();
    }
    public void SetWalking(bool on)
    {
        if (on)
        {
            StopAllCoroutines();
        }
        else
        {
            rb.drag = 0.6f;
            anim.applyRootMotion = false;
            anim.SetBool("Idle", true);
            anim.SetBool("Moving", true);
            StartCoroutine(ChangePose());
            // Leaving the walk starts idle posing and tells SetWalk to stop input and disable
            // itself.
            GetComponent<SetWalk>().Ragdolled();
        }
    }

    public void RagdollThis(Vector3 hitPos, float yVelocity = 0f, Transform bPart = null, bool shot = false, bool rocketKill = false)
    {
        // After the first death every later call does nothing.
        if (hit)
        {
            return;
        }
        if (shot)
        {
            
            // When shot is true bPart must be given, because its tag is read here. With 150 health
            // a body shot leaves 50 and the enemy lives, while a headshot leaves -50 and it dies.
            if (bPart.CompareTag("head"))
            {
                health -= 200;
                headshot = true;
                GMCannon.Instance.headshotsNmb++;
            }
            else
            {
                health -= 100;
                headshot = false;
            }
            if (health > 0)
            {
                ai.ShotAt();
                if (headshot)
                    zcd.GiveBlood(bPart, true);
                else
                    zcd.GiveBlood(bPart, false);
                return;
            }
        }
        hit = true;
        if (hasBomb)
        {
            anim.SetBool("carryBomb", false);
            // The bomb is detached and given its own Rigidbody so it falls apart from the ragdoll.
            bomb.transform.parent = null;
            bomb.AddComponent<Rigidbody>();
            hasBomb = false;
        }
        GetComponent<AiZombie>().Died();
        if (driver)
        {
            GetComponentInParent<CarAiMove>().DestroyAndRagdoll(null, 0f);
            ActivateCollision();
        }
        if (shot)
        {
            zcd.ShotToDead();
        }
        
        transform.parent = null;
        if (GetComponent<SetWalk>().enabled)
        {
            CannonCam.Instance.SetWalking(false);
        }
        if (wps.Length > 0)
        {
            StopCoroutine(move);
            StopCoroutine(checkDist);
            anim.SetBool("Moving", false);
            anim.SetBool("Idle", true);
        }
        StopAllCoroutines();
        // With the animator off and the root Rigidbody removed, the bones move only by the new
        // per-bone bodies.
        anim.enabled = false;
        Destroy(GetComponent<Rigidbody>());
        if (yVelocity > 0)
        {
            CreateRagdoll(hitPos, yVelocity, bPart);
        }
        else
        {
            CreateRagdoll(hitPos, 0f, bPart);
        }
        // Every collider found in Start, forearms included, is enabled, then the root collider,
        // which that search also returned, is turned off again.
        foreach (Collider c in collis)
        {
            c.enabled = true;
        }
        GetComponent<Collider>().enabled = false;
        if (LEVELCNTRL.Instance)
        {
            LEVELCNTRL.Instance.ZombieDied(this.transform);

        }
        Destroy(gameObject, 5f);
    }

    void CreateRagdoll(Vector3 hitPos, float yVelo = 0f, Transform bPart = null)
    {
        Rigidbody h = hip.AddComponent<Rigidbody>();
        h.mass = mass;
        h.drag = 0.5f;
        Rigidbody l = lThigh.AddComponent<Rigidbody>();
        l.mass = mass;
        lThigh.AddComponent<CharacterJoint>().connectedBody = h;
        l.drag = 0.5f;
        Rigidbody lk = lKnee.AddComponent<Rigidbody>();
        lk.mass = mass;
        lKnee.AddComponent<CharacterJoint>().connectedBody = l;
        lk.drag = 0.5f;
        Rigidbody r = rThigh.AddComponent<Rigidbody>();
        r.mass = mass;
        rThigh.AddComponent<CharacterJoint>().connectedBody = h;
        r.drag = 0.5f;
        Rigidbody rk = rKnee.AddComponent<Rigidbody>();
        rk.mass = mass;
        rKnee.AddComponent<CharacterJoint>().connectedBody = r;
        rk.drag = 0.5f;
        Rigidbody s = spine.AddComponent<Rigidbody>();
        s.mass = mass;
        spine.AddComponent<CharacterJoint>().connectedBody = h;
        s.drag = 0.5f;
        Rigidbody hd = head.AddComponent<Rigidbody>();
        hd.mass = mass;
        head.AddComponent<CharacterJoint>().connectedBody = s;
        hd.drag = 0.5f;
        Rigidbody la = lUparm.AddComponent<Rigidbody>();
        la.mass = mass;
        lUparm.AddComponent<CharacterJoint>().connectedBody = s;
        la.drag = 0.5f;
        Rigidbody lf = lForearm.AddComponent<Rigidbody>();
        lf.mass = mass;
        lForearm.AddComponent<CharacterJoint>().connectedBody = la;
        lf.drag = 0.5f;
        Rigidbody ra = rUparm.AddComponent<Rigidbody>();
        ra.mass = mass;
        rUparm.AddComponent<CharacterJoint>().connectedBody = s;
        ra.drag = 0.5f;
        Rigidbody rf = rForearm.AddComponent<Rigidbody>();
        rf.mass = mass;
        rForearm.AddComponent<CharacterJoint>().connectedBody = ra;
        rf.drag = 0.5f;

        if (bPart)
        {
            // Strength is drawn from 85 to 100 percent of pov and 70 to 100 percent of povY; at
            // full values the part and hip get hitPos times 36.25 plus 21.75 upward as an instant
            // velocity change, the spine less.
            pov = Random.Range(0.85f * pov, pov);
            povY = Random.Range(0.7f * povY, povY);
            bPart.GetComponent<Rigidbody>().AddForce(hitPos * pov * 2.5f + Vector3.up * povY * 1.5f, ForceMode.VelocityChange);
            h.AddForce(hitPos * pov * 2.5f + Vector3.up * povY * 1.5f, ForceMode.VelocityChange);
            s.AddForce(hitPos * pov * 2.0f + Vector3.up * povY * 1f, ForceMode.VelocityChange);
        }
        else
        {
            h.AddForce(hitPos * pov, ForceMode.VelocityChange);
            s.AddForce(hitPos * pov, ForceMode.VelocityChange);
        }
        // Each bone's velocity is set straight down at yVelo, or to zero when yVelo is 0.
        rf.velocity = -Vector3.up * yVelo;
        ra.velocity = -Vector3.up * yVelo;
        lf.velocity = -Vector3.up * yVelo;
        la.velocity = -Vector3.up * yVelo;
        hd.velocity = -Vector3.up * yVelo;
        s.velocity = -Vector3.up * yVelo;
        lk.velocity = -Vector3.up * yVelo;
        rk.velocity = -Vector3.up * yVelo;
        l.velocity = -Vector3.up * yVelo;
        r.velocity = -Vector3.up * yVelo;
        h.velocity = -Vector3.up * yVelo;
    }

    public void ZombieDetectorEntered()
    {
        // The enemy is removed at once, with no ragdoll, after telling CivilianMngr.
        CivilianMngr.Instance.ZombieManager();
        Destroy(gameObject);
    }
}
