/*
 * Runs this level as a stage machine driven by the friend's route. Start sets the inherited tuning
 * fields, takes the friend's transform and fills four spawn slots from the objects tagged spawn.
 * FriendSetEnemies counts waypoints in curFriendWP and calls ManageEnemies at two of them.
 * ManageEnemies uses enemiesNumb, phase, phaseFinal, stage and wave to decide whether to start the
 * current stage's batch or add one extra enemy. Between batches it swaps spawn slots, starts the
 * friend and a cutscene, and switches on the gang before the level is completed.
 */
using UnityEngine;

public class Level17 : LEVELCNTRL
{

    void Awake()
    {
        // Set in Awake, which Unity runs before any Start, so the value is already in place when
        // base.Start runs.
        carsHavePuskuri = false;
    }

    override public void Start()
    {
        // Assigned before base.Start so that call already sees it; every field set after
        // base.Start replaces whatever value base.Start gave it.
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

        // This replaces the 99 above. ManageEnemies never reads finalStage; it ends the level
        // itself at stage 4.
        finalStage = 4;

        stage = 0;

        // ManageEnemies only starts a stage batch once this counter is zero or below, and nothing
        // in this class lowers it. The first batch therefore waits until the counter is brought
        // down elsewhere.
        enemiesNumb = 5;

        // FindGameObjectWithTag returns null when no active object carries the tag, so .transform
        // would throw here; the scene needs an active object tagged friend.
        friend = GameObject.FindGameObjectWithTag("friend").transform;

        // fe is kept for the whole level because stages 1 and 3 search it again for their spawn
        // names. Spawn objects that are inactive at Start are never found.
        fe = GameObject.FindGameObjectsWithTag("spawn");
        // Only the names Spawn1 to Spawn4 are placed, at indexes 0 to 3. A missing name leaves its
        // slot null, and other spawn objects are ignored until a later stage rebuilds the array.
        _locs = new GameObject[4];

        foreach (GameObject spawn in fe)
        {
            if (spawn.name == "Spawn1")
            {
                _locs[0] = spawn;
            }
            else if (spawn.name == "Spawn2")
            {
                _locs[1] = spawn;
            }
            else if (spawn.name == "Spawn3")
            {
                _locs[2] = spawn;
            }
            else if (spawn.name == "Spawn4")
            {
                _locs[3] = spawn;
            }
        }

    }

    //Friend, kui peatab siis see tagastab kas on aeg e kas on peatus ja sellisel juhul frendi sisene skript käivitab ainukese enemyset
    public override bool FriendSetEnemies()
    {

        // curFriendWP goes up on every call, so only the first and fourth calls, when it is 0 and
        // then 3, reach ManageEnemies. Calls two, three, five and later just return false.
        if (curFriendWP == 0 || curFriendWP == 3)
        {
            ManageEnemies();
            curFriendWP++;
            return true;
        }
        else
        {
            curFriendWP++;
            return false;
        }


    }

    protected override void ManageEnemies()
    {

        // A stage batch starts only when no counted enemies remain and the extra spawns for the
        // last batch are done. Otherwise the else-if below may add one extra enemy.
        if (enemiesNumb <= 0 && phase == phaseFinal)
        {

            switch (stage)
            {
                case 0: //first Point

                    // With waveFinal 0, wave is 0 each time a stage is entered, so the block below
                    // always resets startTime to 1. The loop then adds incr before each spawn,
                    // giving 2, 3, 4 and 5 for the four enemies.
                    startTime = 1f;
                    if (wave == 0)
                    {
                        maxEnemies = 4;
                        maxEnemyTypes = 2;
                        phaseFinal = 0; //0 last phase of batch
                        finalStage = 4;
                        incr = 1f; // interval delay
                        speedMin = 6;
                        speedMax = 9;
                        // waveFinal 0 makes wave == waveFinal true right after the first batch, so
                        // each stage launches one batch and then advances.
                        waveFinal = 0;
                        enemyType = 0;
                        startTime = 1f;
                    }

                    for (int i = 0; i < maxEnemies; i++)
                    {
                        startTime += incr;
                        // Unity's integer Random.Range excludes its upper bound, so the first
                        // argument is 0 to 11.
                        StartCoroutine(CreateEnemy(Random.Range(0, 12), startTime, Random.Range(speedMin, speedMax), false, 1f, false));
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
                        // A new three-slot array replaces the four slots from Start. Its objects
                        // must have been in fe when Start ran.
                        _locs = new GameObject[3];

                        foreach (GameObject spawn in fe)
                        {
                            if (spawn.name == "Spawn5")
                            {
                                _locs[0] = spawn;
                            }
                            else if (spawn.name == "Spawn6")
                            {
                                _locs[1] = spawn;
                            }
                            else if (spawn.name == "Spawn7")
                            {
                                _locs[2] = spawn;
                            }
                        }



                        // Same pattern as stage 0: three enemies at startTime 2, 3 and 4, with
                        // first arguments from 0 to 13.
                        maxEnemies = 3;
                        maxEnemyTypes = 2;
                        phaseFinal = 0; //0 last phase of batch
                        finalStage = 4;
                        incr = 1f; // interval delay
                        speedMin = 6;
                        speedMax = 9;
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

                // No enemies are created here. Instead the friend starts moving, a cutscene
                // component on GUNORIGPOS is enabled, and enemiesNumb is set to 4 directly, so
                // stage 3 waits until that count is back to zero.
                case 2: //wait for friend

                    friend.GetComponent<Civilian>().StartMoving();
                    GameObject.Find("GUNORIGPOS").GetComponent<lvl17cutScene>().enabled = true;
                    // Invoke finds the method by its name string, so renaming ActivateGang breaks
                    // this call without a compile error.
                    Invoke("ActivateGang", 4f);
                    enemiesNumb = 4;
                    stage++;

                    break;

                case 3: //third Point
                    startTime = 1f;
                    if (wave == 0)
                    {
                        _locs = new GameObject[3];

                        foreach (GameObject spawn in fe)
                        {
                            if (spawn.name == "Spawn8")
                            {
                                _locs[0] = spawn;
                            }
                            else if (spawn.name == "Spawn9")
                            {
                                _locs[1] = spawn;
                            }
                            else if (spawn.name == "Spawn10")
                            {
                                _locs[2] = spawn;
                            }
                        }



                        maxEnemies = 3;
                        maxEnemyTypes = 2;
                        // phaseFinal 2 leaves phase at 0 after this batch, so the next two calls
                        // that miss the gate each add one extra enemy through the else-if below.
                        phaseFinal = 2;
                        finalStage = 4;
                        incr = 1f; // interval delay
                        speedMin = 6;
                        speedMax = 9;
                        waveFinal = 0;
                        enemyType = 0;
                        startTime = 1f;
                    }

                    for (int i = 0; i < maxEnemies; i++)
                    {
                        startTime += incr;
                        StartCoroutine(CreateEnemy(Random.Range(0, 13), startTime, Random.Range(speedMin, speedMax), false, 1f, false));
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

                // stage is not increased here, so any later call that passes the gate runs
                // StartMoving and LevelCompleted again.
                case 4: //end of the level
                    friend.GetComponent<Civilian>().StartMoving();
                    GMCannon.Instance.LevelCompleted();
                    break;
            }

        }
        else if (phase != phaseFinal)
        {

            // For example, after stage 3, phase is 0 and phaseFinal is 2, so two calls each add
            // one enemy and raise enemiesNumb and phase; once phase reaches 2 this branch stops.
            switch (enemyType)
            {
                case 0:
                    // startTime is still 4 from the stage 3 loop (1 plus three steps of 1), and
                    // the first argument is 0 to 9.
                    StartCoroutine(CreateEnemy(Random.Range(0, 10), startTime, Random.Range(speedMin, speedMax), false, 1f, false));
                    totEnemiesNumb++;
                    break;
                case 1:
                    // enemyType 1 creates no enemy, but the lines after the switch still raise
                    // enemiesNumb and phase.
                    break;
            }
            enemiesNumb++;
            phase++;
        }


    }

    private void ActivateGang()
    {
        // GameObject.Find only returns active objects, so "gang" must be active while its children
        // may start inactive. Looping over a Transform visits only its direct children.
        Transform gang = GameObject.Find("gang").transform;
        foreach (Transform child in gang)
        {
            child.gameObject.SetActive(true);
        }
    }

    void LevelFinished()
    {

        // Completes the level at once through the GMCannon singleton, without going through
        // ManageEnemies' stage checks.
        GMCannon.Instance.LevelCompleted();

    }
}
