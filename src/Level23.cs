/*
 * Runs a scripted sequence of enemy spawns for this level, switching spawn points between stages
 * and making a friend character start moving at two of them. Start fills the shared spawn
 * settings, assigns the first four spawn points by name, and schedules the first ManageEnemies
 * call two seconds later. Each ManageEnemies call does one of two things. It opens the next stage
 * when enemiesNumb is at or below 0 and phase has reached phaseFinal. Otherwise it adds one
 * follow-up enemy while phase is still short of phaseFinal. FriendSetEnemies also calls
 * ManageEnemies at three values of curFriendWP, and stage 5 ends the level through GMCannon.
 */
using UnityEngine;
using System.Collections;

public class Level23 : LEVELCNTRL
{
    private float startPos;

    private IEnumerator distcheck;

    private bool distReached = true;

    private float deltaDist = 50f;

    /// <summary>
    /// Awake runs before Start, so carsHavePuskuri is already false when base.Start() runs.
    /// </summary>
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
        // waveFinal 8 is only a starting value: each stage overwrites it with 0 on its first wave,
        // so every stage lasts a single wave.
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
        // After this, finalStage is 4 and enemiesNumb is 0. With phaseFinal 0, the first
        // ManageEnemies call opens stage 0 as long as phase is also 0.
        this.finalStage = 4;
        this.stage = 0;
        this.enemiesNumb = 0;
        // Spawn points are looked up once by tag and kept in fe; each later stage rebuilds _locs
        // from this same array by name.
        this.fe = GameObject.FindGameObjectsWithTag("spawn");
        // Slot order follows the names Spawn1 to Spawn4, not the order FindGameObjectsWithTag
        // returns; a name that is not found leaves its slot null.
        this._locs = new GameObject[4];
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
                    }
                }
            }
        }
        // Invoke delays the first ManageEnemies by two seconds, so the friend lookup on the next
        // line has already run when a stage needs the friend.
        this.Invoke("ManageEnemies", 2f);
        this.friend = GameObject.FindGameObjectWithTag("friend").transform;
    }

    /// <summary>
    /// Advances curFriendWP by one on every call, and triggers ManageEnemies only when the count
    /// before the increment is 1, 4 or 7, returning true for those. For example, a count of 4 calls
    /// ManageEnemies, becomes 5 and returns true; the next call at 5 only moves it to 6 and returns
    /// false. The triggered call is still subject to ManageEnemies' own conditions.
    /// </summary>
    public override bool FriendSetEnemies()
    {
        if (this.curFriendWP == 1 || this.curFriendWP == 4 || this.curFriendWP == 7)
        {
            this.ManageEnemies();
            this.curFriendWP++;
            return true;
        }
        else
        {
            this.curFriendWP++;
            return false;
        }
    }

    /// <summary>
    /// Works through shared counters. enemiesNumb grows by one for each enemy started here, phase
    /// counts follow-up spawns in the current stage, and phaseFinal is how many follow-ups the
    /// stage allows. When neither branch applies, because enemiesNumb is above 0 and phase already
    /// equals phaseFinal, the call does nothing.
    /// </summary>
    protected override void ManageEnemies()
    {
        if (this.enemiesNumb <= 0 && this.phase == this.phaseFinal)
        {
            switch (this.stage)
            {
                case 0:
                    // startTime is reset to 1 before the batch loop so each stage's delays start
                    // from the same base.
                    this.startTime = 1f;
                    // Stage settings are written only on wave 0; because waveFinal is set to 0
                    // here, the stage moves on after this one wave.
                    if (this.wave == 0)
                    {
                        this.maxEnemies = 2;
                        this.maxEnemyTypes = 2;
                        this.phaseFinal = 4;
                        this.finalStage = 4;
                        this.incr = 0.5f;
                        this.speedMin = 9;
                        this.speedMax = 12;
                        this.waveFinal = 0;
                        this.enemyType = 0;
                        this.startTime = 1f;
                    }
                    // Each enemy gets a later start: with startTime 1 and incr 0.5, the two
                    // enemies start at 1.5 and 2.0. Random.Range with ints excludes the upper
                    // bound, so the type is 0 to 9 and the speed 9 to 11.
                    for (int i = 0; i < this.maxEnemies; i++)
                    {
                        this.startTime += this.incr;
                        this.StartCoroutine(this.CreateEnemy(UnityEngine.Random.Range(0, 10), this.startTime, UnityEngine.Random.Range(this.speedMin, this.speedMax), false, 0.5f, false));
                        this.totEnemiesNumb++;
                    }
                    this.enemiesNumb += this.maxEnemies;
                    // Resetting phase to 0 while phaseFinal is 4 lets the next four ManageEnemies
                    // calls each add one more enemy before a new stage can open.
                    this.phase = 0;
                    // waveFinal was just set to 0, so this is true on the first wave and stage
                    // moves to 1.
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
                    // A new array replaces the shared _locs, so this stage uses Spawn6, Spawn5,
                    // Spawn3 and Spawn4 in that slot order.
                    this._locs = new GameObject[4];
                    foreach (GameObject spawn in this.fe)
                    {
                        if (spawn.name == "Spawn6")
                        {
                            this._locs[0] = spawn;
                        }
                        else if (spawn.name == "Spawn5")
                        {
                            this._locs[1] = spawn;
                        }
                        else if (spawn.name == "Spawn3")
                        {
                            this._locs[2] = spawn;
                        }
                        else if (spawn.name == "Spawn4")
                        {
                            this._locs[3] = spawn;
                        }
                    }
                    this.startTime = 1f;
                    if (this.wave == 0)
                    {
                        this.maxEnemies = 3;
                        this.maxEnemyTypes = 2;
                        this.phaseFinal = 4;
                        this.finalStage = 0;
                        this.incr = 0.5f;
                        this.speedMin = 9;
                        this.speedMax = 12;
                        this.waveFinal = 0;
                        this.enemyType = 0;
                        this.startTime = 1f;
                    }
                    // Three enemies start at 1.5, 2.0 and 2.5 with types 0 to 11; phaseFinal 4
                    // then allows four follow-ups.
                    for (int i = 0; i < this.maxEnemies; i++)
                    {
                        this.startTime += this.incr;
                        this.StartCoroutine(this.CreateEnemy(UnityEngine.Random.Range(0, 12), this.startTime, UnityEngine.Random.Range(this.speedMin, this.speedMax), false, 1f, false));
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
                    // The friend starts moving as stage 2 opens, using the transform found in
                    // Start.
                    this.friend.GetComponent<Civilian>().StartMoving();
                    // Five slots this time, filled from Spawn6, Spawn5, Spawn7, Spawn8 and Spawn9.
                    this._locs = new GameObject[5];
                    foreach (GameObject spawn in this.fe)
                    {
                        if (spawn.name == "Spawn6")
                        {
                            this._locs[0] = spawn;
                        }
                        else if (spawn.name == "Spawn5")
                        {
                            this._locs[1] = spawn;
                        }
                        else if (spawn.name == "Spawn7")
                        {
                            this._locs[2] = spawn;
                        }
                        else if (spawn.name == "Spawn8")
                        {
                            this._locs[3] = spawn;
                        }
                        else if (spawn.name == "Spawn9")
                        {
                            this._locs[4] = spawn;
                        }
                    }
                    this.startTime = 1f;
                    if (this.wave == 0)
                    {
                        this.maxEnemies = 3;
                        this.maxEnemyTypes = 2;
                        // phaseFinal 0 means no follow-ups in this stage. Phase is set to 0 below
                        // and already equals phaseFinal, so stage 3 opens as soon as enemiesNumb
                        // is at or below 0.
                        this.phaseFinal = 0;
                        this.finalStage = 6;
                        this.incr = 0.5f;
                        this.speedMin = 9;
                        this.speedMax = 12;
                        this.waveFinal = 0;
                        this.enemyType = 0;
                        this.startTime = 1f;
                    }
                    for (int i = 0; i < this.maxEnemies; i++)
                    {
                        this.startTime += this.incr;
                        this.StartCoroutine(this.CreateEnemy(UnityEngine.Random.Range(0, 12), this.startTime, UnityEngine.Random.Range(this.speedMin, this.speedMax), false, 1f, false));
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
                case 3:
                    // Spawn10 and Spawn11 take the first two slots in place of Spawn6 and Spawn5.
                    this._locs = new GameObject[5];
                    foreach (GameObject spawn in this.fe)
                    {
                        if (spawn.name == "Spawn10")
                        {
                            this._locs[0] = spawn;
                        }
                        else if (spawn.name == "Spawn11")
                        {
                            this._locs[1] = spawn;
                        }
                        else if (spawn.name == "Spawn7")
                        {
                            this._locs[2] = spawn;
                        }
                        else if (spawn.name == "Spawn8")
                        {
                            this._locs[3] = spawn;
                        }
                        else if (spawn.name == "Spawn9")
                        {
                            this._locs[4] = spawn;
                        }
                    }
                    this.startTime = 1f;
                    if (this.wave == 0)
                    {
                        this.maxEnemies = 2;
                        this.maxEnemyTypes = 2;
                        // phaseFinal 3 gives two batch enemies plus three follow-ups in this
                        // stage.
                        this.phaseFinal = 3;
                        this.finalStage = 4;
                        this.incr = 0.5f;
                        this.speedMin = 9;
                        this.speedMax = 12;
                        this.waveFinal = 0;
                        this.enemyType = 0;
                        this.startTime = 1f;
                    }
                    for (int i = 0; i < this.maxEnemies; i++)
                    {
                        this.startTime += this.incr;
                        this.StartCoroutine(this.CreateEnemy(UnityEngine.Random.Range(0, 12), this.startTime, UnityEngine.Random.Range(this.speedMin, this.speedMax), false, 1f, false));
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
                case 4:
                    // A second StartMoving call on the friend, made as stage 4 opens.
                    this.friend.GetComponent<Civilian>().StartMoving();
                    // Only two slots, so stage 4 spawns come from Spawn10 and Spawn11 alone.
                    this._locs = new GameObject[2];
                    foreach (GameObject spawn in this.fe)
                    {
                        if (spawn.name == "Spawn10")
                        {
                            this._locs[0] = spawn;
                        }
                        else if (spawn.name == "Spawn11")
                        {
                            this._locs[1] = spawn;
                        }
                    }
                    this.startTime = 1f;
                    if (this.wave == 0)
                    {
                        this.maxEnemies = 2;
                        this.maxEnemyTypes = 2;
                        // phaseFinal 5 allows five follow-ups after the two batch enemies.
                        this.phaseFinal = 5;
                        this.finalStage = 2;
                        this.incr = 0.5f;
                        this.speedMin = 9;
                        this.speedMax = 12;
                        this.waveFinal = 0;
                        this.enemyType = 0;
                        this.startTime = 1f;
                    }
                    for (int i = 0; i < this.maxEnemies; i++)
                    {
                        this.startTime += this.incr;
                        this.StartCoroutine(this.CreateEnemy(UnityEngine.Random.Range(0, 12), this.startTime, UnityEngine.Random.Range(this.speedMin, this.speedMax), false, 1f, false));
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
                case 5:
                    // Stage 5 is reached through stage 4's increment; it spawns nothing and only
                    // reports completion.
                    GMCannon.Instance.LevelCompleted();
                    break;
            }
        }
        else if (this.phase != this.phaseFinal)
        {
            switch (this.enemyType)
            {
                case 0:
                    // Follow-ups reuse the startTime left by the last batch loop, so in stage 0
                    // each one starts after 2.0; types are 0 to 10.
                    this.StartCoroutine(this.CreateEnemy(UnityEngine.Random.Range(0, 11), this.startTime, UnityEngine.Random.Range(this.speedMin, this.speedMax), false, 1f, false));
                    this.totEnemiesNumb++;
                    break;
            }
            this.enemiesNumb++;
            // Once phase reaches phaseFinal, this branch stops, and the next stage waits for
            // enemiesNumb to be at or below 0.
            this.phase++;
        }
    }

    /// <summary>
    /// Reports completion through GMCannon, the same call stage 5 makes.
    /// </summary>
    private void LevelFinished()
    {
        GMCannon.Instance.LevelCompleted();
    }
}
