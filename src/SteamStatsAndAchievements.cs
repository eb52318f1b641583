using UnityEngine;

public class SteamStatsAndAchievements : MonoBehaviour
{
    private AchievementManager ach;

    void Awake()
    {
        ach = GameObject.Find("Scripts").GetComponent<AchievementManager>();
    }

    // Sent with every full or partial save; SendSteamStats' StoreStats commits both.
    public void UpdateSteamAch()
    {
        ach.SendSteamAchievements();
        ach.SendSteamStats();
    }
}
