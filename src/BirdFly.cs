/*
 * Flies a bird around a looping waypoint circuit. Update moves it forward at speed and turns it
 * toward wps[i], scaled by LookSmooth. Every 0.25 s, CheckDist advances i and wraps to 0 after the
 * last waypoint.
 */
using UnityEngine;
using System.Collections;

public class BirdFly : MonoBehaviour
{
    Vector3 temp;
    int i;
    public Transform[] wps;
    public float LookSmooth;
    public float tolerance = 6f;
    public float speed;
    Animator anim;
	// Use this for initialization
	void Start ()
    {
        anim = GetComponent<Animator>();
        anim.SetTrigger("fly");
        StartCoroutine(CheckDist());
	}
	
	// Update is called once per frame
	void Update ()
    {
        transform.Translate(Vector3.forward * speed * Time.deltaTime);
        transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(wps[i].position - transform.position), LookSmooth * Time.deltaTime);
	}

    IEnumerator CheckDist()
    {
        while(true)
        {
            yield return new WaitForSeconds(0.25f);
            // tolerance is a squared distance, so the default of 6 means within about 2.45 units.
            if((transform.position - wps[i].position).sqrMagnitude < tolerance)
            {
                if(i == wps.Length - 1)
                    i = 0;
                else
                    i++;
            }
        }
    }
}
