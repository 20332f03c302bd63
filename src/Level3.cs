/*
 * Spawns this level's enemies in two stages and then reports completion. Start sets the shared
 * settings but schedules no ManageEnemies call, and leaves enemiesNumb at 3. While enemiesNumb
 * stays above 0 and phase equals phaseFinal (0), ManageEnemies therefore does nothing. Once a call
 * finds enemiesNumb at or below 0, stage 0 opens. Later calls either open the next stage or add
 * one follow-up enemy while phase is short of phaseFinal.
 */
using UnityEngine;
using System.Collections;

public class Level3 : LEVELCNTRL
{
    private float startPos;

    private IEnumerator distcheck;

    private bool distReached = true;

    private float deltaDist = 50f;

    private void Awake()
    {
        this.carsHavePuskuri = false;
    }

    public override void Start()
    {
        // Set before base.Start() so the base setup runs with a kills target of 5 already in
        // place.
        this.killsTarget = 5;
        base.Start();
        this.stage = 0;
        this.wave = 0;
        this.phaseFinal = 0;
        this.finalStage = 99;
        this.maxEnemies = 1;
        this.waveFinal = 5;
        this.speedAdj = true;
        this.maxEscapes = 0;
        this.healthMultiplier = 1f;
        this.speedMin = 1;
        this.speedMax = 1;
        this.panicSpeedMin = 1f;
        this.panicSpeedMax = 1f;
        this.minIdle = 1f;
        this.maxIdle = 0f;
        this.sightRangeMin = 99999;
        this.sightRangeMax = 999999;
        this.escapeProb = 999999;
        this.fightProb = 1;
        this.huntProb = 1;
        this.retaliationRad = 900;
        this.GetSpawns();
        this.finalStage = 4;
        this.stage = 0;
        // enemiesNumb 3 keeps ManageEnemies from opening stage 0 until it is at or below 0.
        this.enemiesNumb = 3;
        this.phaseFinal = 0;
        // These speed and type values match stage 0's, so any follow-up spawned before stage 0
        // opens uses the same ranges.
        this.speedMin = 5;
        this.speedMax = 9;
        this.enemyType = 0;
    }

    protected override void ManageEnemies()
    {
        if (enemiesNumb <= 0 && phase == phaseFinal)
        {
            switch (stage)
            {
                case 0:
                    startTime = 1f;
                    if (wave == 0)
                    {
                        maxEnemies = 2;
                        maxEnemyTypes = 2;
                        // phaseFinal 5 adds five follow-ups after the two batch enemies.
                        phaseFinal = 5;
                        waveFinal = 0;
                        finalStage = 0;
                        incr = 2f;
                        speedMin = 5;
                        speedMax = 9;
                        enemyType = 0;
                        startTime = 1f;
                    }
                    // With incr 2 the batch starts at 3 and 5 seconds, with types 0 to 11 and
                    // speeds 5 to 8, since the int Range excludes the upper bound.
                    for (int i = 0; i < maxEnemies; i++)
                    {
                        startTime += incr;
                        StartCoroutine(CreateEnemy(UnityEngine.Random.Range(0, 12), startTime, UnityEngine.Random.Range(speedMin, speedMax), false, 1f, false));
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
                    startTime = 1f;
                    if (wave == 0)
                    {
                        maxEnemies = 1;
                        maxEnemyTypes = 2;
                        // phaseFinal 0 gives stage 1 no follow-ups, so stage 2 opens once
                        // enemiesNumb is again at or below 0.
                        phaseFinal = 0;
                        finalStage = 0;
                        incr = 2f;
                        speedMin = 10;
                        speedMax = 11;
                        enemyType = 0;
                        startTime = 1f;
                    }
                    // One enemy starting at 3 seconds, type 10 or 11. Its speed is always 10
                    // because Range(10, 11) excludes 11.
                    for (int i = 0; i < maxEnemies; i++)
                    {
                        startTime += incr;
                        StartCoroutine(CreateEnemy(UnityEngine.Random.Range(10, 12), startTime, UnityEngine.Random.Range(speedMin, speedMax), false, 1f, false));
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
                    // Stage 2 spawns nothing and only reports completion.
                    GMCannon.Instance.LevelCompleted();
                    break;
            }
        }
        else if (phase != phaseFinal)
        {
            switch (enemyType)
            {
                case 0:
                    // Follow-ups reuse the startTime of 5 left by stage 0's batch and draw types 0
                    // to 9.
                    StartCoroutine(CreateEnemy(UnityEngine.Random.Range(0, 10), startTime, UnityEngine.Random.Range(speedMin, speedMax), false, 1f, false));
                    totEnemiesNumb++;
                    break;
            }
            enemiesNumb++;
            phase++;
        }
    }

    private void LevelFinished()
    {

    }
}
