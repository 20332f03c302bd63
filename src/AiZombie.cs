/*
 * Moves a zombie along a waypoint array toward a final target, then attacks it or blows up beside
 * it. Attack, or Start when isAlready is set, launches three coroutines. Move turns the body
 * toward wps[i], and root motion carries it forward. CheckDist advances i and strikes at the last
 * waypoint. CheckGround hides the shadow while the body moves vertically. OnCreate sets speed and
 * the turn cap and starts the stuck detector; above speed 8 it also starts CheckFront, which jumps
 * or crawls past obstacles. The flags jumpin, crawling, holdUp and stopped block each other's
 * actions, and Died halts every coroutine and pending Invoke together.
 */
using UnityEngine;
using System.Collections;
public class AiZombie : MonoBehaviour
{
    /// <summary>
    /// Route followed in order, with i as the current index. At the last entry, CheckDist and
    /// KillCivilian call Die on its Civilian component.
    /// </summary>
    public Transform[] wps;
    bool moving;
    Vector3 temp;
    /// <summary>
    /// Only ever increases, and CheckDist stops it at wps.Length - 1.
    /// </summary>
    int i;
    Animator anim;
    bool isDead;
    /// <summary>
    /// A speed of 0 means unset, so OnCreate takes its argument only while speed is still 0.
    /// </summary>
    float speed, oldSpeed, baseSpeed;
    /// <summary>
    /// tolerance is compared with a squared horizontal distance, so 1.0 means within 1 unit; waitti
    /// is the Move step.
    /// </summary>
    const float LookSmooth = 2.0f, tolerance = 1.0f, waitti = 0.02f;
    Vector3 vec = Vector3.zero;
    float velocity;
    /// <summary>
    /// Replaced in OnCreate by the square root of speed times 100.
    /// </summary>
    float maxRotSpeed = 50f;
    public float minTime = 0.01f;
    Rigidbody rb;
    bool flyin, jumpin, crawling, holdUp, tasked;
    float jumpPow = 31f;
    public LayerMask frontMask;
    bool lowHit, highHit;
    bool hasBomb;
    GameObject lHand, rHand;
    Collider lColli, rColli;
    bool stopped, forceStop;
    /// <summary>
    /// Kept so ShotAt can stop this particular Stopped coroutine and leave the others running.
    /// </summary>
    IEnumerator stoppedCo;
    public bool isAlready;
    /// <summary>
    /// Used only on the isAlready path in Start.
    /// </summary>
    public float readySpeed, readyAnimSpd = 1f;
    public bool hasReadyBomb;
    Vector3 stopLoc;
    float velo;
    bool shadowOn;
    public MeshRenderer shadRend;
    bool wpCrawl;
    bool noCrawling;
	   bool noJumping;
    CapsuleCollider ccolli;
    /// <summary>
    /// The original capsule height and centre, restored by Landed and DeSetCrawling after they
    /// shrink the collider.
    /// </summary>
    float colliHeight;
    Vector3 colliCenter;
    public bool crawlReady;
    AudioSource aSource;
  
    void Start()
    {
        shadowOn = true;
        anim = GetComponent<Animator>();
        rb = GetComponent<Rigidbody>();
        lHand = GetComponent<ToRagdollEnemy>().lForearm;
        rHand = GetComponent<ToRagdollEnemy>().rForearm;
        lColli = lHand.GetComponent<Collider>();
        rColli = rHand.GetComponent<Collider>();
        ccolli = GetComponent<CapsuleCollider>();
        colliHeight = ccolli.height;
        colliCenter = ccolli.center;
		    aSource = GetComponent<AudioSource>();
        StartCoroutine(PlayGrowl());
        // A pre-placed zombie: this repeats what Attack does, but calls OnCreate first and
        // detaches from its parent so it moves in world space.
        if (isAlready)
        {
            OnCreate(readySpeed, hasReadyBomb);
            tasked = true;
            StartCoroutine(Move());
            StartCoroutine(CheckDist());
            StartCoroutine(CheckGround());
            anim.applyRootMotion = true;
            moving = true;
            transform.parent = null;
            if (readyAnimSpd != 1f)
                anim.speed = readyAnimSpd;
            // Starts CheckFront regardless of speed, whereas OnCreate starts it only above speed
            // 8.
            if (crawlReady)
                StartCoroutine(CheckFront());
        }
    }

    IEnumerator PlayGrowl()
    {
        yield return new WaitForSeconds(Random.Range(0f, 1.8f));
        aSource.PlayOneShot(PlayCrashes.Instance.GiveZRandom(), 0.3f);
    }





    /// <summary>
    /// Speed is only taken on the first call; a nonzero speed set earlier, e.g. by Attack, is kept,
    /// and so is an animator speed set earlier.
    /// Rotation cap grows with the square root of speed: speed 4 gives 200 degrees per second.
    /// </summary>
    public void OnCreate(float speedMov, bool bomb = false, float animSpd = 1f)
    {
        isDead = false;
        if (!anim.enabled)
            anim.enabled = true;
        if (speed == 0)
        {
            speed = speedMov;
            anim.SetFloat("speed", speed);
        }
        if (animSpd != 1f && anim.speed == 1f)
        {
            anim.speed = animSpd;
        }
        hasBomb = bomb;
        // ToRagdollEnemy shows the bomb now, and Explode or CheckDist set it off later.
        if (hasBomb)
            GetComponent<ToRagdollEnemy>().ActivateBomb();
        maxRotSpeed = Mathf.Pow(speed, 0.5f) * 100;
        if (speed > 8)
            StartCoroutine(CheckFront());
        StartCoroutine(CheckIfStopped());
    }




    /// <summary>
    /// The tasked guard makes any second call a no-op, including one after an isAlready start. A
    /// positive spawnSpeed overrides speed, but maxRotSpeed keeps the value OnCreate computed.
    /// </summary>
    public void Attack(Transform[] waypoints, int spawnSpeed = 0, bool dontJump = false, bool dontCrawl = false, float animSpeed = 1f)
    {
        if (tasked)
            return;
        noJumping = dontJump;
        noCrawling = dontCrawl;
        tasked = true;
        wps = waypoints;
        StartCoroutine(Move());
        StartCoroutine(CheckDist());
        StartCoroutine(CheckGround());
        // Root motion moves the body from the animation, and Move only sets its yaw.
        anim.applyRootMotion = true;
        moving = true;
        if (spawnSpeed > 0)
        {
            anim.SetFloat("speed", spawnSpeed);
            speed = spawnSpeed;
        }
        if (animSpeed != 1f)
        {
            anim.speed = animSpeed;
        }
    }

    public void Died()
    {
        CancelInvoke();
        StopAllCoroutines();
        shadRend.enabled = false;
    }




    IEnumerator Move()
    {
        anim.SetBool("Moving", true);
        anim.SetBool("Idle", false);
        while (true)
        {
            yield return new WaitForSeconds(waitti);
            if (moving)
            {
                // Only the y angle is smoothed toward the waypoint while x and z are kept, so the
                // body never pitches or rolls. velocity carries the angular speed from one step to
                // the next.
                newRot = Quaternion.LookRotation(wps[i].position - transform.position).eulerAngles;
                newrotVec = transform.rotation.eulerAngles;
                transform.rotation = Quaternion.Euler(newrotVec.x, Mathf.SmoothDampAngle(newrotVec.y, newRot.y, ref velocity, minTime, maxRotSpeed), newrotVec.z);
            }
        }
    }
    Vector3 newRot, newrotVec;



    /// <summary>
    /// Ignored while airborne, crawling or knocked down. A stuck zombie is released and then plays
    /// a hit reaction; a crouching one resumes at once with no reaction.
    /// </summary>
    public void ShotAt()
    {
        if (flyin || jumpin || crawling || anim.GetBool("knocked"))
            return;
        if (stopped)
        {
            StopCoroutine(stoppedCo);
            DesetStopped();
        }
        else if (holdUp)
        {
            CancelInvoke();
            ContinueMoving();
            return;
        }
        // Range(0, 6) yields 0 to 5. Cases 0 and 5 both fire "damage", so it plays 2 times in 6
        // and each other reaction 1 time in 6.
        switch (Random.Range(0, 6))
        {
            case 0:
                anim.SetTrigger("damage");
                break;
            case 1:
                anim.SetTrigger("damage2");
                break;
            case 2:
                anim.SetTrigger("damage3");
                break;
            case 3:
                anim.SetTrigger("damage4");
                break;
            case 4:
                anim.SetTrigger("damage5");
                break;
            case 5:
                anim.SetTrigger("damage");
                break;
            default:
                break;
        }
    }







    public void Jump()
    {
        if (!jumpin && !flyin)
        {
            // The collider is shrunk to 0.1 so the body clears the obstacle, and the Landed call
            // 1.5 s later restores it.
            ccolli.height = 0.1f;
            anim.SetTrigger("jump1");
            Invoke("Landed", 1.5f);
            jumpin = true;
            // The forward part scales with speed and current velocity. At speed 10 and a velocity
            // magnitude of 4, it is 10 × 0.025 × 4 = 1, so the impulse is (up + forward) × 31, a
            // 45° launch.
            rb.AddForce((Vector3.up + transform.forward * speed * 0.025f * rb.velocity.magnitude) * jumpPow, ForceMode.Impulse);
        }
    }

    void Landed()
    {
        jumpin = false;
        GetComponent<CapsuleCollider>().height = colliHeight;
    }


    void Update2()
    {
        // Draws the low 1.5-unit ray and the high 4-unit ray that CheckFront casts for its jump
        // test.
        Debug.DrawLine(transform.position + Vector3.up * 0.3f, transform.position + Vector3.up * 0.3f + transform.forward * 1.5f);
        Debug.DrawLine(transform.position + Vector3.up * 1.3f, transform.position + Vector3.up * 1.3f + transform.forward * 4f);
    }



    /// <summary>
    /// Returns whether a bomb went off. hasBomb is cleared, so a second call returns false.
    /// </summary>
    public bool Explode()
    {
        if (hasBomb)
        {
            GetComponent<ToRagdollEnemy>().ExplodeBomb();
            hasBomb = false;
            return true;
        }
        return false;
    }




    /// <summary>
    /// After a 0.5 s grace period, the zombie counts as stuck when its local forward speed is below
    /// 0.2, it moves less than 0.3 units (0.09 squared) over the next 0.7 s, and a ray from chest
    /// height down to 1 unit ahead hits frontMask. ForceStop skips these tests. The coroutine ends
    /// once stuck, and DesetStopped starts it again, so detection alternates with Stopped.
    /// </summary>
    IEnumerator CheckIfStopped()
    {
        yield return new WaitForSeconds(0.5f);
        while (true)
        {
            if (forceStop)
                break;
            if (transform.InverseTransformDirection(rb.velocity).z < 0.2f)
            {
                stopLoc = transform.position;
                yield return new WaitForSeconds(0.7f);
                if ((transform.position - stopLoc).sqrMagnitude < 0.09f && Physics.Linecast(transform.position + Vector3.up * 1f, transform.position + Vector3.up * 0.4f + transform.forward * 1f, frontMask))
                {
                    break;
                }
            }
            yield return new WaitForSeconds(0.2f);
        }
        forceStop = false;
        stopped = true;
        anim.SetBool("stuck1", true);
        stoppedCo = Stopped();
        StartCoroutine(stoppedCo);
        
    }

    public void ForceStop()
    {
        forceStop = true;
    }



    /// <summary>
    /// Turns the forearm colliders on as triggers for hand strikes. HandHit is added to both hands
    /// only if the left hand lacks it. The stuck state ends 1 s after the chest-height ray,
    /// rechecked every 0.7 s, stops hitting.
    /// </summary>
    IEnumerator Stopped()
    {
        lColli.isTrigger = true;
        rColli.isTrigger = true;
        lColli.enabled = true;
        rColli.enabled = true;
        if (!lHand.GetComponent<HandHit>())
        {
            lHand.AddComponent<HandHit>();
            rHand.AddComponent<HandHit>();
        }
        while (Physics.Linecast(transform.position + Vector3.up * 1f, transform.position + Vector3.up * 1f + transform.forward * 1f, frontMask))
        {
            yield return new WaitForSeconds(0.7f);

        }
        yield return new WaitForSeconds(1f);
        DesetStopped();
    }

    void DesetStopped()
    {
        anim.SetBool("stuck1", false);
        stopped = false;
        lColli.isTrigger = false;
        rColli.isTrigger = false;
        lColli.enabled = false;
        rColli.enabled = false;
        // Restarts stuck detection, which ended when the zombie got stuck.
        StartCoroutine(CheckIfStopped());
    }



    /// <summary>
    /// Polls every 0.15 s and skips while crawling, crouching or moving vertically (|vy| above
    /// about 0.14). It jumps when the 1.5-unit ray at knee height hits but the 4-unit ray at head
    /// height is clear, then pauses 1.2 s. It crawls when the knee test is skipped or clear, the
    /// 2-unit head ray hits and the 3.5-unit knee ray is clear.
    /// </summary>
    IEnumerator CheckFront()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.15f);
            if (crawling || holdUp || rb.velocity.y * rb.velocity.y > 0.02f)
                continue;
            if (!noJumping && Physics.Linecast(transform.position + Vector3.up * 0.3f, transform.position + Vector3.up * 0.3f + transform.forward * 1.5f, frontMask))
            {
                if (!Physics.Linecast(transform.position + Vector3.up * 1.3f, transform.position + Vector3.up * 1.3f + transform.forward * 4, frontMask))
                {
                    Jump();
                    yield return new WaitForSeconds(1.2f);
                }
            }
            else if (!noCrawling && Physics.Linecast(transform.position + Vector3.up * 1.3f, transform.position + Vector3.up * 1.3f + transform.forward * 2f, frontMask))
            {
                if (!Physics.Linecast(transform.position + Vector3.up * 0.3f, transform.position + Vector3.up * 0.3f + transform.forward * 3.5f, frontMask))
                {
                    anim.SetBool("crawl", true);
                    crawling = true;
                    StartCoroutine(Crawl());
                }
            }
        }
    }

    /// <summary>
    /// Toggles crawling. The first call starts Crawl and holds it through wpCrawl; the next call
    /// clears wpCrawl so Crawl's loop can end.
    /// </summary>
    public void SetCrawling()
    {
        if (!wpCrawl)
        {
            anim.SetBool("crawl", true);
            wpCrawl = true;
            crawling = true;
            StartCoroutine(Crawl());
        }
        else
            wpCrawl = false;
    }


    /// <summary>
    /// Crawls at least 2 s with a 0.3-high collider, then keeps crawling while wpCrawl is set or
    /// the vertical ray from 0.3 to 1.3 up hits something. Stand-up follows 0.6 s after that.
    /// </summary>
    IEnumerator Crawl()
    {
        ccolli.height = 0.3f;
        ccolli.center = new Vector3(0, 0.25f, 0);
        yield return new WaitForSeconds(2f);
        while (wpCrawl || Physics.Linecast(transform.position + Vector3.up * 0.3f, transform.position + Vector3.up * 1.3f, frontMask))
        {
            yield return new WaitForSeconds(0.2f);
        }
        yield return new WaitForSeconds(0.6f);
        DeSetCrawling();
    }






    void DeSetCrawling()
    {
        anim.SetBool("crawl", false);
        crawling = false;
        ccolli.height = colliHeight;
        ccolli.center = colliCenter;
    }







    /// <summary>
    /// Ignored mid-jump, and the crouch ends after time seconds through ContinueMoving.
    /// </summary>
    public void HoldUp(float time)
    {
        if (jumpin)
            return;
        holdUp = true;
        anim.SetBool("crouch", true);
        Invoke("ContinueMoving", time);
    }

    public void ContinueMoving()
    {
        if (holdUp)
        {
            // CancelInvoke cancels every pending Invoke on this component, not only the one HoldUp
            // scheduled.
            CancelInvoke();
            anim.SetBool("crouch", false);
            holdUp = false;
        }
    }



    IEnumerator CheckDist()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.25f);
            // vec takes this object's x and z with the waypoint's y, so the test ignores height
            // difference.
            vec.x = transform.position.x;
            vec.y = wps[i].position.y;
            vec.z = transform.position.z;
            if ((vec - wps[i].position).sqrMagnitude < tolerance)
            {
                // The final waypoint also needs a 3D squared distance under 3 (about 1.73 units).
                // A zombie within 1 unit horizontally but 2 units below keeps polling instead of
                // striking.
                if (i == wps.Length - 1)
                {
                    if ((transform.position - wps[i].position).sqrMagnitude < 3f)
                    {
                        if (hasBomb)
                        {
                            wps[i].GetComponent<Civilian>().Die();
                            Explode();
                        }
                        else
                        {
                            anim.SetTrigger("hit");
                            aSource.PlayOneShot(PlayCrashes.Instance.GiveZAttack());
                        }
                        // The strike happens once, and after it the waypoint checks stop.
                        yield break;
                    }
                }
                else
                    i++;
            }
        }
    }



    /// <summary>
    /// Kills the civilian at the current waypoint and turns off later jump and crawl decisions.
    /// </summary>
    public void KillCivilian()
    {
        wps[i].GetComponent<Civilian>().Die();
        noJumping = true;
        noCrawling = true;
    }




    IEnumerator CheckGround()
    {
        // Runs only while the animator is enabled.
        while (anim.enabled)
        {
            yield return new WaitForSeconds(0.2f);
            velo = rb.velocity.y * rb.velocity.y;
            // A squared vertical speed under 0.01 means |vy| under 0.1. shadowOn avoids setting
            // the renderer again on every poll.
            if (velo < 0.01f)
            {
                if (!shadowOn)
                {
                    shadowOn = true;
                    shadRend.enabled = true;
                }
            }
            else
            {
                if (shadowOn)
                {
                    shadowOn = false;
                    shadRend.enabled = false;
                }
            }
        }
    }
}
