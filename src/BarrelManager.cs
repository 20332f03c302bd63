using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the level's barrels, as set in the scene, minus the ones destroyed.
/// </summary>
public class BarrelManager : MonoBehaviour
{
    public static BarrelManager Instance;
    public List<Transform> barrels = new List<Transform>();

    void Awake()
    {
        Instance = this;
    }

    public void RemoveBarrel(Transform barrel)
    {
        barrels.Remove(barrel);
    }
}
