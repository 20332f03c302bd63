/*
 * Runs this level's enemy spawns in two stages and then reports completion. Start sets the shared
 * spawn settings and schedules ManageEnemies 0.2 seconds later. Each later call either opens the
 * next stage, when enemiesNumb is at or below 0 and phase equals phaseFinal, or adds one follow-up
 * enemy while phase is short of phaseFinal. enemyType, set per stage, picks which type range the
 * follow-ups use.
 */
using UnityEngine;
using System.Collections;

public class Level24 : LEVELCNTRL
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
        this.waveFinal = 2;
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
        this.enemiesNumb = 0;
        // With enemiesNumb 0 and phaseFinal 0, this first call opens stage 0 as long as phase is
        // also 0.
        this.Invoke("ManageEnemies", 0.2f);
    }

    protected override void ManageEnemies()
    {
        if (this.enemiesNumb <= 0 && this.phase == this.phaseFinal)
        {
            switch (this.stage)
            {
                case 0:
                    this.startTime = 1f;
                    if (this.wave == 0)
                    {
                        this.maxEnemies = 3;
                        this.maxEnemyTypes = 2;
                        // phaseFinal 12 makes stage 0 add twelve follow-ups, one per call, after
                        // its three batch enemies.
                        this.phaseFinal = 12;
                        this.finalStage = 0;
                        this.incr = 1f;
                        this.speedMin = 9;
                        this.speedMax = 11;
                        this.waveFinal = 0;
                        this.enemyType = 0;
                        this.startTime = 1f;
                    }
                    // With incr 1 the batch starts at 2, 3 and 4 seconds, and speed is 9 or 10
                    // because the int Range excludes 11. Range(0, 6) == 0 makes the fourth
                    // argument true about one time in six.
                    for (int i = 0; i < this.maxEnemies; i++)
                    {
                        this.startTime += this.incr;
                        this.StartCoroutine(this.CreateEnemy(UnityEngine.Random.Range(0, 12), this.startTime, UnityEngine.Random.Range(this.speedMin, this.speedMax), UnityEngine.Random.Range(0, 6) == 0 ? true : false, 1f, false));
                        this.totEnemiesNumb++;
                    }
                    this.enemiesNumb += this.maxEnemies;
                    this.phase = 0;
                    if (this.wave == this.waveFinal)
                    {
                        this.wave = 0;
                        this.stage++;
                    }
                    else
                    {
                        this.wave++;
                    }
                    break;
                case 1:
                    this.startTime = 1f;
                    if (this.wave == 0)
                    {
                        this.maxEnemies = 2;
                        this.maxEnemyTypes = 2;
                        this.phaseFinal = 7;
                        this.finalStage = 0;
                        this.incr = 0.5f;
                        this.speedMin = 9;
                        this.speedMax = 11;
                        this.waveFinal = 0;
                        // enemyType 1 switches the follow-ups to the second case below.
                        this.enemyType = 1;
                        this.startTime = 1f;
                    }
                    // Two enemies start at 1.5 and 2.0 with types 12 to 14; phaseFinal 7 then
                    // allows seven follow-ups.
                    for (int i = 0; i < this.maxEnemies; i++)
                    {
                        this.startTime += this.incr;
                        this.StartCoroutine(this.CreateEnemy(UnityEngine.Random.Range(12, 15), this.startTime, UnityEngine.Random.Range(this.speedMin, this.speedMax), UnityEngine.Random.Range(0, 6) == 0 ? true : false, 1f, false));
                        this.totEnemiesNumb++;
                    }
                    this.enemiesNumb += this.maxEnemies;
                    this.phase = 0;
                    if (this.wave == this.waveFinal)
                    {
                        this.wave = 0;
                        this.stage++;
                    }
                    else
                    {
                        this.wave++;
                    }
                    break;
                case 2:
                    // Stage 2 spawns nothing and only reports completion.
                    GMCannon.Instance.LevelCompleted();
                    break;
            }
        }
        else if (this.phase != this.phaseFinal)
        {
            // Follow-ups use the startTime left by the last batch: 4 in stage 0 and 2.0 in stage
            // 1.
            switch (this.enemyType)
            {
                case 0:
                    // Stage 0 follow-ups draw types 6 to 13.
                    this.StartCoroutine(this.CreateEnemy(UnityEngine.Random.Range(6, 14), this.startTime, UnityEngine.Random.Range(this.speedMin, this.speedMax), false, 1f, false));
                    this.totEnemiesNumb++;
                    break;
                case 1:
                    // Stage 1 follow-ups draw types 11 to 14.
                    this.StartCoroutine(this.CreateEnemy(UnityEngine.Random.Range(11, 15), this.startTime, UnityEngine.Random.Range(this.speedMin, this.speedMax), false, 1f, false));
                    this.totEnemiesNumb++;
                    break;
            }
            this.enemiesNumb++;
            this.phase++;
        }
    }

    /// <summary>
    /// Reports completion through GMCannon, the same call stage 2 makes.
    /// </summary>
    private void LevelFinished()
    {
        GMCannon.Instance.LevelCompleted();
    }
}
