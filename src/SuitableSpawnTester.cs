/*
 * Keeps the static suitSpawns list holding the spawn points that sit at a usable distance from the
 * player. Each enabled instance polls in its own coroutine, adding or removing only its own
 * transform, and leaves the list when disabled. In the scene named "menu" all of this is skipped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SuitableSpawnTester : MonoBehaviour
{
    public static List<Transform> suitSpawns = new List<Transform>();
    Transform player;
    Transform trans;
    /// <summary>
    /// These are compared with squared magnitude, so 400 and 3600 mean 20 to 60 units, while
    /// backDist is a plain distance along x.
    /// </summary>
    public static float minDist = 400f, maxDist = 3600f, backDist = 10f;
    public static bool allowBothSides = false;
    float checkTime = 3f, dist;
    IEnumerator checkCo;
    bool isListed;
    float zPos;
    Vector3 pos, playerPos;
    // Start is called before the first frame update
    void Awake()
    {
        if(SceneManager.GetActiveScene().name == "menu") {
            return;
        }
        trans = transform;
        player = GameObject.Find("PlayerTarget").GetComponent<Transform>();
        zPos = trans.position.z;
    }

    void OnEnable()
    {
        if(SceneManager.GetActiveScene().name == "menu") {
            return;
        }
        // A random interval of 1 to 2.1 seconds puts the checks of many spawn points on different
        // frames.
        checkTime = Random.Range(1f, 2.1f);
        checkCo = CheckSuitability();
        StartCoroutine (checkCo);
    }

    void OnDisable() {
        if(SceneManager.GetActiveScene().name == "menu") {
            return;
        }
        StopAllCoroutines();
        if (isListed) {
            suitSpawns.Remove(trans);
            isListed = false;
        }
    }

    IEnumerator CheckSuitability () {
        yield return new WaitForSeconds(0.5f);
        while(true) {
            pos = trans.position;
            playerPos = player.position;
            dist = (pos - playerPos).sqrMagnitude;
            // A spawn more than backDist ahead of the player on x is dropped whatever its
            // distance.
            if (pos.x > playerPos.x + backDist) {
                if (isListed) {
                    suitSpawns.Remove(trans);
                    isListed = false;
                }
            } else if(dist > minDist && dist < maxDist) {
                if(!isListed) {
                    // Unless both sides are allowed, the spawn's z, read in Awake, and the
                    // player's z must fall on the same side of -62.5, and exactly -62.5 matches
                    // neither.
                    if(!allowBothSides) {
                    if (playerPos.z < -62.5f && zPos < -62.5f) {
                        suitSpawns.Add(trans);
                        isListed = true;
                    } else if (playerPos.z > -62.5f && zPos > -62.5f) {
                        suitSpawns.Add(trans);
                        isListed = true;
                    }
                } else {
                    suitSpawns.Add(trans);
                    isListed = true;
                }
            }
            } else if(dist < minDist || dist > maxDist){
                if(isListed) {
                    suitSpawns.Remove(trans);
                    isListed = false;
                }
            }
            yield return new WaitForSeconds(checkTime);
        }
    }
}
