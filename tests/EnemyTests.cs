/*
 * Tests of the zombie enemies in a built level scene: wounding and killing shots, ragdoll and
 * driver deaths, attacks on civilians, jumping, crawling and getting stuck at obstacles, spawning
 * at suitable points, A* node paths, limb mutilation and the walking mode the player steers. Each
 * test builds its objects through LevelScene, moves the game on with Driver.Step or Driver.Run,
 * and then checks component state, animator parameters and what is in the scene. The constructor
 * builds Level2 for every test, so through s each test has a weapon, cannon, level, civilian,
 * explosion prefab and ready zombies. Tests that need another scene reset or load one first.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;
using static WeaponTests;

public class EnemyTests : SceneTest
{
    /// <summary>
    /// Where most tests put their own zombie. Obstacles, cars, taskers and waypoints are placed
    /// relative to it.
    /// </summary>
    static readonly Vector3 Far = new Vector3(50f, 0f, 0f);
    /// <summary>
    /// xUnit makes a new instance for each test, so this level is built afresh every time.
    /// </summary>
    readonly LevelScene s;

    public EnemyTests()
    {
        s = LevelScene.Build("Level2");
    }

    /// <summary>
    /// A zombie named Z at p that uses the level's explosion prefab.
    /// </summary>
    GameObject Zombie(Vector3 p) => LevelScene.Zombie("Z", p, s.explosion);

    /// <summary>
    /// True once the animator has been given any parameter whose name starts with damage, whatever
    /// its value. The tests use it to see whether a hit reaction was played.
    /// </summary>
    static bool Reacted(Animator a) => a.parameters.Keys.Any(k => k.StartsWith("damage"));

    /// <summary>
    /// The walking mode's cameras, clock and objective, with z as the walker.
    /// </summary>
    static CannonCam Cams(GameObject z)
    {
        CannonCam cc = LevelScene.Make("CannonCam", Vector3.zero).AddComponent<CannonCam>();
        cc.cannonCam = LevelScene.Make("CannonView", Vector3.zero);
        cc.walkCam = LevelScene.Make("WalkView", Vector3.zero);
        // The walk view starts inactive, so a test can see SetWalking swap the two views.
        cc.walkCam.SetActive(false);
        cc.walker = z.GetComponent<SetWalk>();
        GameObject clock = LevelScene.Make("Clock", Vector3.zero);
        clock.AddComponent<WalkClock>().label = clock.AddComponent<TextMeshProUGUI>();
        // Made only so the walking mode can be seen acting on it: J30 expects GameObject.Find to
        // stop finding it once walking starts.
        LevelScene.Make("Objective", Vector3.zero);
        return cc;
    }

    [Fact]
    public void J23_BodyThenHeadShot_KillsOnce_BodyRemovedAfter5s()
    {
        ToRagdollEnemy z = s.ready[0].GetComponent<ToRagdollEnemy>();
        // With 250 health the body shot below takes 100 (250 to 150) and the head shot 200 (150 to
        // -50), so only the second shot kills.
        z.health = 250f;
        Driver.Step();
        Animator anim = z.GetComponent<Animator>();
        Shoot(s.weapon, z.spine.transform.position);
        Assert.Equal(150f, z.health);
        Assert.True(anim.enabled);
        Assert.True(Reacted(anim));
        // The body shot is expected to leave exactly one object parented to the spine.
        Assert.Equal(1, z.spine.transform.childCount);
        Shoot(s.weapon, z.head.transform.position);
        Assert.Equal(-50f, z.health);
        Assert.Equal(1, s.cannon.headshotsNmb);
        // After the kill the animator is off, the root Rigidbody is gone and the head's joint
        // hangs on the spine's body, so the ragdoll has taken over.
        Assert.False(anim.enabled);
        Assert.Null(z.GetComponent<Rigidbody>());
        Assert.Equal(z.spine.GetComponent<Rigidbody>(), z.head.GetComponent<CharacterJoint>().connectedBody);
        Assert.Equal(1, s.level.enemiesNumb);
        // The corpse flies: aim where the hip will be after the next physics step.
        Shoot(s.weapon, z.hip.transform.position + z.hip.GetComponent<Rigidbody>().velocity * 0.02f);
        // Health and enemiesNumb are unchanged after the shot at the corpse, so a dead body takes
        // no damage and isn't counted twice.
        Assert.Equal(-50f, z.health);
        Assert.Equal(1, s.level.enemiesNumb);
        // Assert.True(z) uses the engine object's bool conversion, which turns false once the
        // object is destroyed. The body is still there after 4 s and gone 0.5 s later.
        Driver.Run(4f);
        Assert.True(z);
        Driver.Run(0.5f);
        Assert.False(z);
    }

    [Fact]
    public void J23_DeadDriverWithBomb_DropsBombAndWrecksCar()
    {
        GameObject car = LevelScene.Make("Car", Far);
        Rigidbody carRb = car.AddComponent<Rigidbody>();
        // Kinematic while it is driven. The driver's death is expected to hand the car to physics,
        // as the isKinematic check below shows.
        carRb.isKinematic = true;
        car.AddComponent<AudioSource>();
        CarAiMove ai = car.AddComponent<CarAiMove>();
        ai.mc = car.AddComponent<MeshCollider>();
        // A single waypoint further out along x, so the car AI has somewhere to drive.
        ai.wps = new[] { LevelScene.Make("CarWP", Far * 2f).transform };
        GameObject z = Zombie(Far);
        // The driver rides as a child of the car; its death is expected to unparent it.
        z.transform.parent = car.transform;
        ToRagdollEnemy rte = z.GetComponent<ToRagdollEnemy>();
        rte.driver = true;
        ai.zombie = z;
        Driver.Step();
        // The bomb is checked as active right after this call with true as its second argument.
        z.GetComponent<AiZombie>().OnCreate(1f, true);
        Assert.True(rte.bomb.activeSelf);
        Shoot(s.weapon, rte.spine.transform.position);
        // Killed, the driver drops the bomb into the scene as a free body with its own Rigidbody
        // and leaves the car, whose collider is switched off.
        Assert.Null(rte.bomb.transform.parent);
        Assert.NotNull(rte.bomb.GetComponent<Rigidbody>());
        Assert.Null(z.transform.parent);
        Assert.False(carRb.isKinematic);
        Assert.False(ai.mc.enabled);
        // By 6 s the wrecked car is destroyed, while the dropped bomb still exists.
        Driver.Run(6f);
        Assert.False(car);
        Assert.True(rte.bomb);
    }

    [Fact]
    public void J23_WalkerKilled_HandsBackToCannon()
    {
        GameObject z = Zombie(Far);
        CannonCam cc = Cams(z);
        Driver.Step();
        // Walking mode makes this zombie the walker, so the shot below kills the character being
        // walked.
        cc.SetWalking(true);
        Shoot(s.weapon, z.GetComponent<ToRagdollEnemy>().spine.transform.position);
        Assert.True(cc.cannonCam.activeSelf);
        Assert.False(cc.walkCam.activeSelf);
        Assert.False(WalkClock.Instance.enabled);
    }

    [Theory, InlineData(false), InlineData(true)]
    public void J24_ReadyZombieReachingCivilian_Attacks(bool bomb)
    {
        Transform civ = s.civilian.transform;
        // The civilian is the only waypoint and is 0.5 away, so the zombie arrives almost at once.
        GameObject z = LevelScene.ReadyZombie("Z", civ.position + Vector3.right * 0.5f, new[] { civ }, s.explosion);
        z.GetComponent<AiZombie>().hasReadyBomb = bomb;
        // With a bomb, arrival should kill the civilian, turn the zombie into a ragdoll and leave
        // one explosion clone. Without one, it should play the hit animation and an attack sound.
        Driver.Run(0.6f);
        Animator anim = z.GetComponent<Animator>();
        Assert.True(anim.GetBool("Moving"));
        Assert.Equal(bomb, s.civilian.GetComponent<Animator>().GetBool("die"));
        Assert.Equal(bomb, !anim.enabled);
        Assert.Equal(bomb ? 1 : 0, Count("Explosion(Clone)"));
        Assert.Equal(!bomb, anim.GetBool("hit"));
        Assert.Equal(!bomb, z.GetComponent<AudioSource>().played.Any(c => c.name.StartsWith("attack")));
    }

    [Theory, InlineData(0.5f, 1.5f, true), InlineData(0.5f, 2f, false), InlineData(1.1f, 0f, false)]
    public void J24_Arrival_OnTheFlat_LastWaypointAlsoWithinRoot3(float dx, float dy, bool attacks)
    {
        Transform civ = s.civilian.transform;
        civ.position = Far + new Vector3(dx, dy, 0f);
        Transform high = LevelScene.Make("HighWP", Far + Vector3.up * 10f).transform;
        GameObject z = LevelScene.ReadyZombie("Z", Far, new[] { high, civ }, s.explosion);
        Driver.Run(1f);
        Assert.Equal(attacks, z.GetComponent<Animator>().GetBool("hit"));
    }

    [Fact]
    public void J24_Attack_StartsTheZombieOnlyOnce()
    {
        GameObject z = Zombie(Far);
        Animator anim = z.GetComponent<Animator>();
        AiZombie ai = z.GetComponent<AiZombie>();
        // With no waypoints the zombie stays still for the first second.
        Driver.Run(1f);
        Assert.False(anim.GetBool("Moving"));
        // Only the first Attack should take effect: the speed of 7 shows that the second call,
        // toward the civilian at 9, was ignored.
        ai.Attack(new[] { LevelScene.Make("W", Far + Vector3.right * 0.5f).transform }, 7);
        ai.Attack(new[] { s.civilian.transform }, 9);
        Driver.Run(1f);
        Assert.True(anim.GetBool("Moving"));
        Assert.True(anim.applyRootMotion);
        Assert.Equal(7f, anim.GetFloat("speed"));
        Assert.True(anim.GetBool("hit"));
    }

    /// <summary>
    /// 0 free, 1 held up, 2 jumping, 3 crawling.
    /// </summary>
    [Theory, InlineData(0), InlineData(1), InlineData(2), InlineData(3)]
    public void J24_ShotAt_ReactsOnlyWhenFree_ReleasesHoldUp(int state)
    {
        ToRagdollEnemy z = s.ready[0].GetComponent<ToRagdollEnemy>();
        // 1000 health, so the 100-damage body shot only wounds (1000 to 900) in every state.
        z.health = 1000f;
        Driver.Step();
        AiZombie ai = z.GetComponent<AiZombie>();
        Animator anim = z.GetComponent<Animator>();
        if (state == 1)
            ai.HoldUp(5f);
        if (state == 2)
            ai.Jump();
        if (state == 3)
            ai.SetCrawling();
        Shoot(s.weapon, z.spine.transform.position);
        Assert.Equal(900f, z.health);
        // Only a free zombie plays a hit reaction. The crouch flag is false afterwards in every
        // state, so a hold-up is released by the shot.
        Assert.Equal(state == 0, Reacted(anim));
        Assert.False(anim.GetBool("crouch"));
    }

    [Theory, InlineData(0.3f, "jump1", 0.1f), InlineData(1.3f, "crawl", 0.3f)]
    public void J24_FastZombie_JumpsLowAndCrawlsUnderHighObstacles(float y, string move, float height)
    {
        GameObject z = Zombie(Far);
        // A small ball 1 unit along z on layer 12. At 0.3 high it should be jumped over, at 1.3
        // high crawled under.
        GameObject obstacle = Ball(Far + new Vector3(0f, y, 1f), 12, 0.2f);
        Driver.Step();
        // Starts the zombie at speed 9; the stuck and tasker tests start theirs at 1 and 3.
        z.GetComponent<AiZombie>().OnCreate(9f);
        Driver.Run(0.2f);
        CapsuleCollider capsule = z.GetComponent<CapsuleCollider>();
        Assert.True(z.GetComponent<Animator>().GetBool(move));
        // The capsule shrinks to 0.1 for the jump and 0.3 for the crawl, and only the jump gives
        // upward velocity.
        Assert.Equal(height, capsule.height);
        Assert.Equal(move == "jump1", z.GetComponent<Rigidbody>().velocity.y > 0f);
        obstacle.SetActive(false);
        Driver.Run(3f);
        // Once the obstacle is gone, the capsule returns to its full height of 1.8.
        Assert.Equal(1.8f, capsule.height);
    }

    [Fact]
    public void J24_StuckBeforeObstacle_HandsHitUntilItClears()
    {
        GameObject z = Zombie(Far);
        // Larger than the ball in the fast-zombie test, 0.8 up and 0.8 ahead, so a speed-1 zombie
        // can neither jump nor crawl past and gets stuck.
        GameObject obstacle = Ball(Far + new Vector3(0f, 0.8f, 0.8f), 12, 0.35f);
        Driver.Step();
        z.GetComponent<AiZombie>().OnCreate(1f);
        Driver.Run(1.3f);
        Animator anim = z.GetComponent<Animator>();
        ToRagdollEnemy rte = z.GetComponent<ToRagdollEnemy>();
        Assert.True(anim.GetBool("stuck1"));
        foreach (GameObject hand in new[] { rte.lForearm, rte.rForearm })
        {
            Assert.NotNull(hand.GetComponent<HandHit>());
            // While stuck, both forearms carry a HandHit and an enabled trigger collider, so the
            // hands can strike what blocks them.
            Assert.True(hand.GetComponent<Collider>().enabled && hand.GetComponent<Collider>().isTrigger);
        }
        // Shot, it walks on; stuck again, it isn't released by the first stop's wait for a clear way.
        z.GetComponent<AiZombie>().ShotAt();
        Assert.False(anim.GetBool("stuck1"));
        obstacle.SetActive(false);
        // Clear for 0.9 s, the zombie walks on. The obstacle then returns and it is stuck again
        // within 1 s.
        Driver.Run(0.9f);
        obstacle.SetActive(true);
        Driver.Run(1f);
        Assert.True(anim.GetBool("stuck1"));
        obstacle.SetActive(false);
        // Once the way stays clear for 2 s, the stuck flag drops and the hand colliders are
        // switched off again.
        Driver.Run(2f);
        Assert.False(anim.GetBool("stuck1"));
        Assert.False(rte.lForearm.GetComponent<Collider>().enabled);
    }

    [Fact]
    public void J24_Died_StopsMovingAttackingAndTimers()
    {
        Transform civ = s.civilian.transform;
        AiZombie ai = LevelScene.ReadyZombie("Z", civ.position + Vector3.right * 0.5f, new[] { civ }, s.explosion).GetComponent<AiZombie>();
        Driver.Step();
        // A 0.5 s hold-up is pending when Died is called. Crouch is still true after the 1 s run,
        // so the hold-up timer was stopped and never released it.
        ai.HoldUp(0.5f);
        ai.Died();
        Driver.Run(1f);
        Animator anim = ai.GetComponent<Animator>();
        Assert.False(ai.shadRend.enabled);
        Assert.True(anim.GetBool("crouch"));
        // The civilian is 0.5 away, yet no attack starts after death.
        Assert.False(anim.GetBool("hit"));
    }

    [Theory, InlineData(0, 0, 3f), InlineData(4, 5, 4f)]
    public void J25_SpawnTasker_SendsZombieEnteringIt(int min, int max, float speed)
    {
        GameObject z = Zombie(Far);
        // The trigger tasker starts 10 units behind the zombie, out of reach.
        GameObject t = LevelScene.Make("Tasker", Far + Vector3.back * 10f);
        LevelScene.Ball(t, 0.5f).isTrigger = true;
        MeshRenderer mr = t.AddComponent<MeshRenderer>();
        SpawnTasker st = t.AddComponent<SpawnTasker>();
        st.waypoints = new[] { s.civilian.transform };
        st.giveSpeedMin = min;
        st.giveSpeedMax = max;
        Driver.Step();
        z.GetComponent<AiZombie>().OnCreate(3f);
        Animator anim = z.GetComponent<Animator>();
        Assert.False(anim.GetBool("Moving"));
        // Moving the tasker onto the zombie makes their overlap begin on the next Step, which
        // sends the zombie off.
        t.transform.position = Far + Vector3.up;
        Driver.Step();
        Assert.False(mr.enabled);
        Assert.True(anim.GetBool("Moving"));
        // The range 0 to 0 leaves the speed 3 given by OnCreate. The range 4 to 5 is expected to
        // give 4.
        Assert.Equal(speed, anim.GetFloat("speed"));
        Assert.Equal(1f, anim.speed);
    }

    [Fact]
    public void J26_LevelAsksForEnemyNearPlayer_ItAppearsAtSuitablePoint()
    {
        // This test needs Level13 and not the constructor's Level2, so the driver is reset first.
        Driver.Reset();
        LevelScene.Build("Level13");
        LevelScene.Make("PlayerTarget", new Vector3(0f, 10f, -1f));
        Vector3 near = new Vector3(-30f, 0f, 0f);
        // The only tester point is about 30 units across from the player target. Every zombie the
        // level spawns in 4.5 s must appear exactly there.
        LevelScene.Make("NearSpawn", near).AddComponent<SuitableSpawnTester>();
        Driver.Run(4.5f);
        GameObject[] spawned = Driver.Scene().Where(g => g.name == "Zombie(Clone)").ToArray();
        Assert.NotEmpty(spawned);
        Assert.All(spawned, g => Assert.True(g.transform.position == near));
    }

    [Theory]
    [InlineData(0f, 0f, 30f, true)]
    [InlineData(0f, 0f, 15f, false)]
    [InlineData(0f, 0f, 65f, false)]
    [InlineData(0f, 15f, 25f, false)]
    [InlineData(-60f, 0f, -95f, false)]
    [InlineData(-70f, 0f, -100f, true)]
    public void J26_SpawnPoint_ListedAt20To60_NotPastPlayer_SameSide(float pz, float x, float z, bool listed)
    {
        // Of the cases, a point straight ahead at 30 is listed, while 15 and 65 fall outside a
        // 20-to-60 band. The other three are inside the band by distance and test the rules on
        // side and on lying past the player.
        Transform player = LevelScene.Make("PlayerTarget", new Vector3(0f, 0f, pz)).transform;
        GameObject point = LevelScene.Make("Point", new Vector3(x, 0f, z));
        point.AddComponent<SuitableSpawnTester>();
        Driver.Run(0.6f);
        Assert.Equal(listed, SuitableSpawnTester.suitSpawns.Contains(point.transform));
        if (!listed)
            return;
        // Standing the player 5 units beside the point, well under 20, empties the list within 2.2
        // s. Moving it back lists the point again within the same time.
        player.position = point.transform.position + Vector3.right * 5f;
        Driver.Run(2.2f);
        Assert.Empty(SuitableSpawnTester.suitSpawns);
        player.position = new Vector3(0f, 0f, pz);
        Driver.Run(2.2f);
        Assert.Single(SuitableSpawnTester.suitSpawns);
        // Deactivating the point drops it from the list at once, with no time run.
        point.SetActive(false);
        Assert.Empty(SuitableSpawnTester.suitSpawns);
    }

    [Fact]
    public void J26_InMenu_TesterStaysIdle()
    {
        // In the scene named menu, the tester is expected to list nothing at all.
        Driver.LoadScene("menu");
        LevelScene.Make("Point", new Vector3(0f, 0f, 30f)).AddComponent<SuitableSpawnTester>();
        Driver.Run(1f);
        Assert.Empty(SuitableSpawnTester.suitSpawns);
    }

    [Theory, InlineData(40f, "N1 N2"), InlineData(20f, null)]
    public void J27_Astar_NodePathToTarget_NullWithoutSight(float tz, string path)
    {
        LevelScene.Make("N1", new Vector3(-10f, 0f, 10f)).tag = "node";
        LevelScene.Make("N2", new Vector3(-10f, 0f, 30f)).tag = "node";
        // Sees the target but can't be seen from the seeker, so it can't start a path.
        LevelScene.Make("N3", new Vector3(3f, 0f, 32f)).tag = "node";
        // The wall ball on layer 10 at z 20 with radius 7 covers z 13 to 27 on the seeker's
        // straight line. With the target at 40, the line to N1 passes the ball's center about 14.1
        // away, N1 to N2 runs 10 to its side, and N2 to the target again passes about 14.1 away,
        // giving N1 N2. A target at z 20 is the ball's center, so no line reaches it and the
        // result is null.
        Ball(new Vector3(0f, 0f, 20f), 10, 7f);
        Assert.Equal(path, AstarPath(tz));
    }

    /// <summary>The node names on the path a seeker at the origin finds to z, walls on layer 10.</summary>
    static string AstarPath(float z)
    {
        Astar_algorithm a = LevelScene.Make("Seeker", Vector3.zero).AddComponent<Astar_algorithm>();
        // Walls are sought only on layer 10, the layer these tests give their blocking ball.
        a.lmask = 1 << 10;
        Transform target = LevelScene.Make("Target", new Vector3(0f, 0f, z)).transform;
        Driver.Step();
        var found = a.ExecuteAstar(target);
        // A null result means no path was found. Otherwise the path's transforms are joined by
        // name with spaces.
        return found == null ? null : string.Join(" ", found.Select(t => t.name));
    }

    [Fact]
    public void J27_Astar_ExpandedNeighbourIsNotTakenUpAgain()
    {
        // Expanding B meets A, already expanded: that adds no candidate, so the search goes on
        // to D, which sees the target, and not back to C, which B doesn't see.
        foreach (var n in new[] { ("A", 7f, 14f), ("B", 10f, 25f), ("C", -15f, 17f), ("D", 6f, 48f) })
            LevelScene.Make(n.Item1, new Vector3(n.Item2, 0f, n.Item3)).tag = "node";
        // The ball spans z 16 to 32 on the seeker's straight line, so the target at 33 is hidden
        // and the path must run through nodes.
        Ball(new Vector3(0f, 0f, 24f), 10, 8f);
        Assert.Equal("A B D", AstarPath(33f));
    }

    /// <summary>
    /// A prefab with a Rigidbody at its root, which has the default mass of 1, and a child Piece
    /// whose Rigidbody weighs 2. The velocities of the two bodies are checked separately below.
    /// </summary>
    static GameObject LimbPrefab(string name)
    {
        GameObject g = LevelScene.Make(name, Vector3.zero);
        g.AddComponent<Rigidbody>();
        LevelScene.Make("Piece", Vector3.zero, g.transform).AddComponent<Rigidbody>().mass = 2f;
        return Driver.Prefab(g);
    }

    /// <summary>
    /// flags: 8 left hand, 4 right hand, 2 left leg, 1 right leg gone; part: lHand, rHand, lLeg, rLeg.
    /// </summary>
    [Theory]
    [InlineData(0, -1, 0)]
    [InlineData(1, 8, 3)]
    [InlineData(2, 4, 2)]
    [InlineData(3, 14, 3)]
    [InlineData(4, 5, 1)]
    [InlineData(5, 7, 1)]
    [InlineData(6, 6, 2)]
    [InlineData(7, 9, 1)]
    [InlineData(8, 2, 0)]
    [InlineData(9, 3, 0)]
    [InlineData(10, 1, 2)]
    [InlineData(11, 11, 3)]
    [InlineData(12, 0, 1)]
    [InlineData(13, 10, 0)]
    [InlineData(14, 12, 2)]
    [InlineData(15, 13, 3)]
    public void J28_Mutilate_SwapsMeshForFlags_ThrowsLimb(int flags, int mesh, int part)
    {
        GameObject z = Zombie(Far);
        Mutilator m = z.AddComponent<Mutilator>();
        // Fifteen renderers, one for each combination of lost limbs other than none, with meshes
        // named m0 to m14. With no limb gone, the body mesh stays.
        m.meshes = Enumerable.Range(0, 15).Select(i =>
        {
            SkinnedMeshRenderer r = LevelScene.Make("M" + i, Vector3.zero).AddComponent<SkinnedMeshRenderer>();
            r.sharedMesh = LevelScene.Asset<Mesh>("m" + i);
            return r;
        }).ToArray();
        m.swapMesh = LevelScene.Make("Body", Far).AddComponent<SkinnedMeshRenderer>();
        m.swapMesh.sharedMesh = LevelScene.Asset<Mesh>("body");
        // Index 0 is the hand prefab and index 1 the leg prefab. Parts below 2 are hands and take
        // the first.
        m.bpReserve = new[] { LimbPrefab("Hand"), LimbPrefab("Leg") };
        m.partPlace = z.GetComponent<ToRagdollEnemy>().hip.transform;
        Driver.Step();
        Rigidbody body = z.GetComponent<Rigidbody>();
        body.velocity = Vector3.right;
        // The four flag bits are passed as the left-hand, right-hand, left-leg and right-leg
        // booleans. For example, flags 5 is right hand and right leg, expected to show mesh m5.
        GameObject limb = m.Mutilate((SpewBlood.BodyParts)part, (flags & 8) > 0, (flags & 4) > 0, (flags & 2) > 0, (flags & 1) > 0, 0, Vector3.zero, 10f);
        Assert.Equal(mesh < 0 ? "body" : "m" + mesh, m.swapMesh.sharedMesh.name);
        Assert.Equal(part < 2 ? "Hand(Clone)" : "Leg(Clone)", limb.name);
        // A thrown hand appears one unit below the part place, a leg right at it.
        Assert.True(limb.transform.position == m.partPlace.position - (part < 2 ? Vector3.up : Vector3.zero));
        // Added forces wait inside each Rigidbody until a physics step, so one Step runs before
        // the velocities are read.
        Driver.Step();
        Rigidbody[] rbs = limb.GetComponentsInChildren<Rigidbody>();
        // Both bodies keep the body's velocity of 1 along x and gain the same upward impulse of 5:
        // 5 for the root of mass 1, 5 / 2 = 2.5 for the piece of mass 2.
        Assert.True(rbs[0].velocity == Vector3.right + Vector3.up * 5f);
        Assert.True(rbs[1].velocity == Vector3.right + Vector3.up * 2.5f);
        Assert.True(rbs[1].angularVelocity.x > 20f);
    }

    [Fact]
    public void J29_StuckZombieHands_TopplePropAndPushBody()
    {
        GameObject z = Zombie(Far);
        ToRagdollEnemy rte = z.GetComponent<ToRagdollEnemy>();
        Ball(Far + new Vector3(0f, 0.8f, 0.8f), 12, 0.35f);
        // Heavy, so that the (disabled) walker's bump can't be what topples it.
        GameObject prop = Ball(rte.lForearm.transform.position + Vector3.forward * 0.1f, 13, 0.1f);
        prop.AddComponent<PutRigidbody>().mass = 8f;
        // A ball with a Rigidbody just in front of the right forearm, to be pushed by that hand.
        Rigidbody box = Ball(rte.rForearm.transform.position + Vector3.forward * 0.1f, 0, 0.1f, 2f).GetComponent<Rigidbody>();
        Driver.Step();
        z.GetComponent<AiZombie>().OnCreate(1f);
        Driver.Run(1.1f);
        // The prop stays without a Rigidbody at 1.1 s and has one by 1.3 s. Toppling also moves it
        // from layer 13 to layer 0.
        Assert.Null(prop.GetComponent<Rigidbody>());
        Driver.Run(0.2f);
        Assert.NotNull(prop.GetComponent<Rigidbody>());
        Assert.Equal(0, prop.layer);
        // The pushed box moves both up and forward, by more than 2 along each.
        Assert.True(box.velocity.y > 2f && box.velocity.z > 2f);
    }

    [Fact]
    public void J30_WalkingMode_JoystickWalks_ReturnToCannonEndsIt()
    {
        GameObject z = Zombie(Far);
        CannonCam cc = Cams(z);
        SetWalk w = z.GetComponent<SetWalk>();
        Driver.Step();
        cc.SetWalking(true);
        Assert.True(w.enabled && cc.walkCam.activeSelf && !cc.cannonCam.activeSelf);
        // Starting the walking mode leaves no active Objective for Find to return.
        Assert.Null(GameObject.Find("Objective"));
        Assert.True(z.GetComponent<Animator>().GetBool("Moving"));
        // Joystick.deltaVec is static, so it is reset right after the run, or it would keep
        // steering in later tests.
        Joystick.deltaVec = new Vector2(0f, 1f);
        Driver.Run(0.5f);
        Joystick.deltaVec = default;
        Assert.True(z.GetComponent<Rigidbody>().velocity.z > 1f);
        // ReturnToCannon swaps the views back at once, but the walker stays enabled for 1.4 s to
        // 1.6 s before switching off.
        w.ReturnToCannon();
        Assert.True(cc.cannonCam.activeSelf && !cc.walkCam.activeSelf);
        Assert.False(WalkClock.Instance.enabled);
        Driver.Run(1.4f);
        Assert.True(w.enabled);
        Driver.Run(0.2f);
        Assert.False(w.enabled);
    }

    [Theory, InlineData(3f, true), InlineData(8f, false)]
    public void J30_JumpingWalkerBumpsProp_LandsAndTopplesItUnlessHeavy(float mass, bool toppled)
    {
        GameObject z = Zombie(Far);
        CannonCam cc = Cams(z);
        Driver.Step();
        cc.SetWalking(true);
        z.GetComponent<SetWalk>().Jump();
        Driver.Step();
        Animator anim = z.GetComponent<Animator>();
        Assert.True(anim.GetBool("jump"));
        // Over 40 upward right after the jump.
        Assert.True(z.GetComponent<Rigidbody>().velocity.y > 40f);
        // A prop just above the rising walker on layer 13, so the next step starts an overlap that
        // counts as landing on it.
        GameObject prop = Ball(z.transform.position + Vector3.up, 13, 0.3f);
        prop.AddComponent<PutRigidbody>().mass = mass;
        Driver.Step();
        Assert.False(anim.GetBool("jump"));
        // A prop of mass 3 is toppled and gets a Rigidbody. One of mass 8 is too heavy and
        // doesn't.
        Assert.Equal(toppled, prop.GetComponent<Rigidbody>() != null);
    }

    [Fact]
    public void J30_ToRagdollEnemySetWalkingOff_StopsWalker()
    {
        GameObject z = Zombie(Far);
        CannonCam cc = Cams(z);
        Driver.Step();
        cc.SetWalking(true);
        // Walking is switched off through ToRagdollEnemy, not CannonCam. Joystick input afterwards
        // must not move the zombie.
        z.GetComponent<ToRagdollEnemy>().SetWalking(false);
        Joystick.deltaVec = new Vector2(0f, 1f);
        Driver.Run(0.5f);
        Joystick.deltaVec = default;
        Rigidbody rb = z.GetComponent<Rigidbody>();
        Assert.True(rb.velocity == Vector3.zero);
        // Walking off is expected to zero the velocity and set the drag to 0.6.
        Assert.Equal(0.6f, rb.drag);
        Assert.True(z.GetComponent<Animator>().GetBool("Idle"));
        Assert.False(WalkClock.Instance.enabled);
        Driver.Run(1.1f);
        // SetWalk is still enabled until this later run switches it off.
        Assert.False(z.GetComponent<SetWalk>().enabled);
    }
}
