using UnityEngine;

/// <summary>
/// Level script with two waves, a follow-up group at new points, a final pair, then completion.
/// </summary>
public class Level7 : LEVELCNTRL
{

    private GameObject[] allSpawns;

    void Awake()
    {
        // Set before Start so it is in place before the base class reads its settings.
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
        // Overrides the 99 above; 4 is the value that stays.
        finalStage = 4;
        // END settings

        stage = 0;
        enemiesNumb = 0;
        allSpawns = GameObject.FindGameObjectsWithTag("spawn");
        

        // Four slots in a fixed order: Spawn2, Spawn3, Spawn1, Spawn1a; the slot index, not the
        // name number, decides the order.
        _locs = new GameObject[4];
        foreach (GameObject spawn in allSpawns)
        {
            if (spawn.name == "Spawn2")
                _locs[0] = spawn;
            else if (spawn.name == "Spawn3")
                _locs[1] = spawn;
            else if (spawn.name == "Spawn1")
                _locs[2] = spawn;
            else if (spawn.name == "Spawn1a")
                _locs[3] = spawn;
        }
        // The first wave comes five seconds after Start rather than waiting for an outside
        // trigger.
        Invoke("ManageEnemies", 5);
    }


    protected override void ManageEnemies()
    {
        if (enemiesNumb <= 0 && phase == phaseFinal)                    //start phase conditions
        {
            switch (stage)
            {
                case 0:
                    
                    startTime = 1f;
                    if (wave == 0)
                    {
                        maxEnemies = 5; maxEnemyTypes = 2;
                        phaseFinal = 1; finalStage = 4;
                        // incr 1.5 with startTime 1 spaces the five spawns at 2.5, 4, 5.5, 7 and
                        // 8.5.
                        incr = 1.5f; speedMin = 6; speedMax = 9; waveFinal = 0; enemyType = 0;
                        startTime = 1;
                        
                    }
                    for (int ii = 0; ii < maxEnemies; ii++)
                    {
                        startTime += incr;
                        // The last two arguments differ from other calls here (1.12 instead of
                        // 1.0), so this first wave is not created like the later ones.
                        StartCoroutine(CreateEnemy(UnityEngine.Random.Range(0, 12), startTime, Random.Range(speedMin, speedMax), false, 1.12f, false));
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
                    
                    // Three new points replace the old four; a missing name leaves its slot null.
                    _locs = new GameObject[3];
                    foreach (GameObject spawn in allSpawns)
                    {
                        if (spawn.name == "Spawn4")
                            _locs[0] = spawn;
                        else if (spawn.name == "Spawn5")
                            _locs[1] = spawn;
                        else if (spawn.name == "Spawn6")
                            _locs[2] = spawn;
                    }
                    if (wave == 0)
                    {
                        
                        phaseFinal = 1;
                        maxEnemies = 3;
                        incr = 1.5f; speedMin = 6; speedMax = 9;
                        // Starts at 2, so the three spawns come at 3.5, 5 and 6.5.
                        startTime = 2;
                    }
                    for (int ii = 0; ii < maxEnemies; ii++)
                    {
                        startTime += incr;
                        // Index range 6 to 11 instead of 0 to 11 (int Random.Range leaves out the
                        // upper bound).
                        StartCoroutine(CreateEnemy(UnityEngine.Random.Range(6, 12), startTime, Random.Range(speedMin, speedMax), false, 1.0f, false));
                        totEnemiesNumb++;
                    }
                    enemiesNumb += maxEnemies;
                    // Stage moves on without setting phase to 0, so no extra single enemy follows
                    // this group.
                    stage++;
                    break;
                case 2:
                    print("2");
                    _locs = new GameObject[2];
                    foreach (GameObject spawn in allSpawns)
                    {
                        if (spawn.name == "Spawn7")
                            _locs[0] = spawn;
                        else if (spawn.name == "Spawn8")
                            _locs[1] = spawn;
                    }
                    startTime = 1f;
                    if (wave == 0)
                    {
                        maxEnemies = 2; maxEnemyTypes = 2;
                        // phaseFinal 2 after phase is set to 0 allows two single spawns before the
                        // completion stage.
                        phaseFinal = 2; finalStage = 4;
                        incr = 2; speedMin = 6; speedMax = 9; waveFinal = 0; enemyType = 0;
                        startTime = 1;
                        
                        
                    }
                    for (int ii = 0; ii < maxEnemies; ii++)
                    {
                        startTime += incr;
                        // Upper bound 14 is above the 12 used elsewhere in this level.
                        StartCoroutine(CreateEnemy(UnityEngine.Random.Range(0, 14), startTime, Random.Range(speedMin, speedMax), false, 1.0f, false));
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
                case 3:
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
