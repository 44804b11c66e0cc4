/*
 * Sets up the IronSource ad SDK and relays its interstitial and rewarded-video callbacks into the
 * game. The two show methods record in isCoinVideo which kind of rewarded video was requested,
 * then hide the dead panel's ad and in-app buttons. When the SDK later reports a reward, that flag
 * decides between the panel's ad callback and a player respawn. While a rewarded video is open,
 * game time is frozen and background music muted, and both are restored when it closes.
 */
using UnityEngine;

public class ADSManager : MonoBehaviour {

    public static ADSManager Instance { get; set; }

    public _UIObjects gameui;

    const string AndroidKey = "YOUR_IRONSOURCE_ANDROID_APP_KEY";
    const string IOSKey = "YOUR_IRONSOURCE_IOS_APP_KEY";

    /// <summary>
    /// Added to this object in Awake. The opened-event handlers report ad views through it, so they
    /// depend on Awake having run first.
    /// </summary>
    Percent.Event.PercentTracker tracker = null;

    /// <summary>
    /// Holds the background music's mute state from when a rewarded video opened, so closing the
    /// video restores the player's own setting rather than forcing sound on.
    /// </summary>
    bool tempBGM;

    /// <summary>
    /// Set by ShowRevivalVideo or ShowCoinVideo before the video is shown and read when the reward
    /// arrives, so the most recent request decides what the reward does.
    /// </summary>
    bool isCoinVideo;
        
	void Awake () {

        // A reloaded scene's second manager goes with its kept object, so it neither replaces the
        // first nor subscribes to the ad events.
        if (Instance != null)
        {
            return;
        }
        Instance = this;
        IronSource.Agent.setUserId(SystemInfo.deviceUniqueIdentifier);
        IronSource.Agent.init(AndroidKey, IronSourceAdUnits.REWARDED_VIDEO, IronSourceAdUnits.BANNER, IronSourceAdUnits.INTERSTITIAL);
        IronSource.Agent.shouldTrackNetworkState(true);

        IronSource.Agent.validateIntegration();

        // Preloads an interstitial so that a later ShowInterstitial has one ready to display.
        IronSource.Agent.loadInterstitial ();
        IronSource.Agent.setAdaptersDebug(false);

        tracker = this.gameObject.AddComponent<Percent.Event.PercentTracker>();

        // Only the first instance reaches these subscriptions, because a later one returns early
        // above.
        IronSourceEvents.onInterstitialAdOpenedEvent += InterstitialAdOpenedEvent;
        IronSourceEvents.onInterstitialAdClosedEvent += InterstitialAdClosedEvent;
        IronSourceEvents.onRewardedVideoAdOpenedEvent += RewardedVideoAdOpenedEvent;
        IronSourceEvents.onRewardedVideoAdClosedEvent += RewardedVideoAdClosedEvent;
        IronSourceEvents.onRewardedVideoAdEndedEvent += RewardedVideoAdEndedEvent;
        IronSourceEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;
        IronSourceEvents.onRewardedVideoAdShowFailedEvent += RewardedVideoAdShowFailedEvent;
        IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += RewardedVideoAvailabilityChangedEvent;

    }
	void InterstitialAdOpenedEvent()
    {
        tracker.triggerSeeAdsInterstitial();
    }
    void InterstitialAdClosedEvent()
    {
    }

    //These are the ironSource events
    void RewardedVideoAdRewardedEvent (IronSourcePlacement place)
    {
        Debug.Log(isCoinVideo + "\t\tisCOINVIDEO????\t***********");
        if (isCoinVideo)
        {
            // When the field is unset, this requires an active object named 2_DeadPanel that
            // carries _UIObjects.
            if(gameui == null)
            {
                gameui = GameObject.Find( "2_DeadPanel" ).GetComponent<_UIObjects>();
            }
            gameui.SetADSCallback ();
        }
        else
        {
            GameManager.OnPlayerRespawn.Invoke();
        }

    }
    void RewardedVideoAdOpenedEvent ()
    {
        // A timescale of 0 halts scaled time while the ad covers the game.
        // RewardedVideoAdClosedEvent sets it back to 1, not to whatever value it had before.
        Time.timeScale = 0f;
        tempBGM = SoundManager.SoundInstance.bgmAudio.mute;
        SoundManager.SoundInstance.bgmAudio.mute = true;

        tracker.triggerSeeAdsReward();
    }
    void RewardedVideoAdClosedEvent()
    {
        Time.timeScale = 1f;
        SoundManager.SoundInstance.bgmAudio.mute = tempBGM;
    }
    void RewardedVideoAdEndedEvent()
    {
    }
    void RewardedVideoAdShowFailedEvent(IronSourceError error)
    {
    }
    void RewardedVideoAvailabilityChangedEvent(bool available)
    {
    }

    /// <summary>
    /// Clears isCoinVideo so the coming reward respawns the player, and hides the ad and in-app
    /// buttons before the video is requested.
    /// </summary>
    public void ShowRevivalVideo () {
        isCoinVideo = false;
        if (gameui == null)
        {
            gameui = GameObject.Find("2_DeadPanel").GetComponent<_UIObjects>();
        }
        gameui.OffInAPPBtn(false);
        gameui.ADSButton.gameObject.SetActive (false);
        IronSource.Agent.showRewardedVideo();
    }

    public void ShowCoinVideo () {
        isCoinVideo = true;
        if (gameui == null)
        {
            gameui = GameObject.Find("2_DeadPanel").GetComponent<_UIObjects>();
        }
        gameui.OffInAPPBtn(false);
        gameui.ADSButton.gameObject.SetActive (false);

        IronSource.Agent.showRewardedVideo();
    }


    /// <summary>
    /// Does nothing unless Percent.CrossPromotion.isInterstitialShowable returns true.
    /// </summary>
    public void ShowInterstitial () { 
        if (Percent.CrossPromotion.isInterstitialShowable())
        {
            IronSource.Agent.showInterstitial();
        }
    }

}
