using UnityEngine;

/// <summary>
/// Level script with one wave followed by a trickle of single enemies, then completion.
/// </summary>
public class Level8 : LEVELCNTRL
{

    private GameObject[] allSpawns;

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
        waveFinal = 2;              // number of waves for final stage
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
        finalStage = 4;
        // END settings

        stage = 0;
        // Starts at 3, not 0, so no wave begins until three kills are counted off; Start makes no
        // spawn of its own.
        enemiesNumb = 3;
        GetSpawns();

        
    }

    /// <summary>
    /// Always true, so any ally waypoint event is accepted without starting a wave from here.
    /// </summary>
    public override bool FriendSetEnemies()
    {
        return true;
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
                        // phaseFinal 8 means that after the pair spawns, eight single enemies are
                        // added one per call before the completion stage can run.
                        phaseFinal = 8; finalStage = 0;
                        incr = 1.5f; speedMin = 9; speedMax = 12; waveFinal = 0; enemyType = 0;
                        startTime = 1;
                       

                    }
                    for (int ii = 0; ii < maxEnemies; ii++)
                    {
                        startTime += incr;
                        // Int Random.Range leaves out the upper bound, so the index is 0 to 11.
                        StartCoroutine(CreateEnemy(UnityEngine.Random.Range(0, 12), startTime, Random.Range(speedMin, speedMax), false, 1.0f, false));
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
                    // stage is not raised, so later calls that reach here report completion again.
                    GMCannon.Instance.LevelCompleted();
                    break;
                    
                    
            }
        }

        else if (phase != phaseFinal)
        {
            switch (enemyType)
            {
                case 0:
                    StartCoroutine(CreateEnemy(UnityEngine.Random.Range(0, 12), startTime, Random.Range(speedMin, speedMax), false, 1.0f, false));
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
