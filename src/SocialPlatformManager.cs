using UnityEngine;
using SA.Google.GMS.Games.Achievements;

public class SocialPlatformManager : MonoBehaviour
{
    public static SocialPlatformManager Instance;

    public string carAchievementId = "achievement_car_collector";

    void Awake()
    {
        Instance = GetComponent<SocialPlatformManager>();
    }

    // Reports the owned cars that the garage has just counted.
    public void CheckCarAchivement()
    {
        AchievementsClient.SetStepsAtLeast(carAchievementId, ScrollRectSnap.Instance.TotalCarCount);
    }
}
