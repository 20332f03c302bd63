/*
 * Scripts a level as a stage machine in which ManageEnemies runs the current stage only when the
 * enemy counter is zero or below and phase has reached phaseFinal. Otherwise, while phase is
 * behind, each call adds one extra enemy. Stages 0, 2 and 4 spawn batches from successive
 * spawn-point pairs, and stages 1 and 3 set the friend moving. Stage 5 activates a prebuilt gang,
 * and stage 6 moves the friend again and completes the level. FriendSetEnemies ties these calls to
 * the friend's waypoint count, and Start must run first to resolve the friend and spawn objects.
 */
using UnityEngine;

public class Level6 : LEVELCNTRL
{

    void Awake()
    {
        // Awake runs before Start on this object, so the flag is already set when base.Start runs.
        carsHavePuskuri = false;
    }


    // Use this for initialization
    public override void Start()
    {
        // Assigned before base.Start, so the value is in place when the base setup runs.
        killsTarget = 5;
        
        base.Start();

        // settings
        stage = 0;
        wave = 0;
        phaseFinal = 0;
        finalStage = 99;           // stage for final phases. No defined

        maxEnemies = 1;             // max number of enemies are created
        waveFinal = 2;              // number of waves for final stage
        speedAdj = true;            // is enemy speed adjusted with player speed
        maxEscapes = 0;             // max number of escapes allowed
        healthMultiplier = 1;        // multiplies enemy health. Used as indicator of level
        speedMin = 1;               // enemy speed calculated by random number between these
        speedMax = 1;               // to these values multiplied with levelSpeed
        panicSpeedMin = 1;          // enemy speed calculated by random number between these
        panicSpeedMax = 1;          // to these values when enemy gets out of sight (account for speedAdj)
        minIdle = 1;                // minimum idle time between approvement state end and idle start
        maxIdle = 0;                // maximum idle time between approvement state end and idle start
        sightRangeMin = 99999;          // enemy sight range
        sightRangeMax = 999999;          // enemy sight range, script getenemyrange(level) can be overwritten here by descendandts    
        escapeProb = 999999;            // probability of escape
        fightProb = 1;              // probability of fight
        huntProb = 1;               // probability of hunt
        retaliationRad = 900;       // when enemy is attack searches for enemies within this radius
        // This overrides the 99 above, so finalStage ends as 4.
        finalStage = 4;
        // END settings

        stage = 0;
        enemiesNumb = 0; 
        // FindGameObjectWithTag returns null when nothing has the tag, so the scene needs an
        // object tagged friend or this line throws.
        friend = GameObject.FindGameObjectWithTag("friend").transform;
        fe = GameObject.FindGameObjectsWithTag("spawn");
        // Slot 0 gets Spawn1 and slot 1 gets Spawn2; a spawn that is not found leaves its slot
        // null.
        _locs = new GameObject[2];
        foreach (GameObject spawn in fe)
        {
            if (spawn.name == "Spawn1")
                _locs[0] = spawn;
            else if (spawn.name == "Spawn2")
                _locs[1] = spawn;
        }
        stage = 0;
    }

    public override bool FriendSetEnemies()
    {
        // Only waypoint indices 0, 2 and 3 trigger ManageEnemies; the counter advances in both
        // branches, so calls with curFriendWP 0, 1, 2, 3 return true, false, true, true.
        if (curFriendWP == 0 || curFriendWP == 2 || curFriendWP == 3)
        {
            ManageEnemies();
            curFriendWP++;
            return true;
        }
        curFriendWP++;
        return false;
    }

    protected override void ManageEnemies()
    {
        // Both conditions must hold; after a batch sets phase to 0 with phaseFinal 1, the next
        // call takes the else branch instead.
        if (enemiesNumb <= 0 && phase == phaseFinal)                    //start phase conditions
        {
            switch (stage)
            {
                case 0:
                    startTime = 1;
                    if (wave == 0)
                    {
                        maxEnemies = 2; maxEnemyTypes = 2;
                        phaseFinal = 1; finalStage = 4;
                        incr = 1; speedMin = 6; speedMax = 9; waveFinal = 0; enemyType = 0;
                        startTime = 1;
                        
                        
                        
                    }
                    // Each enemy's delay grows by incr: with startTime 1 and incr 1, two enemies
                    // start at 2 and 3.
                    for (int ii = 0; ii < maxEnemies; ii++)
                    {
                        startTime += incr;
                        StartCoroutine(CreateEnemy(UnityEngine.Random.Range(0, 10), startTime, Random.Range(speedMin, speedMax), false, 1.0f, false));
                        totEnemiesNumb++;
                    }
                    enemiesNumb += maxEnemies;
                    // Resetting phase makes the next call add one extra enemy, so stage 0 yields 2
                    // plus 1.
                    phase = 0;
                    // waveFinal is 0, so the first wave already ends the stage and stage advances
                    // in this same call.
                    if (wave == waveFinal)
                    {
                        wave = 0; stage++;
                    }
                    else
                        wave++;
                    break;
                case 1:
                    // Stages 1 and 3 leave phase and enemiesNumb untouched, so the next call still
                    // meets the start condition and moves straight to the following stage.
                    friend.GetComponent<Civilian>().StartMoving();

                    stage++;
                    break;
                case 2:
                    startTime = 1f;
                    if (wave == 0)
                    {
                        // _locs is refilled in place, so a slot whose name is not found keeps the
                        // Spawn1 or Spawn2 object set in Start.
                        foreach (GameObject spawn in fe)
                        {
                            if (spawn.name == "Spawn3")
                                _locs[0] = spawn;
                            else if (spawn.name == "Spawn4")
                                _locs[1] = spawn;
                        }
                        maxEnemies = 3; maxEnemyTypes = 2;
                        phaseFinal = 1; finalStage = 4;
                        incr = 1; speedMin = 6; speedMax = 9; waveFinal = 0; enemyType = 0;
                        startTime = 1;
                    }
                    for (int ii = 0; ii < maxEnemies; ii++)
                    {
                        startTime += incr;
                        StartCoroutine(CreateEnemy(UnityEngine.Random.Range(0, 10), startTime, Random.Range(speedMin, speedMax), false, 1.0f, false));
                        totEnemiesNumb++;
                    }
                    enemiesNumb += maxEnemies;
                    phase = 0;
                    if (wave == waveFinal)
                    {
                        wave = 0; stage++;
                    }
                    else
                        wave++;

                    break;
                case 3:
                    friend.GetComponent<Civilian>().StartMoving();

                    stage++;
                    break;

                case 4:
                    startTime = 1f;
                    if (wave == 0)
                    {
                        // The fresh array starts empty, so a missing Spawn5 or Spawn6 leaves a
                        // null slot rather than an earlier spawn.
                        _locs = new GameObject[2];
                        foreach (GameObject spawn in fe)
                        {
                            if (spawn.name == "Spawn5")
                                _locs[0] = spawn;
                            else if (spawn.name == "Spawn6")
                                _locs[1] = spawn;
                        }
                        maxEnemies = 3; maxEnemyTypes = 2;
                        phaseFinal = 1; finalStage = 4;
                        incr = 1; speedMin = 6; speedMax = 9; waveFinal = 0; enemyType = 0;
                        startTime = 1;
                    }
                    for (int ii = 0; ii < maxEnemies; ii++)
                    {
                        startTime += incr;
                        StartCoroutine(CreateEnemy(UnityEngine.Random.Range(0, 10), startTime, Random.Range(speedMin, speedMax), false, 1.0f, false));
                        totEnemiesNumb++;
                    }
                    enemiesNumb += maxEnemies;
                    phase = 0;
                    if (wave == waveFinal)
                    {
                        wave = 0; stage++;
                    }
                    else
                        wave++;

                    break;

                case 5:
                    // GameObject.Find only returns active objects, so the gang parent must be
                    // active; the loop switches on its direct children only.
                    Transform b = GameObject.Find("gang").transform;
                    foreach (Transform t in b)
                        t.gameObject.SetActive(true);
                    // Five is counted without CreateEnemy, so stage 6 runs only after enemiesNumb
                    // is brought back to zero or below.
                    enemiesNumb += 5;
                    stage++;
                    break;
                case 6:
                    friend.GetComponent<Civilian>().StartMoving();
                    // Stage is not advanced here, so a later call meeting the start condition
                    // repeats both calls.
                    GMCannon.Instance.LevelCompleted();
                    break;
            }
        }
        else if (phase != phaseFinal)
        {
            // Only enemyType 0 spawns, reusing the last delay left by the batch loop; any other
            // type still increments enemiesNumb and phase.
            switch (enemyType)
            {
                case 0:
                    StartCoroutine(CreateEnemy(UnityEngine.Random.Range(0, 10), startTime, Random.Range(speedMin, speedMax), false, 1.0f, false));
                    totEnemiesNumb++;
                    break;
            }

            enemiesNumb++;
            phase++;
        }
    }

    void LevelFinished()
    {
        GMCannon.Instance.LevelCompleted();
    }
}
