/*
 * Runs a level as three timed enemy stages, then reports it complete. Start fills the inherited
 * tuning fields and loads spawns. It also collects every object tagged "spawn" and fills _locs
 * with the objects named Spawn1 and Spawn2. ManageEnemies first runs two seconds later. Each call
 * either opens the next stage with a batch, or adds one enemy while phase is below phaseFinal.
 * Stage 1 switches _locs to four other named spawns, and stage 2 sends a fixed enemy type with no
 * single spawns after it.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class Level22 : LEVELCNTRL
{
    private float startPos;
    IEnumerator distcheck;
    bool distReached = true;
    float deltaDist = 50.0f;

    void Awake()
    {
        // Set in Awake, ahead of Start and base.Start.
        carsHavePuskuri = false;
    }

    public override void Start()
    {
        killsTarget = 5;
        base.Start();
        stage = 0;
        wave = 0;
        phaseFinal = 0;
        finalStage = 99;
        maxEnemies = 1;
        waveFinal = 8;
        speedAdj = true;
        maxEscapes = 0;
        healthMultiplier = 1.0f;
        speedMin = 1;
        speedMax = 1;
        panicSpeedMin = 1.0f;
        panicSpeedMax = 1.0f;
        minIdle = 1.0f;
        maxIdle = 0.0f;
        sightRangeMin = 99999;
        sightRangeMax = 999999;
        escapeProb = 999999;
        fightProb = 1;
        huntProb = 1;
        retaliationRad = 900;
        GetSpawns();

        // Reset after GetSpawns so the first ManageEnemies call finds enemiesNumb at zero and
        // opens stage 0.
        finalStage = 4;
        stage = 0;
        enemiesNumb = 0;

        // fe is kept as a field because stage 1 searches it again for other names.
        fe = GameObject.FindGameObjectsWithTag("spawn");
        // A name that is not found leaves its slot null. If two objects share a name, the later
        // one in fe wins.
        _locs = new GameObject[2];
        foreach (GameObject spawn in fe)
        {
            if (spawn.name == "Spawn1")
                _locs[0] = spawn;
            else if (spawn.name == "Spawn2")
                _locs[1] = spawn;
        }
        Invoke("ManageEnemies", 2.0f);
    }

    protected override void ManageEnemies()
    {
        if (enemiesNumb <= 0 && phase == phaseFinal)
        {
            switch (stage)
            {
                case 0:
                    startTime = 1.0f;
                    if (wave == 0)
                    {
                        // Two batch enemies plus four single spawns owed by phaseFinal 4 make six
                        // enemies in stage 0.
                        maxEnemies = 2;
                        maxEnemyTypes = 2;
                        phaseFinal = 4;
                        finalStage = 4;
                        incr = 1.0f;
                        speedMin = 9;
                        speedMax = 12;
                        waveFinal = 0;
                        enemyType = 0;
                        startTime = 1.0f;
                    }
                    for (int i = 0; i < maxEnemies; i++)
                    {
                        startTime += incr;
                        // Delays 2.0 and 3.0: startTime 1.0 plus incr once per enemy.
                        StartCoroutine(CreateEnemy(UnityEngine.Random.Range(0, 14), startTime,
                            UnityEngine.Random.Range(speedMin, speedMax), false, 1.0f, false));
                        totEnemiesNumb++;
                    }
                    enemiesNumb += maxEnemies;
                    phase = 0;
                    if (wave == waveFinal)
                    {
                        wave = 0;
                        stage++;
                    }
                    else
                    {
                        wave++;
                    }
                    break;
                case 1:
                    // Replaces the two-slot array. From here on _locs holds Spawn3 to Spawn6 in
                    // slots 0 to 3, and a missing name again leaves a null slot.
                    _locs = new GameObject[4];
                    foreach (GameObject spawn in fe)
                    {
                        if (spawn.name == "Spawn3")
                            _locs[0] = spawn;
                        else if (spawn.name == "Spawn4")
                            _locs[1] = spawn;
                        else if (spawn.name == "Spawn5")
                            _locs[2] = spawn;
                        else if (spawn.name == "Spawn6")
                            _locs[3] = spawn;
                    }
                    startTime = 1.0f;
                    if (wave == 0)
                    {
                        // Four batch enemies plus four single spawns make eight in stage 1.
                        maxEnemies = 4;
                        maxEnemyTypes = 2;
                        phaseFinal = 4;
                        finalStage = 0;
                        incr = 1.0f;
                        speedMin = 9;
                        speedMax = 12;
                        waveFinal = 0;
                        enemyType = 0;
                        startTime = 1.0f;
                    }
                    for (int i = 0; i < maxEnemies; i++)
                    {
                        startTime += incr;
                        StartCoroutine(CreateEnemy(UnityEngine.Random.Range(0, 14), startTime,
                            UnityEngine.Random.Range(speedMin, speedMax), false, 1.0f, false));
                        totEnemiesNumb++;
                    }
                    enemiesNumb += maxEnemies;
                    phase = 0;
                    if (wave == waveFinal)
                    {
                        wave = 0;
                        stage++;
                    }
                    else
                    {
                        wave++;
                    }
                    break;
                case 2:
                    startTime = 1.0f;
                    if (wave == 0)
                    {
                        maxEnemies = 4;
                        maxEnemyTypes = 2;
                        // phase is reset to 0 below, so with phaseFinal 0 no single spawns follow.
                        // Stage 3 opens as soon as enemiesNumb returns to zero.
                        phaseFinal = 0;
                        finalStage = 4;
                        // Delays become 2.75, 4.5, 6.25 and 8.0, spacing this batch wider than the
                        // earlier ones.
                        incr = 1.75f;
                        speedMin = 9;
                        speedMax = 12;
                        waveFinal = 0;
                        enemyType = 0;
                        startTime = 1.0f;
                    }
                    for (int i = 0; i < maxEnemies; i++)
                    {
                        startTime += incr;
                        // The type is fixed at 14, outside the 0 to 13 range the random picks in
                        // this level produce.
                        StartCoroutine(CreateEnemy(14, startTime,
                            UnityEngine.Random.Range(speedMin, speedMax), false, 1.0f, false));
                        totEnemiesNumb++;
                    }
                    enemiesNumb += maxEnemies;
                    phase = 0;
                    if (wave == waveFinal)
                    {
                        wave = 0;
                        stage++;
                    }
                    else
                    {
                        wave++;
                    }
                    break;
                case 3:
                    // Only reached after stage 2's four enemies have all been counted off.
                    GMCannon.Instance.LevelCompleted();
                    break;
                 
            }
        }
        else if(phase != phaseFinal)
        {
            // Single spawns draw type 0 to 8, narrower than the batch range. Their delay is the
            // startTime left by the last batch: 3.0 after stage 0 and 5.0 after stage 1.
            switch (enemyType)
            {
                case 0:
                    StartCoroutine(CreateEnemy(UnityEngine.Random.Range(0, 9), startTime,
                        UnityEngine.Random.Range(speedMin, speedMax), false, 1.0f, false));
                    totEnemiesNumb++;
                    break;
                default:
                    break;
            }
            // Counted for any enemyType value, while only type 0 actually spawns here.
            enemiesNumb += 1;
            // Once phase reaches phaseFinal, further calls do nothing until enemiesNumb drops to
            // zero.
            phase++;
        }
    }

    /// <summary>
    /// Ends the level through the same call as stage 3.
    /// </summary>
    void LevelFinished()
    {
        GMCannon.Instance.LevelCompleted();
    }
}
