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

    // Reports how many of the 30 cars are owned.
    public void CheckCarAchivement()
    {
        int owned = 0;
        for (int i = 0; i < GameManager.ChrArray.Length; i++)
        {
            if (GameManager.ChrArray[i])
            {
                owned++;
            }
        }
        AchievementsClient.SetStepsAtLeast(carAchievementId, owned);
    }
}
