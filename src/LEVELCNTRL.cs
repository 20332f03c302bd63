using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the level scripts: holds the spawn settings that each level fills in, creates the
/// enemies and counts them off as they die. Each level decides in ManageEnemies what comes next.
/// </summary>
public class LEVELCNTRL : MonoBehaviour
{
    public static LEVELCNTRL Instance;

    /// <summary>
    /// The enemy prefabs; the first argument of CreateEnemy is an index into this array.
    /// </summary>
    public GameObject[] enemies;

    public int killsTarget;
    public int maxEscapes;

    public bool carsHavePuskuri;
    public int enemiesNumb, totEnemiesNumb;
    public int stage, wave, phase, phaseFinal, waveFinal, finalStage;
    public int maxEnemies, maxEnemyTypes, enemyType;
    public bool speedAdj;
    public float healthMultiplier = 1f;
    public int speedMin, speedMax;
    public float panicSpeedMin, panicSpeedMax;
    public float minIdle, maxIdle;
    public int sightRangeMin, sightRangeMax;
    public int escapeProb, fightProb, huntProb, retaliationRad;
    public float startTime, incr;
    public Transform friend;
    public int curFriendWP;
    public GameObject[] fe, _locs;

    public virtual void Start()
    {
        Instance = this;
    }

    /// <summary>
    /// Takes every active object tagged "spawn" as a spawn point.
    /// </summary>
    protected void GetSpawns()
    {
        fe = GameObject.FindGameObjectsWithTag("spawn");
        _locs = fe;
    }

    /// <summary>
    /// After the delay, makes enemies[enemy] at a random spawn point: one near the player when
    /// nearPlayer is set and SuitableSpawnTester has any, else one of the non-empty _locs slots.
    /// OnCreate waits one frame so that the zombie's own Start has run, and is skipped for one
    /// that was ragdolled in that frame (RagdollThis turns its root collider off).
    /// </summary>
    protected IEnumerator CreateEnemy(int enemy, float delay, int speed, bool bomb, float animSpeed, bool nearPlayer)
    {
        yield return new WaitForSeconds(delay);
        Transform spawn;
        if (nearPlayer && SuitableSpawnTester.suitSpawns.Count > 0)
        {
            spawn = SuitableSpawnTester.suitSpawns[Random.Range(0, SuitableSpawnTester.suitSpawns.Count)];
        }
        else
        {
            List<GameObject> points = new List<GameObject>();
            foreach (GameObject loc in _locs)
            {
                if (loc)
                {
                    points.Add(loc);
                }
            }
            spawn = points[Random.Range(0, points.Count)].transform;
        }
        GameObject zombie = Instantiate(enemies[enemy], spawn.position, spawn.rotation);
        zombie.GetComponent<ToRagdollEnemy>().health *= healthMultiplier;
        yield return null;
        if (zombie.GetComponent<Collider>().enabled)
            zombie.GetComponent<AiZombie>().OnCreate(speed, bomb, animSpeed);
    }

    /// <summary>
    /// Each level decides here which enemies come next; levels also call it by name through Invoke.
    /// </summary>
    protected virtual void ManageEnemies()
    {
    }

    /// <summary>
    /// Asked by the escorted friend at each of its waypoints; true keeps it waiting there until
    /// the level calls Civilian.StartMoving.
    /// </summary>
    public virtual bool FriendSetEnemies()
    {
        return false;
    }

    public void ZombieDied(Transform zombie)
    {
        enemiesNumb--;
        ManageEnemies();
    }
}
