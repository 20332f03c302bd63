/*
 * Runs a two-batch level as a stage machine. Start sets the inherited tuning fields, calls
 * GetSpawns and schedules ManageEnemies for half a second later. Each stage launches a batch, then
 * lets later calls add single extras until phase reaches phaseFinal. Once the counter is back to
 * zero, the next stage starts; after two stages the level is completed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Level19 : LEVELCNTRL
{

    float startPos;

    // Our Coroutine 
    private IEnumerator distcheck;

    private bool distReached = true;

    private float deltaDist = 50f;



    void Awake()
    {
        carsHavePuskuri = false;
    }

    override public void Start()
    {
        killsTarget = 5;
        base.Start();

        stage = 0;
        wave = 0; //mitu batch'i peab tulema
        phaseFinal = 0; //fikseeritud, mis faasis batch reset toimub
        finalStage = 99;//fikseeritud, mis on viimane stage
        maxEnemies = 1; //mitu eraldi, bathci sees korraga on

        waveFinal = 8;

        speedAdj = true;
        maxEscapes = 0;

        healthMultiplier = 1f;

        speedMin = 1;
        speedMax = 1;
        panicSpeedMin = 1f;
        panicSpeedMax = 1f;
        minIdle = 1f;
        maxIdle = 0f;


        sightRangeMin = 99999;
        sightRangeMax = 999999;
        escapeProb = 999999;
        fightProb = 1;
        huntProb = 1;
        retaliationRad = 900;

        GetSpawns();

        finalStage = 4;

        stage = 0;

        // Zero lets the delayed first call pass the gate in ManageEnemies at once and launch stage
        // 0.
        enemiesNumb = 0;

        Invoke("ManageEnemies", 0.5f);
    }


    protected override void ManageEnemies()
    {

        if (enemiesNumb <= 0 && phase == phaseFinal)
        {

            switch (stage)
            {
                case 0: //first Point

                    // The wave 0 block below always runs here and sets startTime back to 1. With
                    // incr 2 the four enemies get startTime 3, 5, 7 and 9.
                    startTime = 1.5f;
                    if (wave == 0)
                    {
                        maxEnemies = 4;
                        maxEnemyTypes = 2;
                        // phaseFinal 8 lets the next eight calls that miss the gate each add one
                        // extra enemy at startTime 9, so this stage can field twelve enemies in
                        // all.
                        phaseFinal = 8;
                        finalStage = 0;
                        incr = 2f; // interval delay
                        speedMin = 9;
                        speedMax = 12;
                        waveFinal = 0;
                        enemyType = 0;
                        startTime = 1f;
                    }





                    for (int i = 0; i < maxEnemies; i++)
                    {
                        startTime += incr;
                        StartCoroutine(CreateEnemy(Random.Range(0, 14), startTime, Random.Range(speedMin, speedMax), false, 1f, false));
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




                case 1: //second Point
                    // The block below resets startTime to 2, so with incr 1 the three enemies get
                    // 3, 4 and 5.
                    startTime = 0.5f;
                    if (wave == 0)
                    {
                        maxEnemies = 3;
                        maxEnemyTypes = 2;
                        phaseFinal = 2;
                        finalStage = 0;
                        incr = 1f; // interval delay
                        speedMin = 9;
                        speedMax = 12;
                        waveFinal = 0;
                        // enemyType 1 sends the two extras allowed by phaseFinal 2 through the
                        // matching branch below, which uses the same 10 to 13 range as this batch.
                        enemyType = 1;
                        startTime = 2f;
                    }

                    for (int i = 0; i < maxEnemies; i++)
                    {
                        startTime += incr;
                        // Random.Range(10, 14) returns 10 to 13, a narrower set of first arguments
                        // than stage 0's 0 to 13.
                        StartCoroutine(CreateEnemy(Random.Range(10, 14), startTime, Random.Range(speedMin, speedMax), false, 1f, false));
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

                // stage stays at 2, so each later call that passes the gate calls LevelCompleted
                // again.
                case 2: //finish the level
                    GMCannon.Instance.LevelCompleted();
                    break;
            }

        }
        else if (phase != phaseFinal)
        {

            // Extras take their first argument from the range that matches the current stage's
            // enemyType, and reuse startTime as the last batch loop left it.
            switch (enemyType)
            {
                case 0:
                    StartCoroutine(CreateEnemy(Random.Range(0, 14), startTime, Random.Range(speedMin, speedMax), false, 1f, false));
                    totEnemiesNumb++;
                    break;
                case 1:
                    StartCoroutine(CreateEnemy(Random.Range(10, 14), startTime, Random.Range(speedMin, speedMax), false, 1f, false));
                    totEnemiesNumb++;
                    break;
            }
            enemiesNumb++;
            // When phase reaches phaseFinal this branch stops adding enemies, and the stage switch
            // waits for enemiesNumb to reach zero or below.
            phase++;
        }


    }

    void LevelFinished()
    {

        GMCannon.Instance.LevelCompleted();

    }
}
