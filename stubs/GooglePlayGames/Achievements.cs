// Stand-in for the Google Play games services plug-in (sign-in and achievements are not rebuilt):
// it records the progress reported for each achievement.
using System.Collections.Generic;
using UnityEngine;

namespace SA.Google.GMS.Games.Achievements
{
    public static class AchievementsClient
    {
        public static Dictionary<string, int> steps = new Dictionary<string, int>();

        public static void SetStepsAtLeast(string achievementId, int count)
        {
            if (!steps.TryGetValue(achievementId, out int was) || count > was) steps[achievementId] = count;
            Debug.Log("Achievement " + achievementId + ": " + steps[achievementId]);
        }
    }
}
