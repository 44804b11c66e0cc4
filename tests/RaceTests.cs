/*
 * Runs races and menu screens frame by frame and checks the results: the car's movement and coin
 * pickup, sideways damping, the coin-car range, the gold label layout, the chaining and retiring
 * of track pieces, the turns between pieces, the lap banner, and rewarded and interstitial ads.
 * Race goes through the stage select as a player would. Until steps frames for at most 15 seconds,
 * until a condition holds. Gold and progress survive a ToMain(Save) restart only if they were
 * saved.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Play;

public class RaceTests
{
    /// <summary>
    /// Looked up on every use because each Race or ToMain rebuilds the scene and replaces the car
    /// object.
    /// </summary>
    static GameObject Car => Engine.FindAny("Car");

    [Fact]
    public void CarDrivesForwardAndCollectsTheCoinsItTouches()
    {
        Race(0);
        Assert.True(Shown("Tutorial"));
        Engine.Run(2.5f);
        // After 2.5 s the car must be past z 15 and have 30 gold, with every coin on its first
        // piece hidden.
        Assert.True(Car.transform.position.z > 15);
        Assert.Equal(30, (int)GameManager.Gold);
        Assert.All(NewMapGenerator.mapInstance.currentTrack.myCoinLists, c => Assert.False(c.gameObject.activeSelf));
    }

    [Fact]
    public void SidewaysSpeedIsDampedOnlyBelowTheSlipLimit()
    {
        Race(0);
        var body = Car.GetComponent<Rigidbody>();
        // One frame turns a sideways speed of 2 into 1.8, a factor of 0.9, while a speed of 3 is
        // left alone. The slip limit therefore lies between 2 and 3.
        body.velocity = new Vector3(2, 0, 0);
        Engine.Frame();
        Assert.Equal(1.8f, body.velocity.x, 3);
        body.velocity = new Vector3(3, 0, 0);
        Engine.Frame();
        Assert.Equal(3f, body.velocity.x, 3);
    }

    [Fact]
    public void CoinCarRangeFollowsTheCarAndPullsCoinsOnlyInCoinCarMode()
    {
        Race(0);
        // With driving switched off and the car stopped, it can reach no coin by itself, so any
        // gold must come from the coin-car range.
        Car.GetComponent<_PlayerMove>().enabled = false;
        Car.GetComponent<Rigidbody>().velocity = Vector3.zero;
        var range = Find<CoinCarTriggerRange>("CoinCarRange");
        Engine.Run(1.5f);
        Assert.False(range.coll.enabled);
        Assert.Equal(0, (int)GameManager.Gold);

        // Choosing car 29 turns on the range collider, which sits on the car and pulls in 20 gold
        // within half a second.
        Manager.ChrNum = 29;
        Engine.Run(0.5f);
        Assert.True(range.coll.enabled);
        Assert.Equal(Car.transform.position, range.transform.position);
        Assert.Equal(20, (int)GameManager.Gold);
    }

    [Fact]
    public void GoldLabelMovesLeftWithMoreDigits()
    {
        ToMain();
        // Each extra digit moves the label left: 1 digit gives 50, 2 give 42, 3 give 36, 4 give 24
        // and 5 give 16. The negative -5 must also give 16.
        foreach (var (gold, x) in new[] { (5, 50f), (50, 42f), (500, 36f), (5000, 24f), (50000, 16f), (-5, 16f) })
        {
            GameManager.Gold = gold;
            Engine.Frame();
            Assert.Equal(x, Find<Image>("GoldImage").rectTransform.anchoredPosition.x);
        }
    }

    [Fact]
    public void TrackPiecesFollowEachOtherAndThePieceTwoBackRetiresWithItsCoins()
    {
        Race(1);
        Car.SetActive(false);
        NewMapGenerator generator = NewMapGenerator.mapInstance;
        _Track first = generator.currentTrack;
        Assert.Equal("Track1(Clone)", first.name);
        Assert.Equal("EasySky", RenderSettings.skybox.name);
        Assert.False(Shown("Tutorial"));
        Engine.Run(1.2f);
        Assert.Equal(3, first.myCoinLists.Count);

        Do("NewMapGenerator GenerateMap");
        _Track second = generator.currentTrack;
        // Each new piece starts at the previous piece's end attach point, and the checkpoint moves
        // there too.
        Assert.Equal(first._endAttachPoint.position, second.transform.position);
        Assert.Equal(first._endAttachPoint.position, generator.checkPointObj.transform.position);
        Engine.Run(1.2f);
        Do("NewMapGenerator GenerateMap");
        Engine.Run(1.2f);
        // Two pieces after the first, it has no animation state yet. The third piece sets
        // TrackDespawn on it and hides its coins, while the second piece keeps its coins.
        Assert.Null(first.GetComponent<Animator>().stateName);
        Do("NewMapGenerator GenerateMap");
        Engine.Run(0.2f);
        Assert.Equal("TrackDespawn", first.GetComponent<Animator>().stateName);
        Assert.All(first.myCoinLists, c => Assert.False(c.gameObject.activeSelf));
        Assert.All(second.myCoinLists, c => Assert.True(c.gameObject.activeSelf));

        // Leaving the scene hides the coins of the current piece as well.
        generator.WhenOutScene();
        Assert.All(generator.currentTrack.myCoinLists, c => Assert.False(c.gameObject.activeSelf));
    }

    [Fact]
    public void EachPieceTurnsByThePreviousPiecesRotationRule()
    {
        // These are the expected world yaws of the first two pieces for each map. Map 1 turns 90
        // degrees per piece (90, then 180), map 2 turns -90, map 3 turns 180 (180, then 360), and
        // map 0 does not turn.
        int[][] yaws = { new[] { 0, 0 }, new[] { 90, 180 }, new[] { -90, -180 }, new[] { 180, 360 } };
        for (int map = 0; map < 4; map++)
        {
            Start();
            // Set before LoadScene so that the Game scene builds this map. Start alone stays in
            // Loading and does not reach Main.
            GameManager.mapResourceIndex = map;
            SceneManager.LoadScene("Game");
            Engine.Frame();
            for (int piece = 0; piece < 2; piece++)
            {
                NewMapGenerator.mapInstance.GenerateMap();
                Assert.Equal(Quaternion.Euler(0, yaws[map][piece], 0), NewMapGenerator.mapInstance.currentTrack.transform.rotation);
            }
        }
    }

    [Fact]
    public void LapBannerShowsTheLapAndTheStarAnimationForTheCount()
    {
        Race(0);
        GameManager.LabCount = 3;
        var stars = Find<Animator>("LapStars");
        // StarAni 0 shows the lap number and the banner but sets no star animation.
        Do("LapBanner StarAni 0");
        Assert.Equal("LAP 3", Text("LapText"));
        Assert.Equal("LvlUpIn", Find<Animator>("LapBanner").stateName);
        Assert.Null(stars.stateName);
        Do("LapBanner StarAni 2");
        Assert.Equal("LabIn2", stars.stateName);
        // A count of 6 gives LabIn4, not LabIn6.
        Do("LapBanner StarAni 6");
        Assert.Equal("LabIn4", stars.stateName);
    }

    [Fact]
    public void RewardedVideosStopTimeThenReviveOrPayTheSavedCoinReward()
    {
        Race(0);
        Engine.Run(2);
        Do("2_DeadPanel SetActive true");
        AudioSource bgm = SoundManager.SoundInstance.bgmAudio;
        // The revival video stops time and mutes the BGM. It also hides the ads and in-app buttons
        // on the dead panel.
        Do("ADSManager ShowRevivalVideo");
        Assert.Equal(0, Time.timeScale);
        Assert.True(bgm.mute);
        Assert.False(Shown("ADSButton"));
        Assert.False(Shown("DeadInAppBtn"));
        float z = Car.transform.position.z;
        Engine.Run(0.5f);
        // With timeScale at 0, half a second of frames must leave the car where it was.
        Assert.Equal(z, Car.transform.position.z);
        Until(() => Time.timeScale == 1);
        Assert.False(bgm.mute);
        // Once time runs again, the car has been moved to the checkpoint.
        Assert.Equal(Find<CheckPoint>("CheckPoint").transform.position, Car.transform.position);

        int gold = GameManager.Gold;
        Do("ADSManager ShowCoinVideo");
        Until(() => Time.timeScale == 1);
        Assert.Equal(gold + 100, (int)GameManager.Gold);
        // The tracker counts both rewarded videos watched in this run.
        Assert.Equal(2, Find<Percent.Event.PercentTracker>("ADSManager").seeAdsReward);
        // The 100 coins must still be there after a restart on the same save.
        ToMain(Save);
        Assert.Equal(gold + 100, (int)GameManager.Gold);

        // After Loading again, one video still mutes the playing BGM, pays once and revives no one.
        bgm = SoundManager.SoundInstance.bgmAudio;
        Do("SceneChangeManager ChangeScene Loading");
        Engine.Run(3.1f);
        Do("MapSelectPanel SetClicked 0");
        Do("Stage0 GoPlay");
        Engine.Run(2);
        Do("2_DeadPanel SetActive true");
        gold = GameManager.Gold;
        z = Car.transform.position.z;
        Do("ADSManager ShowCoinVideo");
        Assert.True(bgm.mute);
        Until(() => Time.timeScale == 1);
        Assert.False(bgm.mute);
        Assert.Equal(gold + 100, (int)GameManager.Gold);
        Assert.Equal(z, Car.transform.position.z);
    }

    [Fact]
    public void InterstitialIsShownOnlyWhenCrossPromotionAllows()
    {
        ToMain();
        var tracker = Find<Percent.Event.PercentTracker>("ADSManager");
        Do("CrossPromotion Show");
        Do("ADSManager ShowInterstitial");
        Assert.Equal(0, tracker.seeAdsInterstitial);
        // The interstitial is counted only once the promotion is hidden. While it is shown, the
        // counter stays at 0.
        Do("CrossPromotion Hide");
        Do("ADSManager ShowInterstitial");
        Assert.Equal(1, tracker.seeAdsInterstitial);
    }
}
