using UnityEngine;
using TMPro;

/// <summary>
/// Shows on its label how long the player has been walking, while enabled.
/// </summary>
public class WalkClock : MonoBehaviour
{
    public static WalkClock Instance;
    public TextMeshProUGUI label;
    float time;

    void Awake()
    {
        Instance = this;
    }

    void Update()
    {
        time += Time.deltaTime;
        label.text = (int)time / 60 + ":" + ((int)time % 60).ToString("00");
    }

    public void StopClock()
    {
        enabled = false;
    }
}
