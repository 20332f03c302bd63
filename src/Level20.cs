/*
 * Runs a two-batch level as a stage machine like the other numbered levels. It also varies the
 * fifth and sixth arguments passed to CreateEnemy. Start sets the inherited tuning fields, calls
 * GetSpawns and schedules ManageEnemies for half a second later with enemiesNumb at zero. Each
 * stage launches a batch of three, then lets later calls add single extras until phase reaches
 * phaseFinal. The third stage completes the level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Level20 : LEVELCNTRL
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

        // Zero lets the delayed first call pass the gate at once, so stage 0 starts about half a
        // second in.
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

                    // The wave 0 block always runs and sets startTime back to 1, so with incr 1
                    // the three enemies get startTime 2, 3 and 4.
                    startTime = 1.5f;
                    if (wave == 0)
                    {
                        maxEnemies = 3;
                        maxEnemyTypes = 2;
                        // phaseFinal 6 allows six extra enemies after this batch, each created at
                        // startTime 4 through the enemyType 0 branch.
                        phaseFinal = 6;
                        finalStage = 0;
                        incr = 1f; // interval delay
                        speedMin = 9;
                        speedMax = 11;
                        waveFinal = 0;
                        enemyType = 0;
                        startTime = 1f;
                    }

                    for (int i = 0; i < maxEnemies; i++)
                    {
                        startTime += incr;
                        // Batch enemies pass 0.8 as the fifth argument, while the extras below
                        // pass 1.
                        StartCoroutine(CreateEnemy(Random.Range(0, 14), startTime, Random.Range(speedMin, speedMax), false, 0.8f, false));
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
                    startTime = 0.5f;
                    if (wave == 0)
                    {
                        maxEnemies = 3;
                        maxEnemyTypes = 2;
                        // Another six extras follow this batch, at startTime 4 again. They use the
                        // 0 to 13 range of the branch below, not this batch's 0 to 11.
                        phaseFinal = 6;
                        finalStage = 0;
                        incr = 1f; // interval delay
                        speedMin = 9;
                        speedMax = 11;
                        waveFinal = 0;
                        enemyType = 0;
                        startTime = 1f;
                    }

                    for (int i = 0; i < maxEnemies; i++)
                    {
                        startTime += incr;
                        // The fifth argument is 0.95, and Random.Range(0, 4) == 0 makes the sixth
                        // argument true for about one enemy in four.
                        StartCoroutine(CreateEnemy(Random.Range(0, 12), startTime, Random.Range(speedMin, speedMax), false, 0.95f, Random.Range(0, 4) == 0 ? true : false));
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








                // stage stays at 2, so every later call that passes the gate calls LevelCompleted
                // again.
                case 2: //finish the level
                    GMCannon.Instance.LevelCompleted();
                    break;
            }

        }
        else if (phase != phaseFinal)
        {

            // Only enemyType 0 has a case. Any other value would create no enemy but still raise
            // enemiesNumb and phase.
            switch (enemyType)
            {
                case 0:
                    StartCoroutine(CreateEnemy(Random.Range(0, 14), startTime, Random.Range(speedMin, speedMax), false, 1f, false));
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
