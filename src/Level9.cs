using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Level script with one pair of enemies, a run of single spawns, then completion.
/// </summary>
public class Level9 : LEVELCNTRL
{

    private float startPos;
    IEnumerator distcheck;
    bool distReached = true;
    float deltaDist = 50;
    

    void Awake()
    {
        carsHavePuskuri = false;
    }


    // Use this for initialization
    public override void Start()
    {
        killsTarget = 5;
        
        base.Start();

        // settings
        stage = 0;
        wave = 0;
        phaseFinal = 0;
        finalStage = 99;           // stage for final phases. No defined

        maxEnemies = 1;             // max number of enemies are created
        waveFinal = 8;              // number of waves for final stage
        speedAdj = true;            // is enemy speed adjusted with player speed
        maxEscapes = 0;             // max number of escapes allowed
        healthMultiplier = 1;        // multiplies enemy health. Used as indicator of level
        speedMin = 1;               // enemy speed calculated by random number between these
        speedMax = 1;               // to these values multiplied with levelSpeed
        panicSpeedMin = 1;          // enemy speed calculated by random number between these
        panicSpeedMax = 1;          // to these values when enemy gets out of sight (account for speedAdj)
        minIdle = 1;                // minimum idle time between approvement state end and idle start
        maxIdle = 0;                // maximum idle time between approvement state end and idle start
        sightRangeMin = 99999;          // enemy sight range
        sightRangeMax = 999999;          // enemy sight range, script getenemyrange(level) can be overwritten here by descendandts    
        escapeProb = 999999;            // probability of escape
        fightProb = 1;              // probability of fight
        huntProb = 1;               // probability of hunt
        retaliationRad = 900;       // when enemy is attack searches for enemies within this radius
        // END settings

        GetSpawns();
        // Set after GetSpawns and after the settings block, so these values take the place of any
        // set there.
        finalStage = 4;
        stage = 0;
        enemiesNumb = 0;
        

        // The first wave is started 0.2 seconds after Start, not right away.
        Invoke("ManageEnemies", 0.2f);
    }

    protected override void ManageEnemies()
    {
        if (enemiesNumb <= 0 && phase == phaseFinal)                    //start phase conditions
        {
            switch (stage)
            {
                case 0:
                    
                    startTime = 1;
                    if (wave == 0)
                    {
                        maxEnemies = 2; maxEnemyTypes = 2;
                        // phaseFinal 10 means ten single spawns follow the first pair before
                        // completion can run.
                        phaseFinal = 10; finalStage = 4;
                        incr = 2; speedMin = 9; speedMax = 12; waveFinal = 0; enemyType = 0;
                        startTime = 1;
                        
                        
                        
                    }
                    for (int ii = 0; ii < maxEnemies; ii++)
                    {
                        startTime += incr;
                        // Index range 0 to 8; int Random.Range leaves out the upper bound of 9.
                        StartCoroutine(CreateEnemy(UnityEngine.Random.Range(0, 9), startTime, Random.Range(speedMin, speedMax), false, 1.0f, false));
                        totEnemiesNumb++;
                    }
                    enemiesNumb += maxEnemies;
                    phase = 0;
                    if (wave == waveFinal)
                    {
                        wave = 0; stage++;
                    }
                    else
                        wave++;
                    break;
                    
                case 1:
                    // stage is not raised, so each later call that gets here reports completion
                    // again.
                    GMCannon.Instance.LevelCompleted();
                    break;
                    
                    
            }
        }

        else if (phase != phaseFinal)
        {
            switch (enemyType)
            {
                case 0:
                    StartCoroutine(CreateEnemy(UnityEngine.Random.Range(0, 9), startTime, Random.Range(speedMin, speedMax), false, 1.0f, false));
                    totEnemiesNumb++;
                    break;
            }

            enemiesNumb++;
            phase++;
        }
    }

    void LevelFinished()
    {
        GMCannon.Instance.LevelCompleted();
    }
}
