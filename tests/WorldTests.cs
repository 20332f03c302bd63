/*
 * Builds small scenes from helpers and checks the behaviour of vehicles, props, water, the truck,
 * birds and SwitchOnOff. It does this by stepping Driver and measuring positions, rotations,
 * speeds, engine pitch and recorded clips. Make, Body and Trigger create bare objects, moving
 * bodies and trigger colliders. Crashes adds the PlayCrashes object whose AudioSource records
 * crash sounds. Prop and TrafficCar build the two sides of a collision. Visits records when a
 * mover comes within reach of waypoints. Counts that depend on random picks are checked against
 * ranges.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Vehicles and world (J31–J38): the player's car and its detectors, the AI car, traffic, props,
/// water, the truck, birds and random props.
/// </summary>
public class WorldTests : SceneTest
{
    static GameObject Make(string name, float x, float y, float z, Transform parent = null)
    {
        return LevelScene.Make(name, new Vector3(x, y, z), parent);
    }

    /// <summary>
    /// Compares the whole difference vector's length, not each axis. With the default 0.02, the two
    /// may differ by up to 0.02 overall; the message shows both values.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.02f)
    {
        Assert.True((expected - actual).magnitude < tolerance, "expected " + expected + ", got " + actual);
    }

    /// <summary>
    /// The velocity is set when the body is made, so it moves from its first physics step.
    /// </summary>
    static GameObject Body(string name, Vector3 position, Vector3 velocity, float radius = 0.5f, int layer = 0)
    {
        GameObject go = LevelScene.Make(name, position);
        go.layer = layer;
        go.AddComponent<Rigidbody>().velocity = velocity;
        LevelScene.Ball(go, radius);
        return go;
    }

    /// <summary>
    /// A trigger with the renderer that detectors hide at Start.
    /// </summary>
    static GameObject Trigger(string name, Vector3 position, float radius = 0.5f)
    {
        GameObject go = LevelScene.Make(name, position);
        // A trigger, so bodies pass through while the detector still gets its events.
        LevelScene.Ball(go, radius).isTrigger = true;
        go.AddComponent<MeshRenderer>();
        return go;
    }

    static AudioSource Crashes()
    {
        // Crash sounds are counted on this source. The two propFalls and two zRandoms clips give
        // PlayCrashes something to pick from.
        GameObject go = Make("PlayCrashes", 0, 0, 0);
        AudioSource source = go.AddComponent<AudioSource>();
        PlayCrashes crashes = go.AddComponent<PlayCrashes>();
        crashes.propFalls = LevelScene.Clips("propFall", 2);
        crashes.zRandoms = LevelScene.Clips("growl", 2);
        return source;
    }

    /// <summary>
    /// A moving prop with PropCrash, or with PutRigidbody (put) as a toppled prop has.
    /// </summary>
    static GameObject Prop(Vector3 position, Vector3 velocity, float mass, bool put, bool big = false, bool light = false)
    {
        GameObject go = Body("Prop", position, velocity);
        go.GetComponent<Rigidbody>().mass = mass;
        // Both components read isBig and isLight; PutRigidbody also receives the mass.
        if (put)
        {
            PutRigidbody p = go.AddComponent<PutRigidbody>();
            p.mass = mass;
            p.isBig = big;
            p.isLight = light;
        }
        else
        {
            PropCrash p = go.AddComponent<PropCrash>();
            p.isBig = big;
            p.isLight = light;
        }
        return go;
    }

    static CarMove TrafficCar(Vector3 position, float speed)
    {
        // Kinematic on layer 11, the form of traffic car the prop and blast tests hit; CarMove
        // drives it at speed.
        GameObject go = Body("Car", position, Vector3.zero, 0.5f, 11);
        go.GetComponent<Rigidbody>().isKinematic = true;
        CarMove car = go.AddComponent<CarMove>();
        car.speed = speed;
        return car;
    }

    /// <summary>
    /// Steps until the time given, listing each entry of mover within the squared distance of a
    /// waypoint: { waypoint, entry time, exit time }.
    /// </summary>
    static List<float[]> Visits(Transform mover, Transform[] wps, float sqrDistance, float until)
    {
        List<float[]> visits = new List<float[]>();
        // Index of the waypoint within reach, or -1 for none. FindIndex returns the first match,
        // so overlapping waypoints count as the lower index.
        int inside = -1;
        while (Time.time < until)
        {
            Driver.Step();
            int now = Array.FindIndex(wps, w => (w.position - mover.position).sqrMagnitude < sqrDistance);
            // Nothing changed since the last step; visits are recorded only on entering or
            // leaving.
            if (now == inside)
                continue;
            // Closes the open visit with the first time the mover is seen outside it or inside
            // another waypoint.
            if (inside >= 0)
                visits[visits.Count - 1][2] = Time.time;
            if (now >= 0)
                visits.Add(new float[] { now, Time.time, float.MaxValue });
            inside = now;
        }
        return visits;
    }

    [Fact]
    public void J31_Level12CarRide_TurnsCarStartsCutSceneAndLetsGangOut()
    {
        LevelScene scene = LevelScene.Build("Level12");
        Transform car = scene.car.transform;
        GameObject gang = GameObject.Find("TurnDetector").GetComponent<PlayerCarDetector>().gang;
        Driver.Run(1f);
        // One second in, the Level12 car has reached (-56, 0, -5).
        Near(new Vector3(-56f, 0f, -5f), car.position);
        // Bounded at 30 s, so a gang that never appears fails the assert instead of looping
        // forever.
        while (!gang.activeSelf && Time.time < 30f)
            Driver.Step();
        Assert.True(gang.activeSelf);
        Assert.True(scene.gunOrigPos.GetComponent<level12cutScene>().enabled);
        Driver.Run(1.5f);
        // Partway through the turn, a cosine of 0.6 to 0.8 puts car.right between 37 and 53
        // degrees from world right.
        Assert.InRange(Vector3.Dot(car.right, Vector3.right), 0.6f, 0.8f);
        Driver.Run(1.6f);
        // Rotating world right by 90 degrees about y gives (0, 0, -1). By now the turn is
        // complete, and car.right matches that within 0.001.
        Near(Quaternion.Euler(0f, 90f, 0f) * Vector3.right, car.right, 0.001f);
        Vector3 turned = car.position;
        Driver.Run(1f);
        // The car drives along its own right axis at 4 units per second.
        Near(turned + car.right * 4f, car.position);
    }

    [Fact]
    public void PlayerCarDetector_CarOffLayer15_DrivesThroughUntouched()
    {
        PlayerCar car = LevelScene.CarRide(new Transform[0], null);
        // Off layer 15 the TurnDetector ignores the car. The gang stays hidden, and the car runs
        // straight from x 17 to 33: 16 units in 4 s.
        car.gameObject.layer = 0;
        car.transform.position = new Vector3(17f, 0f, -5f);
        Driver.Run(4f);
        Assert.False(GameObject.Find("TurnDetector").GetComponent<PlayerCarDetector>().gang.activeSelf);
        Near(new Vector3(33f, 0f, -5f), car.transform.position);
    }

    [Fact]
    public void PlayerCarDetector_SpeedUpThenSlowDown_RampsCarAndEngineThenStopsAndTurnsItRound()
    {
        PlayerCar car = LevelScene.CarRide(new Transform[0], null);
        Transform t = car.transform;
        t.position = new Vector3(18f, 0f, -5f);
        PlayerCarDetector up = GameObject.Find("TurnDetector").GetComponent<PlayerCarDetector>();
        // The same detector, now set to speed the car up instead of turning it.
        up.turn = false;
        up.speedUp = true;
        Trigger("SlowDetector", new Vector3(100f, 0f, -5f)).AddComponent<PlayerCarDetector>().slowDown = true;
        AudioSource engine = car.GetComponent<AudioSource>();
        float top = 0f;
        Vector3 stopped = Vector3.zero;
        // Sampled each step: the highest engine pitch, the speed near 1 s, and the position near
        // 10 s, when the car must already have stopped.
        while (Time.time < 20f)
        {
            Driver.Step();
            top = Math.Max(top, engine.pitch);
            if (Math.Abs(Time.time - 1f) < 0.01f)
                Assert.InRange(car.speed, 8f, 9f);
            if (Math.Abs(Time.time - 10f) < 0.01f)
                stopped = t.position;
        }
        // Pitch peaked at 1.2 to 1.21. The stored speed stays near its top of 25 although the car
        // no longer moves. After turning round, car.right points to -x and the pitch is back near
        // 0.25.
        Assert.InRange(top, 1.2f, 1.21f);
        Assert.InRange(car.speed, 25f, 25.2f);
        Near(stopped, t.position);
        Near(Vector3.left, t.right, 0.001f);
        Assert.InRange(engine.pitch, 0.247f, 0.25f);
        // A car at 4 stops within half a second of the slow-down and still turns all the way round.
        car.speed = 4f;
        t.position = new Vector3(103f, 0f, -5f);
        // Placed 3 units past the slow-down trigger at x 100 with car.right pointing to -x, so at
        // speed 4 it drives back into the trigger.
        car.SetMove(true);
        Driver.Run(3f);
        // Turned round again, so car.right is back to +x.
        Near(Vector3.right, t.right, 0.001f);
        // A slow-down that comes while the engine still speeds up stops that.
        car.StartSpeedUp();
        Driver.Run(0.5f);
        car.StartSpeedDown();
        Driver.Run(5f);
        // A pitch of at most 0.25 shows the slow-down ended the speed-up rather than the speed-up
        // carrying on.
        Assert.True(engine.pitch <= 0.25f);
    }

    static CarAiMove AiCar(Transform[] wps)
    {
        GameObject go = Make("AiCar", 0, 0, 0);
        // Kinematic, so only CarAiMove moves it; mc is the MeshCollider that a wreck switches off.
        go.AddComponent<Rigidbody>().isKinematic = true;
        go.AddComponent<AudioSource>();
        CarAiMove car = go.AddComponent<CarAiMove>();
        car.mc = go.AddComponent<MeshCollider>();
        car.wps = wps;
        car.speed = 10f;
        car.LookSmooth = 50f;
        car.turns = LevelScene.Clips("turn", 2);
        return car;
    }

    [Theory, InlineData(false), InlineData(true)]
    public void J32_AiCar_DrivesItsWaypointsInOrderOrAtRandom(bool random)
    {
        Transform[] wps = { Make("wp0", 0, 0, 40).transform, Make("wp1", 0, 0, -40).transform };
        CarAiMove car = AiCar(wps);
        car.randomWP = random;
        // car.tolerance is passed as the squared distance that counts as reaching a waypoint.
        List<float[]> visits = Visits(car.transform, wps, car.tolerance, 60f);
        Assert.True(visits.Count >= 10);
        for (int i = 0; i < visits.Count - 1; i++)
        {
            // The next waypoint is taken at the first check within reach, never the same again.
            Assert.InRange(visits[i][2] - visits[i][1], 0f, 0.5f);
            // In order, the car starts at wp0 and alternates, so visit i is at i % 2. At random, 1
            // minus the next index shows each visit differs from the one after it.
            Assert.Equal(random ? 1 - visits[i + 1][0] : i % 2, visits[i][0]);
        }
    }

    [Fact]
    public void CarAiMove_DriverKilled_WrecksCarAndThrowsRider()
    {
        Make("CivilianMngr", 0, 0, 0).AddComponent<CivilianMngr>();
        Crashes();
        CarAiMove car = AiCar(new[] { Make("wp", 0, 0, 100).transform });
        Rigidbody rb = car.GetComponent<Rigidbody>();
        rb.mass = 1000f;
        CapsuleCollider wreck = LevelScene.Ball(Make("Wreck", 0, 0, 0, car.transform), 0.5f);
        // The wreck collider starts off and must be switched on when the driver dies.
        wreck.enabled = false;
        car.collis = new Collider[] { wreck };
        GameObject rider = LevelScene.Zombie("Driver", new Vector3(0f, 2f, 0f), LevelScene.Explosion());
        rider.transform.parent = car.transform;
        ToRagdollEnemy rte = rider.GetComponent<ToRagdollEnemy>();
        rte.driver = true;
        car.zombie = rider;
        Driver.Run(1f);
        // Speed 10 for one second puts the car near z 10; the 0.3 tolerance allows for the start.
        Near(new Vector3(0f, 0f, 10f), car.transform.position, 0.3f);
        // Ragdolling the rider marked driver = true is what wrecks the car.
        rte.RagdollThis(Vector3.forward, 0f, null, false, true);
        Driver.Step();
        Assert.False(rb.isKinematic);
        Assert.False(car.mc.enabled);
        Assert.True(wreck.enabled);
        // Pushed once: 175 × 3.6 × speed forward and 175 × speed / 2 up, on 1000 kg, and slid.
        Assert.InRange(rb.velocity.z, 6.3f, 6.6f);
        // At speed 10 this is 6300 / 1000 = 6.3 forward and 875 / 1000 = 0.875 up; the forward
        // range above 6.3 allows for the slide.
        Assert.InRange(rb.velocity.y, 0.87f, 0.88f);
        Assert.Null(rider.transform.parent);
        Assert.NotNull(rte.hip.GetComponent<Rigidbody>());
        Driver.Run(6f);
        // The wrecked car is destroyed within six seconds.
        Assert.False(car);
    }

    [Fact]
    public void J33_PreSpawner_PlacesPooledCarsAlongMinusZ()
    {
        CarMove prefab = TrafficCar(Vector3.zero, 1f);
        prefab.gameObject.tag = "car";
        Driver.Prefab(prefab.gameObject);
        Make("CarPooler", 0, 0, 0).AddComponent<CarPooler>().cars = new[] { prefab.gameObject };
        GameObject spawner = Make("PreSpawner", 5, 0, 0);
        spawner.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
        spawner.AddComponent<MeshRenderer>();
        PreSpawner p = spawner.AddComponent<PreSpawner>();
        p.distOrig = 100f;
        p.speed = 7f;
        // prob is static. Setting 1 makes every slot spawn, and the finally block restores 30 even
        // if the step throws, so later tests see the usual value.
        PreSpawner.prob = 1;
        try
        {
            Driver.Step();
        }
        finally
        {
            PreSpawner.prob = 30;
        }
        GameObject[] cars = GameObject.FindGameObjectsWithTag("car");
        // Ten cars, 15 units apart, from the spawner at x 5 toward -z.
        Assert.Equal(10, cars.Length);
        Vector3[] placed = cars.Select(c => c.transform.position).ToArray();
        Driver.Run(1f);
        for (int i = 0; i < cars.Length; i++)
        {
            Near(new Vector3(5f, 0f, -15f * i), placed[i], 0.2f);
            // The spawner faces 180 degrees, so the cars drive toward -z at speed 7: 7 units in
            // one second.
            Near(placed[i] + Vector3.back * 7f, cars[i].transform.position);
        }
    }

    [Theory, InlineData(true), InlineData(false)]
    public void TurnDetector_TurnsCarAQuarter(bool left)
    {
        CarMove car = TrafficCar(Vector3.zero, 10f);
        // The trigger sits 5 units ahead of a car driving +z at 10. It is reached in half a
        // second, and the quarter turn is finished within 2 s.
        Trigger("TurnDetector", new Vector3(0f, 0f, 5f)).AddComponent<TurnDetector>().turnLeft = left;
        Driver.Run(2f);
        Near(new Vector3(left ? -1f : 1f, 0f, 0f), car.transform.forward, 0.001f);
    }

    [Theory]
    [InlineData(9f, false, true)]
    [InlineData(8f, false, false)]
    [InlineData(9f, true, true)]
    [InlineData(8f, true, false)]
    public void J34_HeavyPropHitsStandingProp_ToppleOnlyAbove8WithCrashSounds(float mass, bool put, bool topples)
    {
        AudioSource crashes = Crashes();
        // Mass 9 topples the standing prop and mass 8 does not, whether the mover carries
        // PropCrash or PutRigidbody.
        Prop(Vector3.zero, new Vector3(0f, 0f, 5f), mass, put);
        GameObject standing = Make("Standing", 0, 0, 2);
        standing.layer = 13;
        LevelScene.Ball(standing, 0.5f);
        // Standing and part have colliders and inner has none; all three start on layer 13.
        standing.AddComponent<PutRigidbody>().mass = 6f;
        GameObject part = Make("Part", 0, 0, 2, standing.transform);
        part.layer = 13;
        LevelScene.Ball(part, 0.5f);
        GameObject inner = Make("Inner", 0, 0, 2, part.transform);
        inner.layer = 13;
        Driver.Run(1f);
        // Toppling adds exactly one Rigidbody, on standing, with the mass set on its PutRigidbody.
        // Standing and part move to layer 0, while inner, which has no collider, keeps 13.
        Assert.Equal(topples ? 1 : 0, standing.GetComponentsInChildren<Rigidbody>().Length);
        Assert.Equal(topples ? 0 : 13, standing.layer);
        Assert.Equal(topples ? 0 : 13, part.layer);
        Assert.Equal(13, inner.layer);
        if (topples)
            Assert.Equal(6f, standing.GetComponent<Rigidbody>().mass);
        // Two crash sounds are played whether or not the standing prop topples.
        Assert.Equal(2, crashes.played.Count);
    }

    [Theory, InlineData(false), InlineData(true)]
    public void PropCrash_CrashSoundAtMostEveryHalfSecond(bool put)
    {
        AudioSource crashes = Crashes();
        CapsuleCollider small = Prop(Vector3.zero, new Vector3(0f, 0f, 10f), 1f, put).GetComponent<CapsuleCollider>();
        small.radius = 0.1f;
        small.height = 0.2f;
        // Ten bumps 0.15 s apart: sounds at the first, fifth and ninth.
        for (int i = 1; i <= 10; i++)
            LevelScene.Ball(Make("Bump", 0, 0, 1.5f * i), 0.1f);
        // At speed 10 the bumps come every 0.15 s, and a new sound needs 0.5 s since the last.
        // After the first at 0 s, the next allowed bumps are the fifth (0.6 s) and the ninth (1.2
        // s).
        Driver.Run(2f);
        Assert.Equal(3, crashes.played.Count);
    }

    [Theory]
    [InlineData(false, true, false, 1f, 20, 20)]
    [InlineData(true, true, false, 1f, 20, 20)]
    [InlineData(false, false, true, 10f, 0, 0)]
    [InlineData(true, false, true, 10f, 0, 0)]
    [InlineData(false, false, false, 2f, 0, 0)]
    [InlineData(true, false, false, 2f, 0, 0)]
    [InlineData(false, false, false, 10f, 5, 15)]
    [InlineData(true, false, false, 10f, 5, 15)]
    public void PropCrash_HitCarsSwitchToPhysicsByTheCarRules(bool put, bool big, bool light, float speed, int min, int max)
    {
        Crashes();
        // Rows by prop kind: big props switch every hit car and light props none. A normal prop at
        // speed 2 switches none, and at speed 10 it switches a random share, 5 to 15 of 20.
        CarMove[] cars = new CarMove[20];
        for (int i = 0; i < cars.Length; i++)
        {
            // Cars sit 3 units apart on x, each 2 units ahead of its own prop and barely moving at
            // 0.5.
            cars[i] = TrafficCar(new Vector3(3f * i, 0f, 2f), 0.5f);
            Prop(new Vector3(3f * i, 0f, 0f), new Vector3(0f, 0f, speed), 1f, put, big, light);
        }
        Driver.Run(4f);
        Vector3[] at = cars.Select(c => c.transform.position).ToArray();
        Driver.Run(1f);
        int physical = 0;
        for (int i = 0; i < cars.Length; i++)
        {
            // No longer kinematic means the car was switched to physics.
            bool off = !cars[i].GetComponent<Rigidbody>().isKinematic;
            // A car switched to physics drives no more.
            Assert.Equal(off, (cars[i].transform.position - at[i]).magnitude < 0.01f);
            physical += off ? 1 : 0;
        }
        Assert.InRange(physical, min, max);
    }

    [Theory, InlineData(false), InlineData(true)]
    public void PropCrash_HitCessna_GoesDown(bool put)
    {
        Crashes();
        GameObject plane = Make("Cessna", 0, 5, 0);
        CessnaFly cessna = plane.AddComponent<CessnaFly>();
        // The wing is a layer-22 child; hitting it must bring down the CessnaFly on its parent.
        GameObject wing = Make("Wing", 0, 5, 0, plane.transform);
        wing.layer = 22;
        LevelScene.Ball(wing, 0.5f);
        Prop(Vector3.zero, new Vector3(0f, 5f, 0f), 2f, put);
        Driver.Run(5f);
        // Forward (0, -0.866, 0.5) is the plane pitched 60 degrees down from +z.
        Near(new Vector3(0f, -0.866f, 0.5f), plane.transform.forward);
    }

    [Theory, InlineData(5f, true), InlineData(5.5f, false)]
    public void PutRigidbody_WalkerTopplesOnlyPropsUpTo5(float mass, bool topples)
    {
        Make("CivilianMngr", 0, 0, 0).AddComponent<CivilianMngr>();
        Crashes();
        GameObject walker = LevelScene.Zombie("Walker", Vector3.zero, LevelScene.Explosion());
        // The zombie walks at 3 toward the crate 3 units ahead.
        walker.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 3f);
        GameObject prop = Make("Crate", 0, 0.9f, 3);
        prop.layer = 13;
        LevelScene.Ball(prop, 0.5f);
        prop.AddComponent<PutRigidbody>().mass = mass;
        Driver.Run(1f);
        // Mass 5 topples and 5.5 does not, so a prop of exactly 5 still falls.
        Assert.Equal(topples, prop.GetComponent<Rigidbody>() != null);
        Assert.Equal(topples ? 0 : 13, prop.layer);
    }

    [Fact]
    public void J35_Water_DampsEveryEntryButSplashesOncePerTwoSeconds()
    {
        AudioSource carAudio = Make("CARAUDIO", 0, 0, 0).AddComponent<AudioSource>();
        WaterHit water = Trigger("Water", Vector3.zero, 2f).AddComponent<WaterHit>();
        water.waterSplash = Driver.Prefab(Make("Splash", 0, 0, 0));
        water.splash = LevelScene.Clips("splash", 2);
        Vector3 down = new Vector3(0f, -10f, 0f);
        // A, B and D are on layer 8; C is on layer 0, and D starts highest so it arrives last.
        Rigidbody a = Body("A", new Vector3(-1f, 3f, 0f), down, 0.1f, 8).GetComponent<Rigidbody>();
        Rigidbody b = Body("B", new Vector3(1f, 4f, 0f), down, 0.1f, 8).GetComponent<Rigidbody>();
        b.drag = 0.5f;
        Rigidbody c = Body("C", new Vector3(0f, 30f, 0f), down, 0.1f, 0).GetComponent<Rigidbody>();
        c.drag = 0.1f;
        Rigidbody d = Body("D", new Vector3(0f, 50f, 0f), down, 0.1f, 8).GetComponent<Rigidbody>();
        Driver.Run(1f);
        // Entering halves A's speed from -10 to -5, and B's drag becomes 4.
        Near(new Vector3(0f, -5f, 0f), a.velocity, 0.001f);
        Assert.Equal(4f, b.drag);
        // One splash sound, placed at A's entry at x -1 since A starts lower than B, and one
        // Splash clone; B enters within the same two seconds and plays nothing.
        Assert.Single(carAudio.played);
        Assert.Equal(-1f, carAudio.transform.position.x);
        Assert.NotNull(GameObject.Find("Splash(Clone)"));
        Driver.Run(3f);
        // C, on layer 0, keeps drag 0.1, and by 4 s the Splash clone is gone.
        Assert.Equal(0.1f, c.drag);
        Assert.Single(carAudio.played);
        Assert.Null(GameObject.Find("Splash(Clone)"));
        Driver.Run(2f);
        // D enters more than two seconds after the first splash, so a second sound plays and D is
        // damped to -5 like A.
        Assert.Equal(2, carAudio.played.Count);
        Near(new Vector3(0f, -5f, 0f), d.velocity, 0.001f);
    }

    [Fact]
    public void J36_Truck_WaitsThenSpeedsUpWithRisingPitch()
    {
        GameObject truck = Make("Truck", 0, 0, 0);
        truck.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
        AudioSource engine = truck.AddComponent<AudioSource>();
        // Waits time = 3 s before moving; rotated 90 degrees, its forward is +x.
        truck.AddComponent<Trucklvl17>().time = 3f;
        Driver.Run(2.9f);
        Near(Vector3.zero, truck.transform.position, 0.0001f);
        Assert.Equal(1f, engine.pitch);
        Driver.Run(1.1f);
        // By 4 s it has started and covered 0.5 to 5 units.
        Assert.InRange(truck.transform.position.x, 0.5f, 5f);
        Driver.Run(6f);
        Vector3 before = truck.transform.position;
        Driver.Run(1f);
        // At speed it covers 17 to 18.6 units per second along x without drifting in z, with pitch
        // risen to 1.2 to 1.21.
        Assert.InRange(truck.transform.position.x - before.x, 17f, 18.6f);
        Assert.Equal(0f, truck.transform.position.z);
        Assert.InRange(engine.pitch, 1.2f, 1.21f);
    }

    [Theory, InlineData(false), InlineData(true)]
    public void J37_Bird_LoopsItsWaypoints_TheLevel1BirdRests(bool level1)
    {
        GameObject bird = Make("Bird", 0, 0, 0);
        bird.AddComponent<Animator>();
        // Three waypoints at corners of a 20-unit square; a squared distance under 6 counts as
        // within reach.
        Transform[] wps = { Make("wp0", 0, 0, 20).transform, Make("wp1", 20, 0, 20).transform, Make("wp2", 20, 0, 0).transform };
        if (level1)
        {
            BirdFlyLvl1 b = bird.AddComponent<BirdFlyLvl1>();
            b.wps = wps;
            b.speed = 6f;
        }
        else
        {
            BirdFly b = bird.AddComponent<BirdFly>();
            b.wps = wps;
            b.speed = 6f;
            b.LookSmooth = 5f;
        }
        List<float[]> visits = Visits(bird.transform, wps, 6f, 50f);
        Assert.True(visits.Count >= 5);
        for (int i = 0; i < 5; i++)
            Assert.Equal(i % 3, visits[i][0]);
        // Within reach of a waypoint the level-1 bird slows, rests 6 s and speeds up again.
        for (int i = 0; i < 4; i++)
            Assert.InRange(visits[i][2] - visits[i][1], level1 ? 7f : 0f, level1 ? 8.2f : 1f);
    }

    [Theory]
    [InlineData(true, 1, false, 40, 40)]
    [InlineData(false, 1, true, 0, 0)]
    [InlineData(false, 4, true, 22, 38)]
    public void J38_SwitchOnOff_KeepsHidesAndTurnsAtRandom(bool alwaysOn, int prob, bool canRotate, int minShown, int maxShown)
    {
        // Forty props, 2 units apart.
        GameObject[] props = new GameObject[40];
        for (int i = 0; i < props.Length; i++)
        {
            props[i] = Make("Prop" + i, 2f * i, 0, 0);
            SwitchOnOff s = props[i].AddComponent<SwitchOnOff>();
            s.alwaysOn = alwaysOn;
            s.prob = prob;
            s.canRotate = canRotate;
        }
        Driver.Step();
        // alwaysOn keeps all 40 shown. prob 1 without alwaysOn hides all of them. prob 4 leaves a
        // random share of 22 to 38.
        Assert.InRange(props.Count(p => p.activeSelf), minShown, maxShown);
        // Any rotation is about the vertical axis only: up stays Vector3.up.
        Assert.All(props, p => Near(Vector3.up, p.transform.up, 0.001f));
        int turned = props.Count(p => (p.transform.forward - Vector3.forward).magnitude > 0.01f);
        // With canRotate, at least 35 of the 40 face away from +z; without it, none do.
        Assert.InRange(turned, canRotate ? 35 : 0, canRotate ? 40 : 0);
    }
}
