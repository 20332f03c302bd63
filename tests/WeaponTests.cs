/*
 * Tests the player's weapon in the Level2 scene: the held-fire ray and its shot interval, the
 * rocket launcher reached through SwitchGuns, rocket blasts sorted by layer, barrels, time bombs
 * and explosion sounds. Shoot plays the player's part by turning FireWeapon.gun toward a point and
 * holding fire for one step. Ball builds test bodies on a chosen layer. Count finds spawned
 * objects by name, such as the "(Clone)" names that instances get. Level2 provides a ready zombie
 * in s.ready[0] and four barrels listed by BarrelManager.
 */
using System.Collections.Generic;
using System.Linq;
using TouchControlsKit;
using UnityEngine;
using Xunit;

public class WeaponTests : SceneTest
{
    /// <summary>
    /// The player's part: aims the gun at a point, holds fire one frame, then waits 0.3 s.
    /// </summary>
    internal static void Shoot(FireWeapon w, Vector3 at)
    {
        w.gun.LookAt(at);
        w.SetFiring(true);
        Driver.Step();
        w.SetFiring(false);
        // Fire is held for exactly one step, so only a single shot leaves. The 0.3 s wait lets it
        // land before the caller asserts.
        Driver.Run(0.3f);
    }

    internal static GameObject Ball(Vector3 p, int layer, float r = 0.5f, float mass = 0f)
    {
        GameObject g = LevelScene.Make("Ball", p);
        g.layer = layer;
        LevelScene.Ball(g, r);
        // Only a positive mass adds a Rigidbody; with the default 0 the ball is a bare collider.
        if (mass > 0f)
            g.AddComponent<Rigidbody>().mass = mass;
        return g;
    }

    internal static int Count(string name) => Driver.Scene().Count(g => g.name == name);

    [Fact]
    public void J19_HeldFire_ShootsTheZombiePartInFront()
    {
        LevelScene s = LevelScene.Build("Level2");
        Driver.Step();
        ToRagdollEnemy z = s.ready[0].GetComponent<ToRagdollEnemy>();
        Shoot(s.weapon, z.head.transform.position);
        // A disabled Animator is how these tests see that a zombie has turned ragdoll; the head
        // hit also counts one headshot.
        Assert.False(z.GetComponent<Animator>().enabled);
        Assert.Equal(1, s.cannon.headshotsNmb);
        Assert.Equal(1, s.level.enemiesNumb);
    }

    [Fact]
    public void J19_HeldFire_OneShotPerInterval_NoneAfterRelease()
    {
        LevelScene s = LevelScene.Build("Level2");
        ToRagdollEnemy z = s.ready[0].GetComponent<ToRagdollEnemy>();
        // Raised so the zombie survives several shots and the lost health shows how many landed.
        z.health = 1000f;
        Driver.Step();
        s.weapon.gun.LookAt(z.spine.transform.position);
        s.weapon.SetFiring(true);
        Driver.Run(0.5f);
        // One ray hit costs 100 (1000 becomes 900 in the AimingWatch test), so 800 means two shots
        // in half a second of held fire.
        Assert.Equal(800f, z.health);
        s.weapon.SetFiring(false);
        // A further second with fire released must cost nothing.
        Driver.Run(1f);
        Assert.Equal(800f, z.health);
    }

    [Fact]
    public void J19_Shot_BlowsUpTheBarrelInFront()
    {
        LevelScene s = LevelScene.Build("Level2");
        Driver.Step();
        GameObject barrel = GameObject.Find("TimeBomb1");
        Shoot(s.weapon, barrel.transform.position);
        // A destroyed GameObject compares false through Unity's overloaded bool operator, so this
        // checks the barrel is gone.
        Assert.False(barrel);
        Assert.Equal(1, Count("Explosion(Clone)"));
    }

    [Fact]
    public void J19_AfterSwitchGuns_ShotLaunchesARocketInsteadOfARay()
    {
        LevelScene s = LevelScene.Build("Level2");
        Driver.Step();
        FireWeapon w = s.weapon;
        ToRagdollEnemy z = s.ready[0].GetComponent<ToRagdollEnemy>();
        w.SwitchGuns();
        Shoot(w, z.spine.transform.position);
        // SwitchGuns swaps the visible model. 0.3 s after the shot the zombie still has 100, which
        // a ray hit would have cut.
        Assert.False(w.rifle.activeSelf);
        Assert.True(w.rocketLauncher.activeSelf);
        Assert.Equal(100f, z.health);
        Transform rocket = GameObject.Find("Rocket(Clone)").transform;
        // The rocket must point at the spine within about 8 degrees (a cosine above 0.99).
        Assert.True(Vector3.Dot(rocket.forward, (z.spine.transform.position - rocket.position).normalized) > 0.99f);
    }

    [Fact]
    public void J19_AimingWatchDisabled_ReleasesTouchpadAndStopsFiring()
    {
        LevelScene s = LevelScene.Build("Level2");
        GameObject ui = LevelScene.Make("Aiming", Vector3.zero);
        TCKTouchpad pad = ui.AddComponent<TCKTouchpad>();
        ui.AddComponent<AimingWatch>().tpad = pad;
        ToRagdollEnemy z = s.ready[0].GetComponent<ToRagdollEnemy>();
        z.health = 1000f;
        Driver.Step();
        pad.touched = true;
        s.weapon.gun.LookAt(z.spine.transform.position);
        s.weapon.SetFiring(true);
        Driver.Step();
        // Deactivating the aiming UI must clear pad.touched and also end the firing. Only the shot
        // from the previous step lands, so health is 1000 - 100 = 900 after a full second.
        ui.SetActive(false);
        Driver.Run(1f);
        Assert.False(pad.touched);
        Assert.Equal(900f, z.health);
    }

    [Fact]
    public void J20_Rocket_FliesIntoZombieAndExplodes()
    {
        LevelScene s = LevelScene.Build("Level2");
        Driver.Step();
        ToRagdollEnemy z = s.ready[0].GetComponent<ToRagdollEnemy>();
        s.weapon.SwitchGuns();
        Shoot(s.weapon, z.spine.transform.position);
        Driver.Run(2f);
        Assert.False(z.GetComponent<Animator>().enabled);
        // The hip carries a Rigidbody once the zombie is ragdolled.
        Assert.NotNull(z.hip.GetComponent<Rigidbody>());
        // The rocket is gone after impact, and its explosion plays a single clip.
        Assert.Equal(0, Count("Rocket(Clone)"));
        Assert.Single(GameObject.Find("Explosion(Clone)").GetComponent<AudioSource>().played);
    }

    [Fact]
    public void J20_RocketBlast_ExplodesOnce_EachLayerGetsItsPart()
    {
        LevelScene s = LevelScene.Build("Level2");
        // Two bodies met in the same fixed step: two collisions, one explosion.
        Rigidbody a = Ball(new Vector3(0.3f, 10f, 20f), 0, 0.5f, 1f).GetComponent<Rigidbody>();
        Ball(new Vector3(-0.3f, 10f, 20f), 0, 0.5f, 1f);
        // Each body stands for one layer's reaction. The layer-0 balls are pushed and the zombie
        // is ragdolled. The layer-11 car and the layer-22 plane start kinematic, and the layer-13
        // prop has only PutRigidbody. The layer-19 body must stay still.
        Animator zombie = LevelScene.Zombie("Z", new Vector3(3f, 9f, 20f), s.explosion).GetComponent<Animator>();
        GameObject car = Ball(new Vector3(-3f, 10f, 20f), 11, 1f, 1f);
        car.GetComponent<Rigidbody>().isKinematic = true;
        car.AddComponent<CarMove>();
        GameObject prop = Ball(new Vector3(0f, 13f, 20f), 13);
        prop.AddComponent<PutRigidbody>().mass = 3f;
        GameObject plane = Ball(new Vector3(0f, 7f, 20f), 22, 0.5f, 1f);
        plane.GetComponent<Rigidbody>().isKinematic = true;
        plane.AddComponent<CessnaFly>();
        Rigidbody spared = Ball(new Vector3(2f, 12f, 20f), 19, 0.5f, 1f).GetComponent<Rigidbody>();
        Driver.Step();
        s.weapon.SwitchGuns();
        // Aimed between the two balls at x ±0.3, so the rocket strikes both in the same fixed
        // step.
        Shoot(s.weapon, new Vector3(0f, 10f, 20f));
        Driver.Run(0.6f);
        Assert.Equal(1, Count("Explosion(Clone)"));
        // The struck ball is thrown upward and along +z.
        Assert.True(a.velocity.z > 0f && a.velocity.y > 0f);
        Assert.False(zombie.enabled);
        Rigidbody carRb = car.GetComponent<Rigidbody>();
        // The car is taken off kinematic so physics can throw it. It sits at x -3, so it flies
        // toward -x.
        Assert.False(carRb.isKinematic);
        Assert.True(carRb.velocity.x < 0f && carRb.velocity.y > 0f);
        // The prop is toppled: moved to layer 0 and given a Rigidbody, which the blast lifts.
        Assert.Equal(0, prop.layer);
        Assert.True(prop.GetComponent<Rigidbody>().velocity.y > 0f);
        Driver.Run(1f);
        // The plane is checked a second later, once it has nosed down by more than about 6 degrees
        // (forward.y below -0.1).
        Assert.True(plane.transform.forward.y < -0.1f);
        Assert.True(spared.velocity == Vector3.zero);
    }

    [Fact]
    public void J21_EnabledTimeBomb_ExplodesItsBarrelAfterItsTime()
    {
        LevelScene s = LevelScene.Build("Level2");
        Animator zombie = LevelScene.Zombie("Z", new Vector3(-32f, 0f, 20f), s.explosion).GetComponent<Animator>();
        Driver.Run(5f);
        GameObject bomb = GameObject.Find("TimeBomb");
        bomb.GetComponent<TimeBomb>().enabled = true;
        // 3.9 s after enabling, the bomb still stands; by 4.1 s it has exploded.
        Driver.Run(3.9f);
        Assert.True(bomb);
        Driver.Run(0.2f);
        Assert.False(bomb);
        // Level2 starts with four barrels, so one has left the manager's list. The zombie at x -32
        // is caught by the blast.
        Assert.Equal(3, BarrelManager.Instance.barrels.Count);
        Assert.False(zombie.enabled);
    }

    [Fact]
    public void J21_Quitting_DestroysBarrelsWithoutTellingBarrelManager()
    {
        LevelScene.Build("Level2");
        Driver.Step();
        BarrelManager m = BarrelManager.Instance;
        Driver.Quit();
        // Driver.Quit destroys the scene, yet the list keeps all four entries: barrels destroyed
        // while quitting stay in BarrelManager.
        Assert.Equal(4, m.barrels.Count);
    }

    [Fact]
    public void J22_Explosion_PlaysOneOfItsClipsEachTime()
    {
        GameObject prefab = LevelScene.Explosion();
        Driver.Step();
        HashSet<AudioClip> heard = new HashSet<AudioClip>();
        // Thirty instances each must play exactly one clip. Together they must have used every
        // clip in the prefab's set.
        for (int i = 0; i < 30; i++)
        {
            GameObject e = Object.Instantiate(prefab, Vector3.zero, Quaternion.identity);
            Driver.Step();
            heard.Add(Assert.Single(e.GetComponent<AudioSource>().played));
        }
        Assert.True(heard.SetEquals(prefab.GetComponent<PlayExp>().clips));
    }
}
