using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the enemies of the level and counts the zombies that got through to the civilians.
/// </summary>
public class CivilianMngr : MonoBehaviour
{
    public static CivilianMngr Instance;
    public GameObject failPanel;
    public List<Transform> enemies = new List<Transform>();
    int escapes;

    void Awake()
    {
        Instance = this;
    }

    public void AddEnemy(Transform enemy)
    {
        enemies.Add(enemy);
    }

    /// <summary>
    /// Counts one more zombie that got through; past the level's maxEscapes the level is failed.
    /// </summary>
    public void ZombieManager()
    {
        escapes++;
        if (escapes > LEVELCNTRL.Instance.maxEscapes)
        {
            failPanel.SetActive(true);
        }
    }
}
