/*
 * Runs one level's enemy waves as a stage machine over fields inherited from LEVELCNTRL. Start
 * sets the shared settings, maps named spawn objects into _locs and schedules the first
 * ManageEnemies call two seconds later. A ManageEnemies call that finds no counted enemies and
 * phase equal to phaseFinal runs the current stage: it spawns a delayed batch through the
 * CreateEnemy coroutine, adds the batch to enemiesNumb and advances stage. While phase is below
 * phaseFinal, a call adds one extra enemy instead. Stages 1 and 2 also remap _locs and enable a
 * TimeBomb or lvl11cutScene component, and stage 3 calls GMCannon.Instance.LevelCompleted.
 */
using UnityEngine;
using System.Collections;

public class Level11 : LEVELCNTRL

{
   float startPos;
    IEnumerator distcheck;
   bool distReached = true;
    float deltaDist = 50f;


	/// <summary>
	/// Awake runs before Start in Unity, so carsHavePuskuri is already false when Start and
	/// base.Start() run.
	/// </summary>
	void Awake(){

		carsHavePuskuri = false;
	}


	// Use this for initialization
	public override void Start () {
        // killsTarget is the only value assigned before base.Start(). Every value below is
        // assigned after it, so those override whatever base.Start may leave in the same fields.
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
        healthMultiplier = 1;
        speedMin = 1;
        speedMax = 1;
        panicSpeedMin = 1;
        panicSpeedMax = 1;
        minIdle = 1;
        maxIdle = 0;
        sightRangeMin = 99999;
        sightRangeMax = 999999;
        escapeProb = 999999;
        fightProb = 1;
        huntProb = 1;
        retaliationRad = 900;
        GetSpawns();
        // This overrides the 99 set above.
        finalStage = 4;
        enemiesNumb = 0;
        // FindGameObjectsWithTag returns objects in no fixed order, so each spawn is placed by
        // name: Spawn1 goes to slot 0 and Spawn4 to slot 3. A name that is absent leaves its slot
        // null, and if two objects share a name, the later one found wins.
        fe = GameObject.FindGameObjectsWithTag("spawn");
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
        // Invoke looks the method up by this string, so renaming ManageEnemies would stop the
        // first call without a compile error.
        Invoke("ManageEnemies", 2f);


    }
	
	protected override void ManageEnemies()
    {
        // If enemiesNumb is above zero while phase equals phaseFinal, neither branch runs and the
        // call changes nothing.
        if (enemiesNumb <= 0 && phase == phaseFinal)
        {
            switch (stage)
            {
                case 0:
                    startTime = 0.5f;
                    // Every stage sets waveFinal to 0, and wave goes back to 0 when stage
                    // advances. So this block applies on each entry, the waveFinal of 8 from Start
                    // is replaced, and each stage spawns one batch.
                    if(wave == 0){
                        maxEnemies = 4;
                        maxEnemyTypes = 2;
                        phaseFinal = 2;
                        finalStage = 4;
                        incr = 0.5f;
                        speedMin = 9;
                        speedMax = 12;
                        waveFinal = 0;
                         enemyType = 0;
                        startTime = 1f;
                    }
                        for (int i = 0; i < maxEnemies; i++)
                        {
                            // startTime grows before each spawn, giving delays of 1.5, 2.0, 2.5
                            // and 3.0. It is not reset afterwards, so the two trailing extras
                            // (phaseFinal 2) also use 3.0.
                            startTime += incr;
                            // The integer Random.Range(0, 9) picks a type from 0 to 8.
                            // Random.Range(0, 6) == 0 makes the fourth argument true about once in
                            // six spawns.
                            StartCoroutine(CreateEnemy(Random.Range(0, 9), startTime, Random.Range(speedMin, speedMax), (Random.Range(0, 6) == 0) ? true : false, 1f, false));
                            totEnemiesNumb += 1;
                        }
                        enemiesNumb += maxEnemies;
                        // Resetting phase to 0 lets the following calls add phaseFinal extra
                        // enemies, one per call, through the else-if branch.
                        phase = 0;
                        if (wave == waveFinal)
                        {
                            wave = 0;
                            stage++;
                        }
                        else
                        {
                            wave += 1;
                        }

                    
                    break;
                case 1:
                   
                    // This replaces _locs with three slots filled from Spawn5 to Spawn7, matching
                    // against the fe array found in Start. It also enables the TimeBomb on the
                    // object named timebomb.
                    _locs = new GameObject[3];
                    GameObject.Find("timebomb").GetComponent<TimeBomb>().enabled = true;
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
                    if (wave == 0)
                    {
                        maxEnemies = 4;
                        maxEnemyTypes = 2;
                        phaseFinal = 0;
                        finalStage = 4;
                        incr = 1f;
                        speedMin = 9;
                        speedMax = 12;
                        waveFinal = 0;
                        enemyType = 0;
                        startTime = 3;
                    }
                    // With startTime 3 and incr 1, the delays are 4, 5, 6 and 7, and the types
                    // range from 0 to 13. Because phaseFinal is 0, no extras follow.
                    for (int i = 0; i < maxEnemies; i++)
                    {
                        startTime += incr;
                        StartCoroutine(CreateEnemy(Random.Range(0, 14), startTime, Random.Range(speedMin, speedMax), false,1f, false));
                        totEnemiesNumb += 1;
                    }
                    enemiesNumb += maxEnemies;
                    startTime = 1f;
                    phase = 0;
                    if (wave == waveFinal)
                    {
                        wave = 0;
                        stage++;
                    }
                    else
                    {
                        wave += 1;
                    }

                    break;
                case 2:
                    // Enables lvl11cutScene on GUNORIGPOS, then maps Spawn8 to Spawn11 into four
                    // slots.
                    GameObject.Find("GUNORIGPOS").GetComponent<lvl11cutScene>().enabled = true;
                    _locs = new GameObject[4];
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
                        else if (spawn.name == "Spawn11")
                        {
                            _locs[3] = spawn;
                        }

                    }
                    if (wave == 0)
                    {
                        maxEnemies = 4;
                        maxEnemyTypes = 2;
                        phaseFinal = 3;
                        finalStage = 4;
                        incr = 2f;
                        speedMin = 9;
                        speedMax = 12;
                        waveFinal = 0;
                        enemyType = 0;
                        startTime = 7f;
                }
                    // incr 2 from startTime 7 gives delays of 9, 11, 13 and 15. Random.Range(10,
                    // 14) limits the types to 10 through 13, and the scale argument is 1.15 here.
                    for (int i = 0; i < maxEnemies; i++)
                    {
                        startTime += incr;
                        StartCoroutine(CreateEnemy(Random.Range(10, 14), startTime, Random.Range(speedMin, speedMax), false, 1.15f, false));
                        totEnemiesNumb += 1;
                    }
                    enemiesNumb += maxEnemies;
                    // This reset gives the three trailing extras (phaseFinal 3) a delay of 1 each.
                    startTime = 1f;
                    phase = 0;
                    if (wave == waveFinal)
                    {
                        wave = 0;
                        stage++;
                    }
                    else
                    {
                        wave += 1;
                    }

                    break;
                case 3:
                    // Reached on the first qualifying call after stage 2's batch and its extras
                    // are cleared.
                    GMCannon.Instance.LevelCompleted();
                    
                    break;
            }
            
        }
            else if (phase != phaseFinal)
            {
            // Each extra has a type from 0 to 8, uses the current startTime as its delay, is
            // counted, and moves phase one step toward phaseFinal.
            switch (enemyType)
            {
                case 0:
                StartCoroutine(CreateEnemy(Random.Range(0, 9), startTime, Random.Range(speedMin, speedMax), false, 1f, false));
                totEnemiesNumb += 1;
                break;
            }
            enemiesNumb += 1;
                phase++;
            }


        }

    /// <summary>
    /// Calls the same completion as stage 3.
    /// </summary>
    void LevelFinished(){
        GMCannon.Instance.LevelCompleted();	
    }
    
    
}
