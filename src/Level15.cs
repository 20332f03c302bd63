/*
 * Runs a two-stage enemy sequence over inherited LEVELCNTRL fields; _locs is not assigned in this
 * class. Start schedules ManageEnemies after half a second. Each stage spawns a batch through
 * CreateEnemy, after which later calls add four extras, and enemyType decides which type range
 * those extras use. Stage 2 calls GMCannon.Instance.LevelCompleted.
 */
using UnityEngine;
using System.Collections;

public class Level15 : LEVELCNTRL

{
   float startPos;
    IEnumerator distcheck;
   bool distReached = true;
    float deltaDist = 50f;


	void Awake(){

		carsHavePuskuri = false;
	}


	// Use this for initialization
	public override void Start () {
        // Only killsTarget is set before base.Start(), so every later assignment overrides what
        // base.Start may set.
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
        finalStage = 4;
        stage = 0;
        enemiesNumb = 0;
        // The first stage begins half a second after Start.
        Invoke("ManageEnemies", 0.5f);


    }
	
	protected override void ManageEnemies()
    {
        if (enemiesNumb <= 0 && phase == phaseFinal)
        {
            switch (stage)
            {
                case 0:
                    // This 0.5 is replaced by 1, because wave is 0 on every stage entry while
                    // waveFinal is 0.
                    startTime = 0.5f;
                    if(wave == 0){
                        maxEnemies = 5;
                        maxEnemyTypes = 2;
                        phaseFinal = 4;
                        finalStage = 4;
                        incr = 1f;
                        speedMin = 5;
                        speedMax = 9;
                        waveFinal = 0;
                         enemyType = 0;
                        startTime = 1f;
                    }
                        // incr 1 from 1 gives delays of 2 through 6, with types from 0 to 13 and
                        // true as the last argument. The four extras (phaseFinal 4) reuse the
                        // delay of 6.
                        for (int i = 0; i < maxEnemies; i++)
                        {
                            startTime += incr;
                            StartCoroutine(CreateEnemy(Random.Range(0, 14), startTime, Random.Range(speedMin, speedMax), false, 1f, true));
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
                    startTime = 0.5f;
                    if (wave == 0)
                    {
                        maxEnemies = 2;
                        maxEnemyTypes = 2;
                        phaseFinal = 4;
                        finalStage = 0;
                        incr = 2f;
                        speedMin = 9;
                        speedMax = 10;
                        waveFinal = 0;
                        // enemyType 1 switches the extras to the second case of the else-if
                        // switch.
                        enemyType = 1;
                        startTime = 1f;
                    }
                    for (int i = 0; i < maxEnemies; i++)
                    {
                        startTime += incr;
                        // The delays are 3 and 5, with types from 0 to 8. The batch passes 0.85 as
                        // its fifth argument, while the extras pass 1 and false.
                        StartCoroutine(CreateEnemy(Random.Range(0, 9), startTime, Random.Range(speedMin, speedMax), false, 0.85f, true));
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
                case 2:
                    
                    // Reached after stage 1's batch and its four extras are cleared.
                    GMCannon.Instance.LevelCompleted();
                    
                    break;
            }
            
        }
            else if (phase != phaseFinal)
            {
                // enemyType 0 gives extras types from 0 to 12, and enemyType 1 gives types from 0
                // to 8. In both cases the extra is counted and phase steps up.
                switch (enemyType)
                {
                    case 0:
                            StartCoroutine(CreateEnemy(Random.Range(0, 13), startTime, Random.Range(speedMin, speedMax), false, 1f, false));
                            totEnemiesNumb += 1;
                            break;
                    case 1:
						StartCoroutine(CreateEnemy(Random.Range(0, 9), startTime, Random.Range(speedMin, speedMax), false, 1f, false));
						totEnemiesNumb += 1;
						break;
                }
            enemiesNumb += 1;
                phase++;
            }


        }

    /// <summary>
    /// Makes the same completion call as stage 2.
    /// </summary>
    void LevelFinished(){
        GMCannon.Instance.LevelCompleted();	
    }
    
    
}
