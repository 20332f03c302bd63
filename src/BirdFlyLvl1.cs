/*
 * Flies a bird around looping waypoints with a vertical bob and rests at each one. Every 0.15 s,
 * CheckDist checks for arrival. On arrival it triggers idle, eases speed down, waits 6 s, triggers
 * fly, eases speed back up and moves on, wrapping after the last waypoint. Update scales the bob
 * and the turn rate by speed, so a resting bird neither bobs nor turns.
 */
using UnityEngine;
using System.Collections;

public class BirdFlyLvl1 : MonoBehaviour
{
    Vector3 temp;
    int i;
    public Transform[] wps;
    public float LookSmooth, tolerance = 6f;
    public float speed;
    float speedOrg;
    Animator anim;
    public float floatSpeed;
    public float floatFreq;
    
    
    float dist;
	// Use this for initialization
	void Start ()
    {
        anim = GetComponent<Animator>();
        speedOrg = speed;
        anim.SetTrigger("fly");
        StartCoroutine(CheckDist());
	}
	
	// Update is called once per frame
	void Update ()
    {
        transform.Translate((Vector3.forward * speed + Vector3.up * Mathf.Sin(Time.time * floatFreq) * floatSpeed * speed) * Time.deltaTime);
        transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(wps[i].position - transform.position), speed * Time.deltaTime);
	}

    IEnumerator CheckDist()
    {
        while(true)
        {
            yield return new WaitForSeconds(0.15f);
            dist = (transform.position - wps[i].position).sqrMagnitude;
            if(dist < tolerance)
            {
                anim.SetTrigger("idle");
                StartCoroutine(SpeedDown());
                yield return new WaitForSeconds(6f);
                anim.SetTrigger("fly");
                StartCoroutine(SpeedUp());
                if(i == wps.Length - 1)
                    i = 0;
                else
                    i++;
            }
        }
    }

    IEnumerator SpeedDown()
    {
        while (speed > 0.01f)
        {
            // Decays by 17% every 0.05 s. From speed 5 it takes 34 steps, about 1.7 s, to drop
            // under 0.01, and then speed is set to 0.
            speed *= 0.83f;
            yield return new WaitForSeconds(0.05f);
        }
        speed = 0f;
    }

    IEnumerator SpeedUp()
    {
        // Starts from 0.1 because growing from 0 by multiplying would stay at 0. Reaching 5 takes
        // 22 steps of ×1.2, about 1.1 s, and the last step is clamped to speedOrg.
        speed = 0.1f;
        while (speed < speedOrg)
        {
            speed *= 1.2f;
            yield return new WaitForSeconds(0.05f);
        }
        speed = speedOrg;
    }
}
