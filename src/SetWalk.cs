/*
 * Drives a character on foot once AllowWalk enables it. Update turns the shared on-screen joystick
 * into turning and forward force, FixedUpdate adds extra gravity, and the CheckGround coroutine
 * switches the flying and jumping states from vertical speed. Collisions end a jump and may knock
 * objects into physics, and Ragdolled stops input and disables the component 1.5 seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SetWalk : MonoBehaviour {
    public float moveSmooth, mass = 0.4f;
    float horMov, vertMov, drag = 0.03f, jumpPow = 47f, walkForce = 2640;
    Rigidbody rb;
    Animator anim;
    public float gravity;
    Transform trans;
    public float rotSpeed;
    int layer;
    bool flyin, jumpin;
    SpewBlood spewBlood;
    bool deactivated;

    // Start is called before the first frame update
    void Start () {

    }

    public void AllowWalk () {
        this.enabled = true;
        GameObject gObject = GameObject.Find ("Objective");
        gameObject.transform.parent = null;
        if (gObject) {
            gObject.SetActive (false);
        }
        // Clears the static joystick delta so a value still held there does not move the character
        // before new input arrives.
        UnityStandardAssets.CrossPlatformInput.Joystick.deltaVec.y = 0;
        UnityStandardAssets.CrossPlatformInput.Joystick.deltaVec.x = 0;
        trans = transform;
        anim = GetComponent<Animator> ();
        GetComponent<CapsuleCollider>().radius = 0.3f;
        anim.applyRootMotion = false;
        anim.SetBool ("Moving", true);
        anim.SetBool ("Idle", false);
        anim.SetBool ("crouch", false);
        anim.SetFloat ("speed", 0f);
        GetComponent<ToRagdollEnemy> ().SetWalking (true);
        rb = GetComponent<Rigidbody> ();
        rb.drag = 1.5f;
        rb.mass = 7;
        // The loop checks the animator each pass, so disabling it on death ends the coroutine.
        StartCoroutine (CheckGround ());
    }

    void FixedUpdate () {
        // While jumping only the engine's gravity acts, and otherwise gravity units of force are
        // added downward each physics step.
        if (rb && !jumpin) {
            rb.AddForce (-Vector3.up * gravity);
        }
    }

    // Update is called once per frame
    void Update () {
        if (!deactivated) {
            // Deltas are scaled by 4.5, and once Ragdolled zeroes them they stay zero, so turning
            // and the speed blend stop too.
            vertMov = UnityStandardAssets.CrossPlatformInput.Joystick.deltaVec.y * 4.5f;
            horMov = UnityStandardAssets.CrossPlatformInput.Joystick.deltaVec.x * 4.5f;
        }
        trans.Rotate (Vector3.up * -horMov * rotSpeed * Time.deltaTime);
        if (!jumpin && !flyin && !deactivated) {
            // A line from 0.1 above to 0.2 below the feet tests for ground, and off the ground the
            // push drops to 75 percent.
            if (Physics.Linecast (trans.position + Vector3.up * 0.1f, trans.position - Vector3.up * 0.2f)) {
                rb.AddForce (trans.forward * walkForce * vertMov * Time.deltaTime);
            } else {
                rb.AddForce (trans.forward * walkForce * 0.75f * vertMov * Time.deltaTime);
            }
        }
        anim.SetFloat ("speed", Mathf.Lerp (anim.GetFloat ("speed"), vertMov, moveSmooth * Time.deltaTime));
    }

    public void OnCollisionEnter (Collision collision) {
        if (jumpin) {
            DesetJump ();
        }
        layer = collision.gameObject.layer;
        if (layer == 13) {
            collision.gameObject.GetComponentInParent<PutRigidbody> ().PutRB (true);
        } else if (collision.gameObject.layer == 11 && Random.Range (0, 2) == 0) {
            collision.collider.GetComponent<CarMove> ().EnablePhysics (null);
        }
    }

    public void Jump () {
        if (!jumpin && !flyin) {
            anim.SetBool ("jump", true);
            jumpin = true;
            // The impulse is 47 upward plus a forward part that grows with stick and speed:
            // vertMov 4.5 at speed 10 gives 4.5·0.025·10 = 1.125, so about 53 forward.
            rb.AddForce ((Vector3.up + trans.forward * vertMov * 0.025f * rb.velocity.magnitude) * jumpPow, ForceMode.VelocityChange);
        }
    }

    IEnumerator CheckGround () {
        while (anim.enabled) {
            yield return new WaitForSeconds (0.1f);
            // Squared speed avoids Abs: under 26 means below about 5.1 units per second, and while
            // jumping, over 150 (about 12.2) turns the jump into flying.
            if (rb.velocity.y * rb.velocity.y < 26) {
                if (flyin) {
                    flyin = false;
                    anim.SetBool ("flyin", false);
                }
            } else {
                if (!flyin && !jumpin) {
                    flyin = true;
                    anim.SetBool ("flyin", true);
                } else if (jumpin) {
                    if (rb.velocity.y * rb.velocity.y > 150f) {
                        DesetJump ();
                        flyin = true;
                        anim.SetBool ("flyin", true);

                    }
                }
            }
        }
    }

    void DesetJump () {
        jumpin = false;
        anim.SetBool ("jump", false);
    }

    public bool Ragdolled () {
        if (!this.enabled) {
            return false;
        }
        StopAllCoroutines ();
        WalkClock.Instance.StopClock();
        vertMov = 0;
        horMov = 0;
        Invoke ("DeactivateThis", 1.5f);
        deactivated = true;
        return true;
    }

    void DeactivateThis () {
        this.enabled = false;
    }

    public void ReturnToCannon () {
        CannonCam.Instance.SetWalking (false);
    }
    void RestoreRotti () {
    }
}
