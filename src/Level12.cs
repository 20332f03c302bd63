/*
 * Runs one level's enemy waves as a five-stage sequence over inherited LEVELCNTRL fields. Start
 * maps Spawn1 to Spawn5 into _locs and schedules ManageEnemies after 3.5 seconds. A call that
 * finds no counted enemies and phase equal to phaseFinal runs the current stage: it may remap
 * _locs, spawns a delayed batch through CreateEnemy, adds the batch to enemiesNumb and advances
 * stage. While phase is below phaseFinal, a call adds one extra enemy instead. Stage 2 spawns
 * nothing and only raises enemiesNumb, and stage 4 calls GMCannon.Instance.LevelCompleted.
 */
using UnityEngine;
using System.Collections;

public class Level12 : LEVELCNTRL

{
   float startPos;
    IEnumerator distcheck;
   bool distReached = true;
    float deltaDist = 50f;


	/// <summary>
	/// Because Awake precedes Start, carsHavePuskuri is false before base.Start() runs.
	/// </summary>
	void Awake(){

		carsHavePuskuri = false;
	}


	// Use this for initialization
	public override void Start () {
        // This is set before base.Start(), and everything below it is assigned afterwards, so
        // those later values override whatever base.Start may set.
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
        // This overrides the 99 above, and stage is zeroed a second time.
        finalStage = 4;
        stage = 0;
        enemiesNumb = 0;
        // Spawns are matched by name because FindGameObjectsWithTag gives no fixed order. SpawnN
        // goes to slot N-1, a missing name leaves its slot null, and a duplicated name keeps the
        // last match.
        fe = GameObject.FindGameObjectsWithTag("spawn");
        _locs = new GameObject[5];
        foreach(GameObject spawn in fe)
        {
            if (spawn.name == "Spawn1" )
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
            else if (spawn.name == "Spawn5")
            {
                _locs[4] = spawn;
            }
        }
        Invoke("ManageEnemies", 3.5f);


    }
	
	protected override void ManageEnemies()
    {
        if (enemiesNumb <= 0 && phase == phaseFinal)
        {
            switch (stage)
            {
                case 0:
                    startTime = 0.5f;
                    // Each stage sets waveFinal to 0, and wave returns to 0 as stage advances, so
                    // this block runs in every stage. The 0.5 assigned just above is replaced by 1
                    // before the loop.
                    if(wave == 0){
                        maxEnemies = 4;
                        maxEnemyTypes = 2;
                        phaseFinal = 0;
                        finalStage = 4;
                        incr = 0.5f;
                        speedMin = 10;
                        // speedMin equals speedMax, so Random.Range(10, 10) returns 10 for every
                        // enemy in this batch.
                        speedMax = 10;
                        waveFinal = 0;
                         enemyType = 0;
                        startTime = 1f;
                    }
                    
                        // The delays come out as 1.5, 2.0, 2.5 and 3.0. With phaseFinal 0, no
                        // extras follow.
                        for (int i = 0; i < maxEnemies; i++)
                        {
                            startTime += incr;
                            StartCoroutine(CreateEnemy(Random.Range(0, 9), startTime, Random.Range(speedMin, speedMax), false, 1f, false));
                            totEnemiesNumb += 1;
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
                            wave += 1;
                        }

                    
                    break;
                case 1:
                    // Uses a single slot filled from Spawn6; if no spawn has that name, the slot
                    // stays null.
                    _locs = new GameObject[1];
                    foreach(GameObject spawn in fe)
                    {
                        if (spawn.name == "Spawn6")
                        {
                            _locs[0] = spawn;
                        }
                    }
                    if (wave == 0)
                    {
                        maxEnemies = 1;
                        maxEnemyTypes = 2;
                        phaseFinal = 0;
                        finalStage = 4;
                        incr = 1f;
                        speedMin = 10;
                        speedMax = 12;
                        waveFinal = 0;
                        enemyType = 0;
                        startTime = 5;
                    }
                    for (int i = 0; i < maxEnemies; i++)
                    {
                        startTime += incr;
                        // Spawns one enemy of fixed type 8, with a delay of 5 + 1 = 6.
                        StartCoroutine(CreateEnemy(8, startTime, Random.Range(speedMin, speedMax), false, 1f, false));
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
                    // Spawns nothing. enemiesNumb becomes 5 and stage moves to 3, so stage 3 runs
                    // only once enemiesNumb is back at zero or below, and nothing in this method
                    // lowers it. phase and phaseFinal both stay 0 from stage 1, so no extras start
                    // either.
                    enemiesNumb = 5;
                    stage++;
                    break;
                case 3:
                    // Uses four slots, filled from Spawn7 to Spawn10.
                    _locs = new GameObject[4];
                    foreach (GameObject spawn in fe)
                    {
                        if (spawn.name == "Spawn7")
                        {
                            _locs[0] = spawn;
                        }
                        else if (spawn.name == "Spawn8")
                        {
                            _locs[1] = spawn;
                        }
                        else if (spawn.name == "Spawn9")
                        {
                            _locs[2] = spawn;
                        }
                        else if (spawn.name == "Spawn10")
                        {
                            _locs[3] = spawn;
                        }

                    }
                    if (wave == 0)
                    {
                        maxEnemies = 4;
                        maxEnemyTypes = 2;
                        // finalStage is not set in this stage and keeps 4, and phaseFinal 1 allows
                        // one extra.
                        phaseFinal = 1;
                        incr = 1f;
                        speedMin = 9;
                        speedMax = 12;
                        waveFinal = 0;
                        enemyType = 0;
                        startTime = 1;
                    }
                    // The delays are 2, 3, 4 and 5, with types from 0 to 11. startTime then drops
                    // to 1, so the single extra spawns after 1 second with a type from 0 to 8.
                    for (int i = 0; i < maxEnemies; i++)
                    {
                        startTime += incr;
                        StartCoroutine(CreateEnemy(Random.Range(0, 12), startTime, Random.Range(speedMin, speedMax), false, 1f, false));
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
                case 4:
                    // Reached after stage 3's batch and its one extra are cleared.
                    GMCannon.Instance.LevelCompleted();
                    
                    break;
            }
            
        }
            else if (phase != phaseFinal)
            {
            // Only enemyType 0 has a case. It spawns with the current startTime, and then the
            // extra is counted and phase steps up.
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
    /// Triggers the same completion call as stage 4.
    /// </summary>
    void LevelFinished(){
        GMCannon.Instance.LevelCompleted();	
    }
    
    
}
