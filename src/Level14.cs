/*
 * Runs a level of three spawning stages over inherited LEVELCNTRL fields, then ends it through
 * GMCannon.Instance.LevelCompleted. Start maps Spawn1 to Spawn3 into _locs and schedules
 * ManageEnemies after 1.5 seconds. A call that finds no counted enemies and phase equal to
 * phaseFinal remaps _locs where the stage requires it, spawns a delayed batch through CreateEnemy,
 * counts it in enemiesNumb and advances stage. Only stage 2 sets a nonzero phaseFinal, so it is
 * the only stage whose later calls add one extra enemy each.
 */
using UnityEngine;
using System.Collections;

public class Level14 : LEVELCNTRL

{
   float startPos;
    IEnumerator distcheck;
   bool distReached = true;
    float deltaDist = 50f;


	/// <summary>
	/// Awake runs before Start, so this flag is set before base.Start().
	/// </summary>
	void Awake(){

		carsHavePuskuri = false;
	}


	// Use this for initialization
	public override void Start () {
        // Only killsTarget precedes base.Start(); the rest are assigned after it and override what
        // it may set.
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
        // This supersedes the 99 above.
        finalStage = 4;
        stage = 0;
        enemiesNumb = 0;
        // Fills slots 0 to 2 from Spawn1, Spawn2 and Spawn3 by name, since FindGameObjectsWithTag
        // returns objects in no fixed order. If a name occurs twice, the last match found is kept.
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
         
        }
        // The first stage starts 1.5 seconds after Start; Invoke resolves the method by this
        // string.
        Invoke("ManageEnemies", 1.5f);


    }
	
	protected override void ManageEnemies()
    {
        if (enemiesNumb <= 0 && phase == phaseFinal)
        {
            switch (stage)
            {
                case 0:
                    startTime = 0.5f;
                    // Each stage sets waveFinal to 0, and wave resets to 0 when stage advances, so
                    // this block always applies and replaces the 0.5 above with 1.
                    if(wave == 0){
                        maxEnemies = 3;
                        maxEnemyTypes = 2;
                        phaseFinal = 0;
                        finalStage = 4;
                        incr = 0.5f;
                        speedMin = 9;
                        speedMax = 12;
                        waveFinal = 0;
                         enemyType = 0;
                        startTime = 1f;
                    }
                        // The delays are 1.5, 2.0 and 2.5, with types from 0 to 8. phaseFinal 0
                        // means no extras.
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
                    // Uses two slots, filled from Spawn4 and Spawn5.
                    _locs = new GameObject[2];
                    foreach (GameObject spawn in fe)
                    {
                        if (spawn.name == "Spawn4")
                        {
                            _locs[0] = spawn;
                        }
                        else if (spawn.name == "Spawn5")
                        {
                            _locs[1] = spawn;
                        }

                            
                    }
                    if (wave == 0)
                    {
                        maxEnemies = 2;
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
                    // startTime 3 with incr 1 gives delays of 4 and 5.
                    for (int i = 0; i < maxEnemies; i++)
                    {
                        startTime += incr;
                        StartCoroutine(CreateEnemy(Random.Range(0, 9), startTime, Random.Range(speedMin, speedMax), false, 1f, false));
                        totEnemiesNumb += 1;
                    }
                    enemiesNumb += maxEnemies;
                    // This reset to 1 has no effect in this stage, because phaseFinal is 0 and no
                    // extras follow.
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
                    // Uses five slots, filled from Spawn6 to Spawn10.
                    _locs = new GameObject[5];
                    foreach (GameObject spawn in fe)
                    {
                        if (spawn.name == "Spawn6")
                        {
                            _locs[0] = spawn;
                        }
                        else if (spawn.name == "Spawn7")
                        {
                            _locs[1] = spawn;
                        }
                        else if (spawn.name == "Spawn8")
                        {
                            _locs[2] = spawn;
                        }
                        else if (spawn.name == "Spawn9")
                        {
                            _locs[3] = spawn;
                        }
                        else if (spawn.name == "Spawn10")
                        {
                            _locs[4] = spawn;
                        }

                    }
                    if (wave == 0)
                    {
                        maxEnemies = 3;
                        maxEnemyTypes = 2;
                        phaseFinal = 5;
                        finalStage = 4;
                        incr = 2f;
                        speedMin = 9;
                        speedMax = 12;
                        waveFinal = 0;
                        enemyType = 0;
                        startTime = 3f;
                }
                    // incr 2 from 3 gives delays of 5, 7 and 9, and Random.Range(0, 12) gives
                    // types from 0 to 11.
                    for (int i = 0; i < maxEnemies; i++)
                    {
                        startTime += incr;
                        StartCoroutine(CreateEnemy(Random.Range(0, 12), startTime, Random.Range(speedMin, speedMax), false, 1f, false));
                        totEnemiesNumb += 1;
                    }
                    enemiesNumb += maxEnemies;
                    // After this reset, the five extras (phaseFinal 5) each spawn with a delay of
                    // 1.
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
                    // Reached once stage 2's batch and its five extras are cleared.
                    GMCannon.Instance.LevelCompleted();
                    
                    break;
            }
            
        }
            else if (phase != phaseFinal)
            {
            // Extras draw types from 0 to 11, the same range as stage 2's batch.
            switch (enemyType)
            {
                case 0:
                StartCoroutine(CreateEnemy(Random.Range(0, 12), startTime, Random.Range(speedMin, speedMax), false, 1f, false));
                totEnemiesNumb += 1;
                break;
            }
            enemiesNumb += 1;
                phase++;
            }


        }

    /// <summary>
    /// Performs the same completion as stage 3.
    /// </summary>
    void LevelFinished(){
        GMCannon.Instance.LevelCompleted();	
    }
    
    
}
