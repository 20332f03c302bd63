/*
 * Runs a scripted enemy schedule for one level on top of LEVELCNTRL. Start sets the shared tuning
 * fields, collects the tagged spawn points and schedules ManageEnemies. ManageEnemies then moves a
 * stage counter from 0 to 5. Each stage picks its own spawn points into _locs, sets counts and
 * speed ranges, and starts delayed CreateEnemy coroutines, raising enemiesNumb and totEnemiesNumb.
 * A new stage begins only when enemiesNumb is zero or below and phase has reached phaseFinal;
 * until phase gets there, each call adds one extra enemy instead. Stage 5 reports the level
 * complete through GMCannon.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Level16 : LEVELCNTRL {
    private float startPos;
    private IEnumerator distcheck;
    private bool distReached = true;
    private float deltaDist = 50;

    /// <summary>
    /// Unity runs Awake before Start, so carsHavePuskuri is already false when Start and base.Start
    /// run.
    /// </summary>
    private void Awake () {
        carsHavePuskuri = false;
    }
    public override void Start () {
        // killsTarget is assigned before base.Start. Every field assigned after that call replaces
        // whatever value base.Start gave it.
        killsTarget = 5;
        base.Start ();
        stage = 0;
        wave = 0;
        phaseFinal = 0;
        finalStage = 99;
        maxEnemies = 1;
        waveFinal = 8;
        speedAdj = true;
        maxEscapes = 0;
        healthMultiplier = 1.0f;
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
        GetSpawns();

       
        // The 99 above is replaced here, so finalStage holds 4 when ManageEnemies first runs.
        finalStage = 4;

        stage = 0;
        enemiesNumb = 0;
        // fe is filled once here and reused by every stage below. Spawn objects that are inactive
        // at this point, or that appear later, are never picked up.
        fe = GameObject.FindGameObjectsWithTag("spawn");
        // A slot stays null when no spawn with the matching name is found.
        _locs = new GameObject[3];
        foreach (GameObject spawn in fe) {
            if (spawn.name == "Spawn1") {
                _locs[0] = spawn;
            } else if (spawn.name == "Spawn2") {
                _locs[1] = spawn;
            } else if (spawn.name == "Spawn3") {
                _locs[2] = spawn;
            }
        }
         // Invoke finds the method by its name string after half a second. Renaming ManageEnemies
         // without updating this string stops the level from starting.
         Invoke ("ManageEnemies", .5f);
    }

    protected override void ManageEnemies () {
        if ((enemiesNumb <= 0) && (phase == phaseFinal)) {
            switch (stage) {
                case 0:
                    // This 0.5 is overwritten with 1 whenever wave is 0. Since waveFinal is 0,
                    // wave is 0 every time stage 0 runs.
                    startTime = .5f;
                    if (wave == 0) {
                        maxEnemies = 4;
                        maxEnemyTypes = 2;
                        // With phaseFinal at 3, the next three calls take the else branch below,
                        // each adding one enemy, before stage 1 can begin.
                        phaseFinal = 3;
                        finalStage = 0;
                        incr = 1;
                        speedMin = 9;
                        speedMax = 11;
                        waveFinal = 0;
                        enemyType = 0;
                        startTime = 1;
                    }
                    // Delays accumulate: startTime 1 plus incr 1 gives 2, 3, 4 and 5 for the four
                    // enemies. Random.Range with int bounds excludes the top value, so the first
                    // argument here is 0–14.
                    for (int i = 0; i < maxEnemies; i++) {
                        startTime = startTime + incr;
                        StartCoroutine (CreateEnemy (Random.Range (0, 15), startTime, Random.Range (speedMin, speedMax), false, 1.0f, true));
                        totEnemiesNumb++;
                    }
                    enemiesNumb = enemiesNumb + maxEnemies;
                    phase = 0;
                    // waveFinal is 0 in every stage, so each stage runs a single wave and moves
                    // straight on to the next stage number.
                    if (wave == waveFinal) {
                        wave = 0;
                        stage = stage + 1;
                    } else {
                        wave = wave + 1;
                    }
                    break;
                case 1:
                    // Replaces the stage 0 spawn set with Spawn4–Spawn6, taken from the fe array
                    // found in Start.
                    _locs = new GameObject[3];
                    foreach (GameObject spawn in fe) {
                        if (spawn.name == "Spawn4") {
                            _locs[0] = spawn;
                        } else if (spawn.name == "Spawn5") {
                            _locs[1] = spawn;
                        } else if (spawn.name == "Spawn6") {
                            _locs[2] = spawn;
                        }
                    }
                    if (wave == 0) {
                        // GameObject.Find returns null when no active object has this name, so
                        // this line throws unless TimeBomb1 exists and carries a TimeBomb
                        // component.
                        GameObject.Find("TimeBomb1").GetComponent<TimeBomb>().enabled = true;
                        maxEnemies = 5;
                        maxEnemyTypes = 2;
                        // With phaseFinal at 0 and phase reset to 0, no extra enemies follow this
                        // stage. The next call that finds enemiesNumb at zero or below starts
                        // stage 2.
                        phaseFinal = 0;
                        finalStage = 4;
                        incr = 1;
                        speedMin = 9;
                        speedMax = 11;
                        waveFinal = 0;
                        enemyType = 0;
                        startTime = 5;
                    }
                    // Five enemies spawn at delays 6 to 10, and the first argument here ranges
                    // over 0–13.
                    for (int i = 0; i < maxEnemies; i++) {
                        startTime = startTime + incr;
                        StartCoroutine (CreateEnemy (Random.Range (0, 14), startTime, Random.Range (speedMin, speedMax), false, 1.25f, false));
                        totEnemiesNumb++;
                    }
                    enemiesNumb = enemiesNumb + maxEnemies;
                    // startTime goes back to 1 after each of stages 1–4 but not after stage 0.
                    // Each stage's wave 0 setup overwrites startTime anyway, so this reset only
                    // affects later uses.
                    startTime = 1;
                    phase = 0;
                    if (wave == waveFinal) {
                        wave = 0;
                        stage = stage + 1;
                    } else {
                        wave = wave + 1;
                    }
                    break;
                case 2:
                    _locs = new GameObject[3];
                    foreach (GameObject spawn in fe) {
                        if (spawn.name == "Spawn7") {
                            _locs[0] = spawn;
                        } else if (spawn.name == "Spawn8") {
                            _locs[1] = spawn;
                        } else if (spawn.name == "Spawn9") {
                            _locs[2] = spawn;
                        }
                    }
                    if (wave == 0) {
                        // Same requirement as TimeBomb1: an active TimeBomb2 with a TimeBomb
                        // component must exist.
                        GameObject.Find("TimeBomb2").GetComponent<TimeBomb>().enabled = true;
                        maxEnemies = 4;
                        maxEnemyTypes = 2;
                        phaseFinal = 0;
                        finalStage = 4;
                        incr = 1;
                        speedMin = 9;
                        speedMax = 11;
                        waveFinal = 0;
                        enemyType = 0;
                        startTime = 5;
                    }
                    for (int i = 0; i < maxEnemies; i++) {
                        startTime = startTime + incr;
                        StartCoroutine (CreateEnemy (Random.Range (0, 15), startTime, Random.Range (speedMin, speedMax), false, 1.25f, false));
                        totEnemiesNumb++;
                    }
                    enemiesNumb = enemiesNumb + maxEnemies;
                    startTime = 1;
                    phase = 0;
                    if (wave == waveFinal) {
                        wave = 0;
                        stage = stage + 1;
                    } else {
                        wave = wave + 1;
                    }
                    break;
                case 3:
                    _locs = new GameObject[3];
                    foreach (GameObject spawn in fe) {
                        if (spawn.name == "Spawn10") {
                            _locs[0] = spawn;
                        } else if (spawn.name == "Spawn11") {
                            _locs[1] = spawn;
                        } else if (spawn.name == "Spawn12") {
                            _locs[2] = spawn;
                        }
                    }
                    if (wave == 0) {
                        maxEnemies = 4;
                        maxEnemyTypes = 2;
                        phaseFinal = 0;
                        finalStage = 4;
                        incr = 1;
                        speedMin = 9;
                        speedMax = 10;
                        waveFinal = 0;
                        enemyType = 0;
                        startTime = 2;
                    }
                    for (int i = 0; i < maxEnemies; i++) {
                        startTime = startTime + incr;
                        StartCoroutine (CreateEnemy (Random.Range (0, 14), startTime, Random.Range (speedMin, speedMax), false, 1.0f, false));
                        totEnemiesNumb++;
                    }
                    enemiesNumb = enemiesNumb + maxEnemies;
                    startTime = 1;
                    phase = 0;
                    if (wave == waveFinal) {
                        wave = 0;
                        stage = stage + 1;
                    } else {
                        wave = wave + 1;
                    }
                    break;
                case 4:
                    // The final stage uses all twelve spawns, with Spawn1 at index 0 through
                    // Spawn12 at index 11.
                    _locs = new GameObject[12];
                    foreach (GameObject spawn in fe) {
                        if (spawn.name == "Spawn1") {
                            _locs[0] = spawn;
                        } else if (spawn.name == "Spawn2") {
                            _locs[1] = spawn;
                        } else if (spawn.name == "Spawn3") {
                            _locs[2] = spawn;
                        } else if (spawn.name == "Spawn4") {
                            _locs[3] = spawn;
                        } else if (spawn.name == "Spawn5") {
                            _locs[4] = spawn;
                        } else if (spawn.name == "Spawn6") {
                            _locs[5] = spawn;
                        } else if (spawn.name == "Spawn7") {
                            _locs[6] = spawn;
                        } else if (spawn.name == "Spawn8") {
                            _locs[7] = spawn;
                        } else if (spawn.name == "Spawn9") {
                            _locs[8] = spawn;
                        } else if (spawn.name == "Spawn10") {
                            _locs[9] = spawn;
                        } else if (spawn.name == "Spawn11") {
                            _locs[10] = spawn;
                        } else if (spawn.name == "Spawn12") {
                            _locs[11] = spawn;
                        }
                    }
                    if (wave == 0) {
                        maxEnemies = 3;
                        maxEnemyTypes = 2;
                        // phaseFinal 5 adds five extra enemies through the enemyType 1 case after
                        // this batch, before stage 5 can run.
                        phaseFinal = 5;
                        finalStage = 4;
                        incr = 1;
                        speedMin = 9;
                        speedMax = 11;
                        waveFinal = 0;
                        enemyType = 1;
                        startTime = 2;
                    }
                    for (int i = 0; i < maxEnemies; i++) {
                        startTime = startTime + incr;
                        // Random.Range(0, 4) yields 0–3, so the fourth argument is true for about
                        // one enemy in four. The delays run 3, 4 and 5.
                        StartCoroutine (CreateEnemy (Random.Range (0, 14), startTime, Random.Range (speedMin, speedMax), (Random.Range (0, 4) == 0 ? true : false), 1.0f, true));
                        totEnemiesNumb++;
                    }
                    enemiesNumb = enemiesNumb + maxEnemies;
                    startTime = 1;
                    phase = 0;
                    if (wave == waveFinal) {
                        wave = 0;
                        stage = stage + 1;
                    } else {
                        wave = wave + 1;
                    }
                    break;
                // Stage 5 is reached once the stage 4 batch and its five extra enemies have
                // brought phase to 5 and enemiesNumb to zero or below.
                case 5:
                    GMCannon.Instance.LevelCompleted ();
                    break;
            }
        } else if (phase != phaseFinal) {
            switch (enemyType) {
                case 0:
                    // Uses a fixed delay of 1. This case serves stage 0's three extra enemies.
                    StartCoroutine (CreateEnemy (Random.Range (0, 14), 1, Random.Range (speedMin, speedMax), false, 1.0f, false));
                    totEnemiesNumb++;
                    break;
                case 1:
                    // Uses startTime, which stage 4 reset to 1, and limits the first argument to
                    // 0–11.
                    StartCoroutine (CreateEnemy (Random.Range (0, 12), startTime, Random.Range (speedMin, speedMax), false, 1.0f, false));
                    totEnemiesNumb++;
                    break;
            }
            enemiesNumb++;
            phase = phase + 1;
        }
    }

    /// <summary>
    /// Makes the same completion call that stage 5 makes.
    /// </summary>
    private void LevelFinished () {
        GMCannon.Instance.LevelCompleted ();
    }
}
