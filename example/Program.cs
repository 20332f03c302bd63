using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The start: plays a level's scene on the engine stand-in, the player's touch aiming the gun at
/// a standing zombie's head and holding fire, then opens the level select from the saved progress.
/// </summary>
public static class Program
{
    const float TimeLimit = 600f;
    /// <summary>
    /// How long the player takes to aim at a zombie that has just appeared.
    /// </summary>
    const float ReactionTime = 1f;

    public static void Main(string[] args)
    {
        string levelName = args.Length > 0 ? args[0] : "Level2";
        Driver.Reset();
        Driver.LoadScene(levelName);
        LevelScene scene = LevelScene.Build(levelName);
        Console.WriteLine("Playing " + levelName);
        bool ended = Play(scene, TimeLimit);
        if (!ended)
            Console.WriteLine("Stopped after the time limit of " + TimeLimit + " s");

        Driver.LoadScene("menu");
        OpenLevels[] buttons = Menu.LevelSelect();
        Driver.Step();
        Console.WriteLine("Level select:");
        foreach (OpenLevels b in buttons)
        {
            bool open = b.GetComponent<UnityEngine.UI.Button>().interactable;
            Console.WriteLine("  Level " + b.lvlNumber + ": " + (open ? "open, " + b.GetComponent<UnityEngine.UI.Image>().sprite.name : "locked"));
        }
    }

    /// <summary>
    /// Plays until the level-complete or fail panel shows, or the time limit; prints each kill,
    /// each new stage and the end. True when the level ended.
    /// </summary>
    public static bool Play(LevelScene scene, float limit)
    {
        HashSet<ToRagdollEnemy> dead = new HashSet<ToRagdollEnemy>();
        Dictionary<ToRagdollEnemy, float> seen = new Dictionary<ToRagdollEnemy, float>();
        int stage = -1;
        Driver.Step();
        while (Time.time < limit)
        {
            ToRagdollEnemy target = null;
            foreach (Transform camTarget in CivilianMngr.Instance.enemies)
            {
                ToRagdollEnemy z = camTarget ? camTarget.GetComponentInParent<ToRagdollEnemy>() : null;
                if (z == null || dead.Contains(z))
                    continue;
                if (!z.GetComponent<Animator>().enabled)
                {
                    dead.Add(z);
                    Console.WriteLine(Stamp() + z.name + " killed (" + dead.Count + " kills)");
                }
                else if (!seen.ContainsKey(z))
                {
                    seen[z] = Time.time;
                }
                else if (target == null && Time.time - seen[z] >= ReactionTime)
                {
                    target = z;
                }
            }
            if (scene.level.stage != stage)
            {
                stage = scene.level.stage;
                Console.WriteLine(Stamp() + "level at stage " + stage + ", enemies counted: " + scene.level.enemiesNumb);
            }
            if (GameObject.Find(scene.completePanel.name))
            {
                Console.WriteLine(Stamp() + "Level complete: level " + scene.cannon.levelNumber + ", " + scene.cannon.headshotsNmb + " headshots, progress saved");
                return true;
            }
            if (GameObject.Find(scene.failPanel.name))
            {
                Console.WriteLine(Stamp() + "Level failed");
                return true;
            }
            if (target != null)
            {
                Transform gun = scene.weapon.gun;
                gun.rotation = Quaternion.LookRotation(target.head.transform.position - gun.position);
            }
            scene.weapon.SetFiring(target != null);
            Driver.Step();
        }
        return false;
    }

    static string Stamp()
    {
        return string.Format(System.Globalization.CultureInfo.InvariantCulture, "[{0,6:F1} s] ", Time.time);
    }
}
