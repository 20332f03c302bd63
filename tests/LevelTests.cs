/*
 * Runs whole level scenes frame by frame through Driver and checks how stages, spawns, stars, the
 * friend, escapes, cut scenes and the copter behave. Begin and the other tests build a LevelScene
 * over the loaded scene and read its level, cannon, panels and spawned zombies. Live reads the
 * standing zombies from CivilianMngr, Shoot knocks one down through its head, and KillUntil
 * combines the two to play a level forward. Game time (Time.time) and PlayerPrefs are read
 * directly, so the limits are on the scene clock and the saved keys are what the game writes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : SceneTest
{
    /// <summary>
    /// Loads and builds the level, then runs the caller's setup before the first Driver.Step, so
    /// that changes such as a disabled spawn point are already in place when that first frame runs.
    /// </summary>
    static LevelScene Begin(string level, Action<LevelScene> before = null)
    {
        Driver.LoadScene(level);
        LevelScene s = LevelScene.Build(level);
        before?.Invoke(s);
        Driver.Step();
        return s;
    }

    /// <summary>The standing zombies, oldest first.</summary>
    static List<ToRagdollEnemy> Live()
    {
        // Where(t => t) relies on Unity's bool conversion to drop destroyed entries. A zombie that
        // has been shot has its Animator disabled (see the corpse test), so the enabled check
        // leaves out ragdolls that are still active. The order is the order of the enemies list.
        return CivilianMngr.Instance.enemies.Where(t => t).Select(t => t.GetComponentInParent<ToRagdollEnemy>())
            .Where(z => z.gameObject.activeInHierarchy && z.GetComponent<Animator>().enabled).ToList();
    }

    /// <summary>A head shot, as FireWeapon gives it.</summary>
    static void Shoot(ToRagdollEnemy z)
    {
        // Zero force along world forward, with the head transform as the part that was hit.
        z.RagdollThis(Vector3.forward, 0f, z.head.transform, true);
    }

    /// <summary>
    /// Steps, shooting each zombie standing for 0.2 s, until done or the time limit; the kills.
    /// </summary>
    static int KillUntil(Func<bool> done, float limit = 300f)
    {
        // Maps each zombie to the game time it was first seen standing. A zombie seen first at 3.0
        // s is shot on the first step at or after 3.2 s.
        Dictionary<ToRagdollEnemy, float> seen = new Dictionary<ToRagdollEnemy, float>();
        int kills = 0;
        // Time.time is the scene clock, not the time since this call, so the default limit stops
        // the loop at 300 s of game time.
        while (!done() && Time.time < limit)
        {
            foreach (ToRagdollEnemy z in Live())
            {
                if (!seen.ContainsKey(z))
                    seen[z] = Time.time;
                else if (Time.time - seen[z] >= 0.2f && !done())
                {
                    Shoot(z);
                    kills++;
                }
            }
            // Advances one frame, which gives spawners and the level time to react to the kills.
            Driver.Step();
        }
        return kills;
    }

    [Theory]
    [InlineData("Level2")] [InlineData("Level3")] [InlineData("Level4")] [InlineData("Level5")]
    [InlineData("Level6")] [InlineData("Level7")] [InlineData("Level8")] [InlineData("Level9")]
    [InlineData("Level11")] [InlineData("Level12")] [InlineData("Level13")] [InlineData("Level14")]
    [InlineData("Level15")] [InlineData("Level16")] [InlineData("Level17")] [InlineData("Level18")]
    [InlineData("Level19")] [InlineData("Level20")] [InlineData("Level21")] [InlineData("Level22")]
    [InlineData("Level23")] [InlineData("Level24")]
    public void J1_Level_PlaysItsStagesToLevelCompleted(string level)
    {
        // Program.Play has to finish the level within 300 s of game time. The saved progress must
        // then equal the level's number, and its star count must be between 1 and 3.
        Driver.LoadScene(level);
        LevelScene s = LevelScene.Build(level);
        Assert.True(Program.Play(s, 300f));
        Assert.True(s.completePanel.activeSelf);
        Assert.False(s.failPanel.activeSelf);
        Assert.True(s.level.totEnemiesNumb > 0);
        Assert.True(s.level.enemiesNumb <= 0);
        int n = LevelScene.LevelNumber(level);
        Assert.Equal(n, PlayerPrefs.GetInt("FirstMapCompleted"));
        Assert.InRange(PlayerPrefs.GetInt("m" + n), 1, 3);
    }

    [Fact]
    public void J1_Level8_WaveFollowsLastKill_TopUpsFollowEachKill_CompletesWhenAllSpent()
    {
        // The first two kills among the ready zombies leave stage 0 with no enemies counted. Only
        // the third kill advances the stage and sets the total to 2.
        LevelScene s = Begin("Level8");
        Shoot(s.ready[0].GetComponent<ToRagdollEnemy>());
        Shoot(s.ready[1].GetComponent<ToRagdollEnemy>());
        Assert.Equal(0, s.level.stage);
        Assert.Equal(0, s.level.totEnemiesNumb);
        Shoot(s.ready[2].GetComponent<ToRagdollEnemy>());
        Assert.Equal(1, s.level.stage);
        Assert.Equal(2, s.level.totEnemiesNumb);
        // The wave's two come 2.5 s and 4 s after the kill.
        Driver.Run(2.4f);
        Assert.Empty(Live());
        Driver.Run(0.2f);
        Assert.Single(Live());
        Driver.Run(1.5f);
        Assert.Equal(2, Live().Count);
        // Each kill while the wave stands brings one top-up, eight in all, then completion.
        int kills = KillUntil(() => s.completePanel.activeSelf || Live().Count > 2);
        Assert.True(s.completePanel.activeSelf);
        Assert.Equal(10, kills);
        Assert.Equal(10, s.level.totEnemiesNumb);
        Assert.Equal(1, s.level.stage);
    }

    [Theory]
    [InlineData("Level13")]
    [InlineData("Level6")]
    public void J1_CreateEnemy_SpawnsNearPlayerWhenListed_ElseOnlyAtFilledSlots(string level)
    {
        // For Level13 the expected spot is the NearSpawn tester placed ahead of PlayerTarget. For
        // Level6 it is Spawn1.
        Vector3 point = Vector3.zero;
        LevelScene s = Begin(level, sc =>
        {
            if (level == "Level13")
            {
                LevelScene.Make("PlayerTarget", new Vector3(0f, 10f, -1f));
                point = LevelScene.Make("NearSpawn", new Vector3(5f, 0f, 30f)).AddComponent<SuitableSpawnTester>().transform.position;
            }
            else
            {
                // Level6 fills its two slots with Spawn1 and Spawn2: without Spawn2 one stays null.
                GameObject.Find("Spawn2").SetActive(false);
                point = GameObject.Find("Spawn1").transform.position;
            }
        });
        Driver.Run(5f);
        // Unity adds "(Clone)" to instantiated copies, which separates spawned zombies from those
        // placed in the scene.
        List<ToRagdollEnemy> spawned = Live().Where(z => z.name.EndsWith("(Clone)")).ToList();
        Assert.Equal(2, spawned.Count);
        foreach (ToRagdollEnemy z in spawned)
        {
            // Height is ignored: only the zombie's x and z are compared against the point.
            Assert.True(Vector3.Distance(new Vector3(z.transform.position.x, 0f, z.transform.position.z), point) < 0.5f, z.name + " at " + z.transform.position);
            // Handed its speed (Level6: 6 to 8, Level13: 9 to 11) once its own Start has run.
            Assert.InRange(z.GetComponent<Animator>().GetFloat("speed"), 6f, 11f);
        }
    }

    [Fact]
    public void J1_Level12_FirstWaveUsesBothItsFourthAndFifthSpawns()
    {
        Begin("Level12", sc =>
        {
            for (int i = 1; i <= 3; i++)
                GameObject.Find("Spawn" + i).SetActive(false);
        });
        Driver.Run(7f);
        // x is rounded to a whole number so that small offsets from the spawn points do not create
        // extra distinct values.
        List<int> xs = Live().Where(z => z.name.EndsWith("(Clone)")).Select(z => (int)Math.Round(z.transform.position.x)).ToList();
        // Four spawned zombies, yet only two distinct x values, so both spawns were used more than
        // once.
        Assert.Equal(4, xs.Count);
        // Spawn4 stands at x -10, Spawn5 at -6.
        Assert.Equal(new[] { -10, -6 }, xs.Distinct().OrderBy(x => x));
    }

    [Fact]
    public void J1_CreateEnemy_LeavesAnEnemyShotInItsFirstFrameAStillCorpse()
    {
        // The gun holds fire every frame on the head of a zombie standing at Spawn1.
        LevelScene s = Begin("Level6", sc =>
        {
            GameObject.Find("Spawn2").SetActive(false);
            sc.weapon.fireInterval = 0f;
            sc.weapon.gun.LookAt(GameObject.Find("Spawn1").transform.position + Vector3.up * 1.7f);
            sc.weapon.SetFiring(true);
        });
        GameObject z = null;
        // Waits up to 5 s of game time for the first clone. The extra Step after that lets the
        // held fire hit it.
        while (z == null && Time.time < 5f)
        {
            Driver.Step();
            z = Driver.Scene().FirstOrDefault(g => g.name.EndsWith("(Clone)") && g.GetComponent<ToRagdollEnemy>());
        }
        Driver.Step();
        s.weapon.SetFiring(false);
        Animator anim = z.GetComponent<Animator>();
        Assert.False(anim.enabled);
        Assert.Equal(1, s.cannon.headshotsNmb);
        // After one more second the corpse must still be still, with speed 0, and the enemy count
        // unchanged, so the kill was counted only once.
        int counted = s.level.enemiesNumb;
        Driver.Run(1f);
        Assert.False(anim.enabled);
        Assert.Equal(0f, anim.GetFloat("speed"));
        Assert.Equal(counted, s.level.enemiesNumb);
    }

    [Theory]
    [InlineData(66f, 0, 0, 3, 4, 3)]
    [InlineData(67f, 9, 1, 2, 9, 2)]
    [InlineData(133f, 0, 3, 2, 4, 3)]
    [InlineData(134f, 0, 0, 1, 4, 1)]
    public void J2_LevelCompleted_ShowsStarsByHealth_SavesBestProgressAndCash(float damage, int firstBefore, int starsBefore, int stars, int first, int saved)
    {
        PlayerPrefs.SetInt("cash", 100);
        PlayerPrefs.SetInt("FirstMapCompleted", firstBefore);
        PlayerPrefs.SetInt("m4", starsBefore);
        LevelScene s = Begin("Level4");
        // Cash received during the level is added to the saved cash: 100 + 25 = 125.
        s.stats.CashReceived(25);
        s.player.InjectDamage(new Vector3(-5f, 0f, 10f), damage);
        s.cannon.LevelCompleted();
        Assert.True(s.completePanel.activeSelf);
        Image image = s.completePanel.GetComponentInChildren<Image>();
        Assert.Equal(stars == 1 ? "1star" : stars + "stars", image.sprite.name);
        Assert.Equal(first, PlayerPrefs.GetInt("FirstMapCompleted"));
        Assert.Equal(saved, PlayerPrefs.GetInt("m4"));
        Assert.Equal(125, PlayerPrefs.GetInt("cash"));
        // Only the first completion counts.
        s.player.InjectDamage(new Vector3(-5f, 0f, 10f), 60f);
        s.cannon.LevelCompleted();
        Assert.Equal(stars == 1 ? "1star" : stars + "stars", image.sprite.name);
    }

    [Theory]
    [InlineData("Level6", -16f, -8f)]
    [InlineData("Level8", -16f, -16f)]
    [InlineData("Level17", -16f, -4f)]
    [InlineData("Level23", -12f, 0f)]
    public void J3_Friend_WaitsWhereLevelSaysSo_WalksOnAtStartMoving(string level, float firstStop, float nextStop)
    {
        // Level8's two stops are the same, so there the wait ends at completion instead of at a
        // second stop.
        LevelScene s = Begin(level);
        Transform f = s.friend.transform;
        Driver.Run(4f);
        Assert.Equal(firstStop, f.position.x, 3);
        Func<bool> done = firstStop == nextStop ? () => s.completePanel.activeSelf : () => Mathf.Abs(f.position.x - nextStop) < 1e-3f;
        KillUntil(done);
        Assert.True(done());
        // Three more seconds show that the friend stays at the stop it reached.
        Driver.Run(3f);
        Assert.Equal(nextStop, f.position.x, 3);
    }

    [Theory]
    [InlineData(0)]
    [InlineData(2)]
    public void J4_ZombieThroughPastMaxEscapes_ShowsFailPanel(int maxEscapes)
    {
        LevelScene s = Begin("Level3");
        // Level3 allows no escapes by default. The test raises the limit before any zombie gets
        // through.
        Assert.Equal(0, s.level.maxEscapes);
        s.level.maxEscapes = maxEscapes;
        for (int i = 0; i < maxEscapes; i++)
            s.ready[i].GetComponent<ToRagdollEnemy>().ZombieDetectorEntered();
        Driver.Step();
        Assert.False(s.failPanel.activeSelf);
        // The escape one past the limit shows the fail panel during the call itself, before any
        // Step. After the next Step the escaped zombie has been destroyed, which Unity's ==
        // reports as null.
        s.ready[maxEscapes].GetComponent<ToRagdollEnemy>().ZombieDetectorEntered();
        Assert.True(s.failPanel.activeSelf);
        Driver.Step();
        Assert.True(s.ready[maxEscapes] == null);
    }

    [Theory]
    [InlineData("Level11", "lvl11cutScene", false)]
    [InlineData("Level12", "level12cutScene", false)]
    [InlineData("Level17", "lvl17cutScene", true)]
    [InlineData("Level6", null, true)]
    public void J5_CutSceneMovesGunOrigPos_GangSwitchedOn(string level, string cutName, bool gang)
    {
        LevelScene s = Begin(level);
        Transform g = s.gunOrigPos.transform;
        Vector3 start = g.position, target = GameObject.Find("CutSceneTarget").transform.position;
        // Every cut scene is a lvl11cutScene or a subclass of it, so GetType().Name tells the
        // level's own variant apart.
        lvl11cutScene[] cuts = s.gunOrigPos.GetComponentsInChildren<lvl11cutScene>();
        GameObject[] members = Enumerable.Range(0, 5).Select(i => s.gang.transform.GetChild(i).gameObject).ToArray();
        if (cutName != null)
        {
            // Playing on until a cut scene enables it. gunOrigPos is about halfway to
            // CutSceneTarget at 1.5 s and there at 3.1 s, the gun follows it, and the cut scene
            // then disables itself.
            KillUntil(() => cuts.Any(c => c.enabled));
            Assert.Equal(cutName, cuts.Single(c => c.enabled).GetType().Name);
            Driver.Run(1.5f);
            Assert.True(Vector3.Distance(g.position, Vector3.Lerp(start, target, 0.5f)) < 0.1f);
            Driver.Run(1.6f);
            Assert.True(Vector3.Distance(g.position, target) < 1e-3f);
            Assert.True(Vector3.Distance(s.weapon.gun.position, target) < 1e-3f);
            Assert.DoesNotContain(cuts, c => c.enabled);
        }
        if (gang)
        {
            // The gang's five members stay off for at least 0.8 s and only appear after further
            // kills. In levels without a gang they stay off.
            Driver.Run(0.8f);
            Assert.DoesNotContain(members, m => m.activeSelf);
            KillUntil(() => members.Any(m => m.activeSelf));
            Assert.All(members, m => Assert.True(m.activeInHierarchy));
        }
        else
            Assert.DoesNotContain(members, m => m.activeSelf);
    }

    [Fact]
    public void J6_AlertCopter_CompletesLevelAtKillsTarget()
    {
        LevelScene s = Begin("Level2", sc =>
        {
            // The copter is added before the first frame. The truck is added afterwards.
            LevelScene.Make("Copter", new Vector3(0f, 30f, 0f)).AddComponent<HelicopterRide>();
        });
        AlertVehicle vehicle = LevelScene.Make("Truck", new Vector3(10f, 0f, 30f)).AddComponent<AlertVehicle>();
        // Each AlertCopter call counts toward Level2's target of 5. The fifth call completes the
        // level and saves progress 2.
        Assert.Equal(5, s.level.killsTarget);
        for (int i = 0; i < 4; i++)
            vehicle.AlertCopter();
        Assert.False(s.completePanel.activeSelf);
        vehicle.AlertCopter();
        Assert.True(s.completePanel.activeSelf);
        Assert.Equal(2, PlayerPrefs.GetInt("FirstMapCompleted"));
    }
}
