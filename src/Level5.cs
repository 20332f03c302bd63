/*
 * Spawns this level's enemies in one stage and then reports completion. Start sets the shared
 * settings but schedules no ManageEnemies call, and sets enemiesNumb to 2. ManageEnemies therefore
 * opens stage 0 only on a call that finds enemiesNumb at or below 0 and phase equal to phaseFinal.
 * Stage 0 starts two enemies and then allows seven follow-ups, one per call; stage 1 tells
 * GMCannon the level is complete.
 */
using UnityEngine;
using System.Collections;

public class Level5 : LEVELCNTRL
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
        this.stage = 0;
        // With enemiesNumb at 2, no stage opens until it is at or below 0.
        this.enemiesNumb = 2;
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
                        this.maxEnemies = 2;
                        this.maxEnemyTypes = 2;
                        // phaseFinal 7 adds seven follow-ups after the two batch enemies, nine
                        // enemies in all.
                        this.phaseFinal = 7;
                        this.finalStage = 0;
                        this.incr = 1f;
                        this.speedMin = 9;
                        this.speedMax = 11;
                        this.waveFinal = 0;
                        this.enemyType = 0;
                        this.startTime = 1f;
                    }
                    // incr 1 gives starts at 2 and 3 seconds, with types 0 to 9 and speeds 9 or
                    // 10, since the int Range excludes the upper bound.
                    for (int i = 0; i < this.maxEnemies; i++)
                    {
                        this.startTime += this.incr;
                        this.StartCoroutine(this.CreateEnemy(UnityEngine.Random.Range(0, 10), this.startTime, UnityEngine.Random.Range(this.speedMin, this.speedMax), false, 1f, false));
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
                    // Stage 1 spawns nothing and only reports completion.
                    GMCannon.Instance.LevelCompleted();
                    break;
            }
        }
        else if (this.phase != this.phaseFinal)
        {
            switch (this.enemyType)
            {
                case 0:
                    // Follow-ups reuse the startTime of 3 left by the batch loop.
                    this.StartCoroutine(this.CreateEnemy(UnityEngine.Random.Range(0, 10), this.startTime, UnityEngine.Random.Range(this.speedMin, this.speedMax), false, 1f, false));
                    this.totEnemiesNumb++;
                    break;
            }
            this.enemiesNumb++;
            this.phase++;
        }
    }

    /// <summary>
    /// Reports completion through GMCannon, the same call stage 1 makes.
    /// </summary>
    private void LevelFinished()
    {
        GMCannon.Instance.LevelCompleted();
    }
}
