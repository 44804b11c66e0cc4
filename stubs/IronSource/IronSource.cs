// Stand-in for the ironSource ad SDK (an ad service is not rebuilt). A shown ad "plays" for
// videoLength seconds of unscaled time: a rewarded video raises opened, then ended, rewarded and
// closed; an interstitial raises opened, then closed.
using System;
using UnityEngine;

public class IronSource
{
    public static IronSource Agent = new IronSource();
    public static float videoLength = 1;

    public void setUserId(string userId) => Debug.Log("IronSource user " + userId);
    public void init(string appKey, params string[] adUnits) => Debug.Log("IronSource init " + string.Join(",", adUnits));
    public void shouldTrackNetworkState(bool track) { }
    public void validateIntegration() { }
    public void loadInterstitial() { }
    public void setAdaptersDebug(bool enabled) { }
    /// <summary>
    /// Plays at once whether or not a video has loaded, and never raises the availability or
    /// show-failed events, unlike the ironSource SDK, which reports availability as videos load and
    /// fails a show when none is ready.
    /// </summary>
    public void showRewardedVideo() => IronSourceEvents.Show(true);
    public void showInterstitial() => IronSourceEvents.Show(false);
}

public static class IronSourceAdUnits
{
    public const string REWARDED_VIDEO = "rewardedVideo";
    public const string INTERSTITIAL = "interstitial";
    public const string BANNER = "banner";
}

public class IronSourcePlacement { }

public class IronSourceError { }

public class IronSourceEvents : MonoBehaviour
{
    public static event Action onInterstitialAdOpenedEvent, onInterstitialAdClosedEvent;
    public static event Action onRewardedVideoAdOpenedEvent, onRewardedVideoAdClosedEvent, onRewardedVideoAdEndedEvent;
    public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
    public static event Action<IronSourceError> onRewardedVideoAdShowFailedEvent;
    public static event Action<bool> onRewardedVideoAvailabilityChangedEvent;

    static IronSourceEvents player;
    bool rewarded;
    float left;

    internal static void Show(bool rewardedVideo)
    {
        if (player == null)
        {
            player = new GameObject("IronSourceEvents").AddComponent<IronSourceEvents>();
            DontDestroyOnLoad(player.gameObject);
        }
        player.rewarded = rewardedVideo;
        player.left = IronSource.videoLength;
        (rewardedVideo ? onRewardedVideoAdOpenedEvent : onInterstitialAdOpenedEvent)?.Invoke();
    }

    void Update()
    {
        if (left <= 0 || (left -= Time.unscaledDeltaTime) > 0) return;
        if (rewarded)
        {
            onRewardedVideoAdEndedEvent?.Invoke();
            onRewardedVideoAdRewardedEvent?.Invoke(new IronSourcePlacement());
            onRewardedVideoAdClosedEvent?.Invoke();
        }
        else onInterstitialAdClosedEvent?.Invoke();
    }
}
