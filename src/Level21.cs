/*
 * Runs a level as two timed enemy stages, then reports it complete. Start fills the inherited
 * tuning fields and loads spawns. It then schedules ManageEnemies half a second later. Each call
 * either opens the next stage with a batch of four enemies, or adds one enemy while phase is still
 * below phaseFinal. A stage only advances once enemiesNumb has fallen to zero and phase has caught
 * up with phaseFinal.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class Level21 : LEVELCNTRL
{
    private float startPos;
    IEnumerator distcheck;
    bool distReached = true;
    float deltaDist = 50.0f;

    void Awake()
    {
        // Set in Awake, so the value is in place before Start and base.Start run.
        carsHavePuskuri = false;
    }

    public override void Start()
    {
        // Assigned ahead of base.Start; the fields below are assigned after it, so they override
        // whatever base.Start leaves in them.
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

        // Reset after GetSpawns. With enemiesNumb at zero, the first ManageEnemies call opens
        // stage 0, provided phase equals the phaseFinal of zero set above.
        finalStage = 4;
        stage = 0;
        enemiesNumb = 0;

        Invoke("ManageEnemies", 0.5f);
    }

    protected override void ManageEnemies()
    {
        // Both checks are needed: enemies left alive, or trickle spawns still owed, keep the stage
        // from advancing.
        if (enemiesNumb <= 0 && phase == phaseFinal)
        {
            switch (stage)
            {
                case 0:
                    startTime = 0.5f;
                    if (wave == 0)
                    {
                        // waveFinal 0 gives each stage a single wave. Because wave is reset to 0
                        // whenever a stage advances, this block always applies.
                        maxEnemies = 4;
                        maxEnemyTypes = 2;
                        phaseFinal = 4;
                        finalStage = 0;
                        incr = 1.0f;
                        speedMin = 6;
                        speedMax = 10;
                        waveFinal = 0;
                        enemyType = 0;
                        startTime = 1.0f;
                    }
                    // Delays step from 1.0 by incr, giving 2, 3, 4 and 5 for the four enemies.
                    // With int arguments the type index is 0 to 13.
                    for (int i = 0; i < maxEnemies; i++)
                    {
                        startTime += incr;
                        StartCoroutine(CreateEnemy(UnityEngine.Random.Range(0, 14), startTime,
                            UnityEngine.Random.Range(speedMin, speedMax), false, 1.0f, false));
                        totEnemiesNumb++;
                    }
                    enemiesNumb += maxEnemies;
                    phase = 0;
                    // With waveFinal 0 this is true on the first batch, so the next opening call
                    // goes to the following stage.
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
                    startTime = 0.5f;
                    if (wave == 0)
                    {
                        // phaseFinal 10 means ten single spawns follow this batch of four, for
                        // fourteen in stage 1, against eight in stage 0.
                        maxEnemies = 4;
                        maxEnemyTypes = 2;
                        phaseFinal = 10;
                        finalStage = 0;
                        incr = 1.0f;
                        speedMin = 8;
                        speedMax = 12;
                        waveFinal = 0;
                        enemyType = 0;
                        startTime = 2.0f;
                    }
                    for (int i = 0; i < maxEnemies; i++)
                    {
                        startTime += incr;
                        // The last argument is true when Random.Range(0, 6) gives 0 out of 0 to 5,
                        // about one enemy in six.
                        StartCoroutine(CreateEnemy(UnityEngine.Random.Range(0, 14), startTime,
                            UnityEngine.Random.Range(speedMin, speedMax), false, 1.0f,
                            UnityEngine.Random.Range(0, 6) == 0 ? true : false));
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
                    GMCannon.Instance.LevelCompleted();
                    break;
                 
            }
        }
        else if(phase != phaseFinal)
        {
            // Runs even while enemies are alive. Each call spawns one enemy at the delay left by
            // the last batch, which is 5.0 after stage 0. After stage 0, four calls raise phase
            // from 0 to 4.
            switch (enemyType)
            {
                case 0:
                    StartCoroutine(CreateEnemy(UnityEngine.Random.Range(0, 14), startTime,
                        UnityEngine.Random.Range(speedMin, speedMax), false, 1.0f, false));
                    totEnemiesNumb++;
                    break;
                default:
                    break;
            }
            enemiesNumb += 1;
            phase++;
        }
    }

    /// <summary>
    /// Ends the level through the same call that stage 2 makes.
    /// </summary>
    void LevelFinished()
    {
        GMCannon.Instance.LevelCompleted();
    }
}
