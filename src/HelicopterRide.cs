using UnityEngine;

/// <summary>
/// Counts the kills on the helicopter ride; the level's killsTarget completes the level.
/// </summary>
public class HelicopterRide : MonoBehaviour
{
    int kills;

    public void IncrKills()
    {
        kills++;
        if (kills == LEVELCNTRL.Instance.killsTarget)
        {
            GMCannon.Instance.LevelCompleted();
        }
    }
}
