// Stand-in for the publisher's SDK parts that the game calls (tracker, cross promotion, config).
using System;
using UnityEngine;

namespace Percent
{
    public static class Config
    {
        public const int GAME_ID = 1;
    }

    public static class UUIDLoader
    {
        public static bool hasUUID() => true;
        public static string tryGetUUID() => SystemInfo.deviceUniqueIdentifier;
    }

    // The publisher's own promotion; while it shows, no interstitial ad is shown.
    public class CrossPromotion : MonoBehaviour
    {
        public enum Status { HIDE, SHOW }

        static Status status;
        public event Action<Status> onStateChange;

        public static bool isInterstitialShowable() => status != Status.SHOW;

        public void Show() => SetStatus(Status.SHOW);
        public void Hide() => SetStatus(Status.HIDE);

        void SetStatus(Status state)
        {
            status = state;
            onStateChange?.Invoke(state);
        }
    }
}

namespace Percent.Event
{
    public class PercentTracker : MonoBehaviour
    {
        public int seeAdsInterstitial, seeAdsReward;

        public void triggerSeeAdsInterstitial() => Debug.Log("Tracker: interstitial seen " + ++seeAdsInterstitial);
        public void triggerSeeAdsReward() => Debug.Log("Tracker: rewarded video seen " + ++seeAdsReward);
    }
}
