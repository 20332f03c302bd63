using UnityEngine;

/// <summary>
/// Game state of a cannon level: the headshot count and the level-complete panel with its stars
/// and saved progress.
/// </summary>
public class GMCannon : MonoBehaviour
{
    public static GMCannon Instance;
    /// <summary>
    /// Time of the next interstitial ad; RewardScript moves it when an ad closes.
    /// </summary>
    public static float adTime;
    /// <summary>
    /// Ad removal; nothing here sells it, so it stays false.
    /// </summary>
    public static bool noAds = false;
    public int headshotsNmb;
    public GameObject levelCompletePanel;
    public int levelNumber;
    public PlayerStats playerStats;
    bool completed;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Shows the panel with 3 stars above two thirds of the player's health, 2 above one third,
    /// else 1, and saves the progress, the best stars of this level and the cash. Only the first
    /// call acts.
    /// </summary>
    public void LevelCompleted()
    {
        if (completed)
        {
            return;
        }
        completed = true;
        int stars = 1;
        if (PlayerManager.health > PlayerManager.max_health * 2 / 3)
        {
            stars = 3;
        }
        else if (PlayerManager.health > PlayerManager.max_health / 3)
        {
            stars = 2;
        }
        levelCompletePanel.SetActive(true);
        levelCompletePanel.GetComponentInChildren<SetStars>().SetLevelStars(stars);
        if (PlayerPrefs.GetInt("FirstMapCompleted") < levelNumber)
        {
            PlayerPrefs.SetInt("FirstMapCompleted", levelNumber);
        }
        if (PlayerPrefs.GetInt("m" + levelNumber) < stars)
        {
            PlayerPrefs.SetInt("m" + levelNumber, stars);
        }
        PlayerPrefs.SetInt("cash", playerStats.cash);
    }
}
