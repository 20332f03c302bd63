/*
 * Build assembles one level as plain GameObjects: the shared explosion prefab, the managers and
 * sounds, the player with cannon and gun, a civilian and a friend with its route, spawn points,
 * zombies, timed barrels and, for Level12 only, the car ride, and last the level controller. The
 * static helpers create each piece: Make places a named object, Ball adds a round collider, and
 * Asset, Clips and Sprites give named empty assets, which Menu reuses. One explosion prefab is
 * handed down to every zombie, bomb, barrel and rocket. Player writes scene.stats, so it must run
 * before the cannon reads it, and the controller is added only once every other object exists.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds a level's scene in code, as its scene file would hold it, from the game's real classes.
/// Art (sprites, clips, meshes) is blank placeholders.
/// </summary>
public class LevelScene
{
    /// <summary>
    /// The gun's shoot mask is built from PartLayer and BarrelLayer only, so the zombie body
    /// capsules on layer 20 are left out of it.
    /// </summary>
    public const int ZombieLayer = 20, PartLayer = 9, BarrelLayer = 14;

    /// <summary>
    /// The zombies that a level's scene holds ready, as many as its script counts at start.
    /// </summary>
    static readonly Dictionary<string, int> readyZombies = new Dictionary<string, int>
    {
        { "Level2", 2 }, { "Level3", 3 }, { "Level5", 2 }, { "Level8", 3 }, { "Level17", 5 }
    };

    /// <summary>
    /// Build fills these as it creates each piece; car stays null unless the level is Level12, and
    /// ready stays empty for levels missing from readyZombies.
    /// </summary>
    public LEVELCNTRL level;
    public GMCannon cannon;
    public GameObject completePanel, failPanel, gang, gunOrigPos, explosion;
    public FireWeapon weapon;
    public PlayerManager player;
    public PlayerStats stats;
    public Civilian friend, civilian;
    public PlayerCar car;
    public List<GameObject> ready = new List<GameObject>();

    /// <summary>
    /// The position is in world space and is set before any parenting; with no parent the object
    /// stays at the scene root.
    /// </summary>
    public static GameObject Make(string name, Vector3 position, Transform parent = null)
    {
        GameObject go = new GameObject(name);
        go.transform.position = position;
        if (parent != null)
            go.transform.parent = parent;
        return go;
    }

    /// <summary>
    /// A round collider: a capsule no taller than it is wide.
    /// </summary>
    public static CapsuleCollider Ball(GameObject go, float radius)
    {
        CapsuleCollider c = go.AddComponent<CapsuleCollider>();
        c.radius = radius;
        // A radius of 0.4 gives a height of 0.8, exactly the diameter.
        c.height = 2f * radius;
        return c;
    }

    /// <summary>
    /// Creates an empty engine object that carries only a name; the new() constraint limits T to
    /// object types with a public parameterless constructor.
    /// </summary>
    public static T Asset<T>(string name) where T : UnityEngine.Object, new()
    {
        return new T { name = name };
    }

    /// <summary>
    /// Names are the prefix plus an index from zero: Clips("death", 2) gives death0 and death1, and
    /// a count of zero gives an empty array.
    /// </summary>
    public static AudioClip[] Clips(string name, int count)
    {
        AudioClip[] clips = new AudioClip[count];
        for (int i = 0; i < count; i++)
            clips[i] = Asset<AudioClip>(name + i);
        return clips;
    }

    /// <summary>
    /// ConvertAll keeps the order of the names, so index 0 is always the first name given.
    /// </summary>
    public static Sprite[] Sprites(params string[] names)
    {
        return Array.ConvertAll(names, n => Asset<Sprite>(n));
    }

    public static GameObject Explosion()
    {
        GameObject go = Make("Explosion", Vector3.zero);
        go.AddComponent<AudioSource>();
        // Three clips, explosion0 to explosion2, go to PlayExp; Build then uses whatever
        // Driver.Prefab returns for this object as the shared explosion.
        go.AddComponent<PlayExp>().clips = Clips("explosion", 3);
        return Driver.Prefab(go);
    }

    /// <summary>
    /// A zombie: its capsule on layer 20, its limbs (the head tagged "head") on the part layer,
    /// the bomb it may carry, its shadow and a disabled SetWalk.
    /// </summary>
    public static GameObject Zombie(string name, Vector3 position, GameObject explosion)
    {
        GameObject z = Make(name, position);
        z.layer = ZombieLayer;
        z.AddComponent<Animator>();
        Rigidbody rb = z.AddComponent<Rigidbody>();
        rb.mass = 60f;
        // The capsule spans from the feet to 1.8 up: centre 0.9 plus or minus half the height of
        // 1.8.
        CapsuleCollider capsule = z.AddComponent<CapsuleCollider>();
        capsule.center = new Vector3(0f, 0.9f, 0f);
        capsule.radius = 0.3f;
        capsule.height = 1.8f;
        z.AddComponent<AudioSource>();
        ToRagdollEnemy rte = z.AddComponent<ToRagdollEnemy>();
        rte.health = 100f;
        // Each limb is a sphere at the zombie's position plus (x, y, 0), parented to it; the head,
        // for example, sits 1.7 above the feet with radius 0.12.
        rte.hip = Limb(z, "hip", 0f, 1f, 0.15f);
        rte.spine = Limb(z, "spine", 0f, 1.3f, 0.15f);
        rte.head = Limb(z, "head", 0f, 1.7f, 0.12f);
        // Limb sets no tag, so only the head gets one here and the other limbs stay Untagged.
        rte.head.tag = "head";
        rte.lUparm = Limb(z, "lUparm", -0.25f, 1.45f, 0.08f);
        rte.lForearm = Limb(z, "lForearm", -0.35f, 1.15f, 0.08f);
        rte.rUparm = Limb(z, "rUparm", 0.25f, 1.45f, 0.08f);
        rte.rForearm = Limb(z, "rForearm", 0.35f, 1.15f, 0.08f);
        rte.lThigh = Limb(z, "lThigh", -0.12f, 0.75f, 0.1f);
        rte.lKnee = Limb(z, "lKnee", -0.12f, 0.4f, 0.1f);
        rte.rThigh = Limb(z, "rThigh", 0.12f, 0.75f, 0.1f);
        rte.rKnee = Limb(z, "rKnee", 0.12f, 0.4f, 0.1f);
        rte.camTarget = Make("camTarget", position + Vector3.up * 1.5f, z.transform).transform;
        rte.bloods = new[] { Driver.Prefab(Make("Blood", Vector3.zero)) };
        // The bomb sits one unit up and 0.3 along z from the zombie and carries its own
        // MetalBarrel wired to the shared explosion, and it starts inactive.
        rte.bomb = Make("bomb", position + new Vector3(0f, 1f, 0.3f), z.transform);
        rte.bomb.AddComponent<MetalBarrel>().explosion = explosion;
        rte.bomb.SetActive(false);
        z.AddComponent<ZombieCollisionDetector>().strength = 40f;
        z.AddComponent<SetWalk>().enabled = false;
        AiZombie ai = z.AddComponent<AiZombie>();
        // A mask with only bit 12 set, which is 4096.
        ai.frontMask = 1 << 12;
        ai.shadRend = Make("shadow", position, z.transform).AddComponent<MeshRenderer>();
        return z;
    }

    /// <summary>
    /// The offsets are added in world axes to the zombie's position and are not rotated by the
    /// zombie's transform.
    /// </summary>
    static GameObject Limb(GameObject zombie, string name, float x, float y, float radius)
    {
        GameObject limb = Make(name, zombie.transform.position + new Vector3(x, y, 0f), zombie.transform);
        limb.layer = PartLayer;
        Ball(limb, radius);
        return limb;
    }

    /// <summary>
    /// A zombie placed ready in the scene, going for the waypoints' last one.
    /// </summary>
    public static GameObject ReadyZombie(string name, Vector3 position, Transform[] wps, GameObject explosion)
    {
        // Builds a full zombie first and then changes only its AiZombie; the waypoint array is
        // shared by reference, so every zombie given the same array follows the same route.
        GameObject z = Zombie(name, position, explosion);
        AiZombie ai = z.GetComponent<AiZombie>();
        ai.isAlready = true;
        ai.readySpeed = 3f;
        ai.wps = wps;
        return z;
    }

    /// <summary>
    /// Unlike a zombie's bomb, this is its own root object on layer 14 with a 0.4 sphere and a
    /// BarrelDestroyed; Build adds a TimeBomb on top.
    /// </summary>
    static MetalBarrel Barrel(string name, Vector3 position, GameObject explosion)
    {
        GameObject b = Make(name, position);
        b.layer = BarrelLayer;
        Ball(b, 0.4f);
        MetalBarrel barrel = b.AddComponent<MetalBarrel>();
        barrel.explosion = explosion;
        b.AddComponent<BarrelDestroyed>();
        return barrel;
    }

    static Image Panel(string name)
    {
        GameObject p = Make(name, Vector3.zero);
        p.AddComponent<Animation>();
        p.AddComponent<BloodyScreen>();
        return p.AddComponent<Image>();
    }

    /// <summary>
    /// The player on the cannon: PlayerManager and PlayerStats under an animated root, the
    /// health bar, the cash labels, the four blood panels and the main camera.
    /// </summary>
    public static PlayerManager Player(LevelScene scene)
    {
        // The root at (0, 10, -1) is one unit along z behind the GUNORIGPOS that Build places at
        // (0, 10, 0); the player object and the camera start at the root's point.
        GameObject root = Make("PlayerRoot", new Vector3(0f, 10f, -1f));
        // The player's controller starts its upper layer (1) in its empty state.
        root.AddComponent<Animator>().layerStates = new[] { null, "Upper Layer.empty" };
        GameObject p = Make("Player", root.transform.position, root.transform);
        p.AddComponent<AudioSource>();
        PlayerManager pm = p.AddComponent<PlayerManager>();
        pm.deaths = Clips("death", 2);
        pm.hurts = Clips("hurt", 3);
        pm.collect = Asset<AudioClip>("collect");
        PlayerStats stats = p.AddComponent<PlayerStats>();
        stats.getCash = Asset<AudioClip>("getCash");
        // Links the stats back to the manager on the same object.
        stats.pm = pm;
        Make("bar", Vector3.zero).AddComponent<Image>();
        Make("Cash", Vector3.zero).AddComponent<TextMeshProUGUI>().text = "Cash: 0 $";
        stats.cashReceived = Make("CashReceived", Vector3.zero);
        stats.cashReceived.AddComponent<TextMeshProUGUI>();
        // The received-cash label starts hidden, while the Cash label shows "Cash: 0 $" from the
        // start.
        stats.cashReceived.SetActive(false);
        foreach (string side in new[] { "Down", "Up", "Left", "Right" })
            Panel("BloodyScreenPnl" + side);
        GameObject cam = Make("Main Camera", root.transform.position);
        cam.AddComponent<Camera>();
        cam.AddComponent<AudioListener>();
        cam.AddComponent<AudioSource>();
        scene.stats = stats;
        return pm;
    }

    /// <summary>
    /// The gun under GUNORIGPOS: the rifle shoots zombie parts and barrels, the rocket launcher
    /// (switched in by the rocket reward) launches rockets.
    /// </summary>
    public static FireWeapon Gun(Transform gunOrigPos, GameObject explosion)
    {
        GameObject g = Make("Gun", gunOrigPos.position, gunOrigPos);
        FireWeapon fw = g.AddComponent<FireWeapon>();
        fw.gun = g.transform;
        // The muzzle is one unit along world z from the gun.
        fw.muzzle = Make("Muzzle", g.transform.position + Vector3.forward, g.transform).transform;
        fw.fireInterval = 0.3f;
        // Bits 9 and 14: 512 | 16384 = 16896.
        fw.shootMask = (1 << PartLayer) | (1 << BarrelLayer);
        fw.rifle = Make("Rifle", g.transform.position, g.transform);
        fw.rocketLauncher = Make("RocketLauncher", g.transform.position, g.transform);
        // Only the rifle is active at start.
        fw.rocketLauncher.SetActive(false);
        GameObject rocket = Make("Rocket", Vector3.zero);
        // The rocket template is kinematic with a 0.2 sphere; it is made at the origin and then
        // passed to Driver.Prefab.
        rocket.AddComponent<Rigidbody>().isKinematic = true;
        Ball(rocket, 0.2f);
        rocket.AddComponent<AudioSource>();
        rocket.AddComponent<MoveRocket>().explosion = explosion;
        fw.rocket = Driver.Prefab(rocket);
        return fw;
    }

    /// <summary>
    /// Level 12's ride: the player's car (layer 15) drives into a detector that turns it, starts
    /// the cut scene and lets the gang of five out.
    /// </summary>
    public static PlayerCar CarRide(Transform[] attack, GameObject explosion)
    {
        // The car starts at x -60 and the detector stands at x 20 on the same z of -5, 80 units
        // apart.
        GameObject c = Make("PlayerCar", new Vector3(-60f, 0f, -5f));
        c.layer = 15;
        c.AddComponent<Rigidbody>().isKinematic = true;
        Ball(c, 1f);
        c.AddComponent<AudioSource>();
        PlayerCar car = c.AddComponent<PlayerCar>();
        car.speed = 4f;
        GameObject d = Make("TurnDetector", new Vector3(20f, 0f, -5f));
        // The detector's sphere is a trigger, so the car passes into it instead of colliding.
        Ball(d, 0.5f).isTrigger = true;
        d.AddComponent<MeshRenderer>();
        PlayerCarDetector detector = d.AddComponent<PlayerCarDetector>();
        detector.turn = true;
        detector.gang = Make("carGang", new Vector3(0f, 0f, 35f));
        // The five members stand at x -10, -5, 0, 5 and 10 and z 36, use the caller's waypoints,
        // and are parented under carGang.
        for (int i = 0; i < 5; i++)
            ReadyZombie("CarGang" + i, new Vector3(-10f + 5f * i, 0f, 36f), attack, explosion).transform.parent = detector.gang.transform;
        // Here the parent carGang is deactivated while its members stay active, unlike Build's
        // gang, where each member is deactivated under an active parent.
        detector.gang.SetActive(false);
        return car;
    }

    /// <summary>
    /// Skips the five letters of "Level", so "Level12" gives 12; if the rest of the name is not an
    /// integer, int.Parse throws.
    /// </summary>
    public static int LevelNumber(string levelName)
    {
        return int.Parse(levelName.Substring(5));
    }

    public static LevelScene Build(string levelName)
    {
        LevelScene scene = new LevelScene();
        // The explosion is stored on the scene and also kept as a local so it can be passed down.
        GameObject explosion = scene.explosion = Explosion();

        GameObject cm = Make("CivilianMngr", Vector3.zero);
        CivilianMngr mngr = cm.AddComponent<CivilianMngr>();
        // One object serves as both the manager's fail panel and the scene's, and it starts
        // hidden.
        mngr.failPanel = scene.failPanel = Make("LevelFailed", Vector3.zero);
        scene.failPanel.SetActive(false);

        GameObject crashes = Make("PlayCrashes", Vector3.zero);
        crashes.AddComponent<AudioSource>();
        PlayCrashes pc = crashes.AddComponent<PlayCrashes>();
        pc.propFalls = Clips("propFall", 2);
        pc.zRandoms = Clips("growl", 3);
        pc.zAttacks = Clips("attack", 2);

        scene.player = Player(scene);

        scene.completePanel = Make("LevelComplete", Vector3.zero);
        GameObject stars = Make("Stars", Vector3.zero, scene.completePanel.transform);
        stars.AddComponent<Image>();
        // The sprites keep the order 1star, 2stars, 3stars.
        stars.AddComponent<SetStars>().stars = Sprites("1star", "2stars", "3stars");
        scene.completePanel.SetActive(false);
        scene.cannon = Make("GMCannon", Vector3.zero).AddComponent<GMCannon>();
        scene.cannon.levelCompletePanel = scene.completePanel;
        scene.cannon.levelNumber = LevelNumber(levelName);
        scene.cannon.playerStats = scene.stats;

        scene.gunOrigPos = Make("GUNORIGPOS", new Vector3(0f, 10f, 0f));
        Transform cutTarget = Make("CutSceneTarget", new Vector3(5f, 10f, 5f)).transform;
        GameObject g = scene.gunOrigPos;
        // The array is typed lvl11cutScene, so the level 17 and level 12 scripts fit into it only
        // as subclasses of that type; all three share one target and start disabled.
        foreach (lvl11cutScene cut in new[] { g.AddComponent<lvl11cutScene>(), g.AddComponent<lvl17cutScene>(), g.AddComponent<level12cutScene>() })
        {
            cut.target = cutTarget;
            cut.enabled = false;
        }
        scene.weapon = Gun(scene.gunOrigPos.transform, explosion);

        GameObject civ = Make("Civilian", new Vector3(0f, 0f, 2f));
        civ.AddComponent<Animator>();
        scene.civilian = civ.AddComponent<Civilian>();

        GameObject friend = Make("Friend", new Vector3(-20f, 0f, 8f));
        friend.tag = "friend";
        friend.AddComponent<Animator>();
        scene.friend = friend.AddComponent<Civilian>();
        scene.friend.speed = 4f;
        // Nine waypoints along z 8, at x -16 to 16 in steps of 4; the friend starts at x -20, four
        // units before the first one.
        Transform[] route = new Transform[9];
        for (int i = 0; i < route.Length; i++)
            route[i] = Make("FriendWP" + i, new Vector3(-16f + 4f * i, 0f, 8f)).transform;
        scene.friend.wps = route;

        // Twelve spawn points at x -22 to 22 in steps of 4, with z cycling by i % 3: i = 1 gives
        // 46, i = 2 gives 52 and i = 3 gives 40.
        for (int i = 1; i <= 12; i++)
        {
            float x = -22f + 4f * (i - 1);
            Make("Spawn" + i, new Vector3(x, 0f, 40f + (i % 3) * 6f)).tag = "spawn";
        }

        // The attack route shared by all ready and gang zombies: a point at (0, 0, 10), then the
        // civilian itself.
        Transform[] attack = { Make("AttackWP", new Vector3(0f, 0f, 10f)).transform, civ.transform };
        int readyCount;
        // Levels missing from the table leave readyCount at 0, so they get no ready zombies;
        // Level17 gets five, at x -8, -4, 0, 4 and 8 and z 30.
        readyZombies.TryGetValue(levelName, out readyCount);
        for (int i = 0; i < readyCount; i++)
            scene.ready.Add(ReadyZombie("Ready" + i, new Vector3(-8f + 4f * i, 0f, 30f), attack, explosion));

        // The gang is built for every level; its parent stays active while each of the five
        // members is deactivated.
        scene.gang = Make("gang", new Vector3(0f, 0f, 35f));
        for (int i = 0; i < 5; i++)
        {
            GameObject member = ReadyZombie("Gang" + i, new Vector3(-10f + 5f * i, 0f, 35f), attack, explosion);
            member.transform.parent = scene.gang.transform;
            member.SetActive(false);
        }

        BarrelManager barrels = Make("BarrelManager", Vector3.zero).AddComponent<BarrelManager>();
        // Four barrels at x -30, -10, 10 and 30 and z 20, each given a TimeBomb with time 4 that
        // starts disabled and registered with the BarrelManager.
        string[] bombs = { "TimeBomb", "TimeBomb1", "TimeBomb2", "timebomb" };
        for (int i = 0; i < bombs.Length; i++)
        {
            MetalBarrel barrel = Barrel(bombs[i], new Vector3(-30f + 20f * i, 0f, 20f), explosion);
            TimeBomb bomb = barrel.gameObject.AddComponent<TimeBomb>();
            bomb.time = 4f;
            bomb.enabled = false;
            barrels.barrels.Add(barrel.transform);
        }

        if (levelName == "Level12")
            scene.car = CarRide(attack, explosion);

        // The enemy template is an ordinary zombie built at the origin and passed to
        // Driver.Prefab.
        GameObject zombiePrefab = Driver.Prefab(Zombie("Zombie", Vector3.zero, explosion));
        GameObject lvl = Make("Level", Vector3.zero);
        // levelName must name a LEVELCNTRL class in the same assembly; for any other name GetType
        // gives null and the next line throws.
        Type levelType = typeof(LEVELCNTRL).Assembly.GetType(levelName);
        // AddComponent is generic, so it is closed over the runtime type by reflection and invoked
        // on lvl with no arguments; looking it up by name alone works because GameObject declares
        // only one AddComponent.
        scene.level = (LEVELCNTRL)typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(levelType).Invoke(lvl, null);
        // Fifteen slots, all holding the same zombie prefab.
        scene.level.enemies = new GameObject[15];
        for (int i = 0; i < scene.level.enemies.Length; i++)
            scene.level.enemies[i] = zombiePrefab;
        return scene;
    }
}
