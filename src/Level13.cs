/*
 * Runs a three-stage enemy sequence over inherited LEVELCNTRL fields; _locs and fe are not
 * assigned anywhere in this class. Start schedules the first ManageEnemies call two seconds later.
 * Stages 0 and 1 each spawn a batch through CreateEnemy with true as the last argument, and later
 * calls then add phaseFinal extras that pass false. Stage 2 calls
 * GMCannon.Instance.LevelCompleted.
 */
using UnityEngine;
using System.Collections;

public class Level13 : LEVELCNTRL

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
        // killsTarget is assigned before base.Start(), while the settings below are assigned after
        // it and override anything base.Start may set.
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
        // Invoke finds ManageEnemies by its string name after two seconds.
        Invoke("ManageEnemies", 2f);


    }
	
	protected override void ManageEnemies()
    {
        if (enemiesNumb <= 0 && phase == phaseFinal)
        {
            switch (stage)
            {
                case 0:
                    // wave is 0 on entry to every stage, because waveFinal is 0, so this 0.5 is
                    // overwritten by 1 before the loop runs.
                    startTime = 0.5f;
                    if(wave == 0){
                        maxEnemies = 2;
                        maxEnemyTypes = 2;
                        phaseFinal = 3;
                        finalStage = 0;
                        incr = 0.5f;
                        speedMin = 9;
                        speedMax = 12;
                        waveFinal = 0;
                         enemyType = 0;
                        startTime = 1f;
                    }
                        // incr 0.5 from 1 gives delays of 1.5 and 2.0, with types from 0 to 13.
                        // startTime is left at 2.0, so the three extras (phaseFinal 3) also wait
                        // 2.0.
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
                        maxEnemies = 4;
                        maxEnemyTypes = 2;
                        phaseFinal = 6;
                        finalStage = 0;
                        // incr 1.5 from 1 gives delays of 2.5, 4.0, 5.5 and 7.0, and the six
                        // extras (phaseFinal 6) reuse 7.0.
                        incr = 1.5f;
                        speedMin = 9;
                        speedMax = 12;
                        waveFinal = 0;
                        enemyType = 0;
                        startTime = 1f;
                    }
                    for (int i = 0; i < maxEnemies; i++)
                    {
                        startTime += incr;
                        // Random.Range(0, 13) narrows the batch types to 0 through 12.
                        StartCoroutine(CreateEnemy(Random.Range(0, 13), startTime, Random.Range(speedMin, speedMax), false, 1f, true));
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
                    
                    // Reached once stage 1's batch and extras are cleared.
                    GMCannon.Instance.LevelCompleted();
                    
                    break;
            }
            
        }
            else if (phase != phaseFinal)
            {
                // The extras use types 0 to 12 and pass false as the last argument, unlike the
                // batch spawns.
                switch (enemyType)
                {
                    case 0:
                        StartCoroutine(CreateEnemy(Random.Range(0, 13), startTime, Random.Range(speedMin, speedMax), false, 1f, false));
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
