/*
 * Runs this level as a short stage machine with no extra-spawn step. Start sets the inherited
 * tuning fields, turns carsHavePuskuri on and calls GetSpawns, but sets enemiesNumb to 2 and
 * schedules nothing. Play therefore waits until that count is brought down elsewhere and
 * ManageEnemies is called. Stage 0 and stage 1 each launch one batch, and stage 2 completes the
 * level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Level2 : LEVELCNTRL
{

    float startPos;

    // Our Coroutine 
    private IEnumerator distcheck;

    private bool distReached = true;

    private float deltaDist = 50f;



    void Awake()
    {
        // Unlike the other levels here, this one sets the flag to true. Awake runs before
        // base.Start, so the value is in place for it.
        carsHavePuskuri = true;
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

        waveFinal = 2;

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
        // Starting at 2 rather than 0 keeps ManageEnemies from launching stage 0 until this
        // counter has been lowered to zero or below.
        enemiesNumb = 2;
    }


    protected override void ManageEnemies()
    {

        // There is no else branch, so when the gate fails a call does nothing; phaseFinal stays 0
        // and no extras are ever added.
        if (enemiesNumb <= 0 && phase == phaseFinal)
        {

            switch (stage)
            {
                case 0: //first Point

                    startTime = 1f;
                    if (wave == 0)
                    {
                        maxEnemies = 2;
                        maxEnemyTypes = 2;
                        phaseFinal = 0; //0 last phase of batch
                        finalStage = 4;
                        // With startTime reset to 1 and incr 2, the two enemies get startTime 3
                        // and 5. Both get speedMin and speedMax of 5, so every speed drawn is 5.
                        incr = 2f; // interval delay
                        speedMin = 5;
                        speedMax = 5;
                        waveFinal = 0;
                        // enemyType is not read anywhere in this ManageEnemies, so the 5 does not
                        // change what spawns.
                        enemyType = 5;
                        startTime = 1f;
                    }

                    for (int i = 0; i < maxEnemies; i++)
                    {
                        startTime += incr;
                        // Random.Range(10, 12) gives a first argument of 10 or 11.
                        StartCoroutine(CreateEnemy(Random.Range(10, 12), startTime, Random.Range(speedMin, speedMax), false, 1f, false));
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
                    startTime = 1f;
                    if (wave == 0)
                    {

                        maxEnemies = 1;
                        maxEnemyTypes = 2;
                        phaseFinal = 0; //0 last phase of batch
                        finalStage = 4;
                        incr = 2f; // interval delay
                        speedMin = 5;
                        speedMax = 5;
                        waveFinal = 0;
                        enemyType = 5;
                        startTime = 1f;
                    }

                    for (int i = 0; i < maxEnemies; i++)
                    {
                        startTime += incr;
                        // A single enemy with the fixed first argument 8, at startTime 3 (1 plus
                        // incr 2).
                        StartCoroutine(CreateEnemy(8, startTime, Random.Range(speedMin, speedMax), false, 1f, false));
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

                case 2: //end of the level
                    // stage stays at 2, so later calls that pass the gate call LevelCompleted
                    // again.
                    GMCannon.Instance.LevelCompleted();
                    break;
            }

        }


    }

    /// <summary>
    /// The body is empty, so calling this has no effect; the level only completes through stage 2
    /// of ManageEnemies.
    /// </summary>
    void LevelFinished()
    {




    }
}
