/*
 * Spawns this level's enemies in two stages; the second switches to a single spawn point and
 * enables a TimeBomb component. Start sets the shared settings, assigns the first five spawn
 * points by name, and schedules ManageEnemies 0.3 seconds later. Each call either opens the next
 * stage, when enemiesNumb is at or below 0 and phase equals phaseFinal, or adds one follow-up
 * enemy while phase is short of phaseFinal. Stage 2 reports completion through GMCannon.
 */
using UnityEngine;
using System.Collections;

public class Level4 : LEVELCNTRL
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
        this.waveFinal = 8;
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
        this.enemiesNumb = 0;
        this.fe = GameObject.FindGameObjectsWithTag("spawn");
        // Slots follow the names Spawn1 to Spawn5, not the order FindGameObjectsWithTag returns; a
        // name that is not found leaves its slot null. fe is kept for stage 1's rebuild.
        this._locs = new GameObject[5];
        foreach (GameObject spawn in this.fe)
        {
            if (spawn.name == "Spawn1")
            {
                this._locs[0] = spawn;
            }
            else
            {
                if (spawn.name == "Spawn2")
                {
                    this._locs[1] = spawn;
                }
                else
                {
                    if (spawn.name == "Spawn3")
                    {
                        this._locs[2] = spawn;
                    }
                    else
                    {
                        if (spawn.name == "Spawn4")
                        {
                            this._locs[3] = spawn;
                        }
                        else
                        {
                            if (spawn.name == "Spawn5")
                            {
                                this._locs[4] = spawn;
                            }
                        }
                    }
                }
            }
        }
        // With enemiesNumb 0 and phaseFinal 0, this first call opens stage 0 as long as phase is
        // also 0.
        this.Invoke("ManageEnemies", 0.3f);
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
                        // phaseFinal 5 adds five follow-ups after the three batch enemies.
                        this.phaseFinal = 5;
                        this.finalStage = 0;
                        this.incr = 1f;
                        this.speedMin = 5;
                        this.speedMax = 9;
                        this.waveFinal = 0;
                        this.enemyType = 0;
                        this.startTime = 1f;
                    }
                    // incr 1 gives starts at 2, 3 and 4 seconds, with speeds 5 to 8 because the
                    // int Range excludes 9.
                    for (int i = 0; i < this.maxEnemies; i++)
                    {
                        this.startTime += this.incr;
                        this.StartCoroutine(this.CreateEnemy(UnityEngine.Random.Range(0, 12), this.startTime, UnityEngine.Random.Range(this.speedMin, this.speedMax), false, 1.15f, false));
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
                    // Done as stage 1 opens: GameObject.Find looks up an active object named
                    // TimeBomb and enables its TimeBomb component.
                    GameObject.Find("TimeBomb").GetComponent<TimeBomb>().enabled = true;
                    // Stage 1 spawns only from Spawn6.
                    this._locs = new GameObject[1];
                    foreach (GameObject spawn in this.fe)
                    {
                        if (spawn.name == "Spawn6")
                        {
                            this._locs[0] = spawn;
                        }
                    }
                    // Stage 0 reset wave to 0, so these settings apply every time stage 1 opens.
                    if (this.wave == 0)
                    {
                        this.maxEnemies = 1;
                        this.incr = 1.5f;
                        this.speedMin = 9;
                        this.speedMax = 10;
                        this.startTime = 5f;
                    }
                    // Here startTime grows after each spawn, so the single enemy starts at 5
                    // seconds rather than 5 plus incr. Its speed is always 9 because Range(9, 10)
                    // excludes 10.
                    for (int i = 0; i < this.maxEnemies; i++)
                    {
                        this.StartCoroutine(this.CreateEnemy(UnityEngine.Random.Range(9, 12), this.startTime, UnityEngine.Random.Range(this.speedMin, this.speedMax), false, 1f, false));
                        this.startTime += this.incr;
                        this.totEnemiesNumb++;
                    }
                    this.enemiesNumb += this.maxEnemies;
                    // Stage 1 moves on without resetting phase, which still equals phaseFinal 5
                    // from stage 0. No follow-ups run, and stage 2 opens when enemiesNumb is at or
                    // below 0.
                    this.stage++;
                    break;
                case 2:
                    GMCannon.Instance.LevelCompleted();
                    break;
            }
        }
        else if (this.phase != this.phaseFinal)
        {
            switch (this.enemyType)
            {
                case 0:
                    // Follow-ups reuse the startTime of 4 left by stage 0's batch and draw types 0
                    // to 11.
                    this.StartCoroutine(this.CreateEnemy(UnityEngine.Random.Range(0, 12), this.startTime, UnityEngine.Random.Range(this.speedMin, this.speedMax), false, 1f, false));
                    this.totEnemiesNumb++;
                    break;
            }
            this.enemiesNumb++;
            this.phase++;
        }
    }

    private void LevelFinished()
    {

    }
}
