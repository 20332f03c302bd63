/*
 * After waiting time seconds, moves along world x with speed starting at 1.2 and rising 5 percent
 * every 0.06 seconds until it passes 17, which takes 55 steps or about 3.3 seconds. Pitch rises
 * 0.6 percent per step while it is below 1.2.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Trucklvl17 : MonoBehaviour
{
    float speed;
    public float time;
    // Start is called before the first frame update
    AudioSource asource;
    void Start()
    {
        StartCoroutine(SpeedUp());
        asource = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        transform.Translate(Vector3.right * speed * Time.deltaTime, Space.World);
    }

    IEnumerator SpeedUp()
    {
        yield return new WaitForSeconds(time);
        speed = 1.2f;
        while (speed < 17f)
        { 
            yield return new WaitForSeconds(0.06f);
            speed *= 1.05f;
            if (asource.pitch < 1.2f)
            {
                asource.pitch *= 1.006f;
            }
        }
    }
}
