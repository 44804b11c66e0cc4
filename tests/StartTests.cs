/*
 * Drives the game from startup through Loading into Main on a simulated engine clock, and checks
 * scene timing, the save data copied into static manager state, the background music, that kept
 * managers survive reloads without duplicates, and the analytics session.
 */
using UnityEngine;
using Xunit;
using static Play;

public class StartTests
{
    [Fact]
    public void LoadingOpensMainAfterThreeSecondsAndMainReadsTheSave()
    {
        Start();
        GameObject manager = Engine.FindAny("GameManager");
        Engine.Run(2.9f);
        Assert.Equal("Loading", Scene);
        // 2.9 seconds stays in Loading; the extra 0.2 seconds crosses the three-second mark.
        Engine.Run(0.2f);
        Assert.Equal("Main", Scene);
        // The same GameManager object carries over into Main.
        Assert.Same(manager, Engine.FindAny("GameManager"));
        Assert.True(GameManager.ChrArray[0]);
        Assert.False(GameManager.ChrArray[1]);
        Assert.Equal(30, Manager._changeSpdValue.Length);
        Assert.Equal(10.2f, Manager._changeSpdValue[1], 3);
        AudioSource bgm = SoundManager.SoundInstance.bgmAudio;
        Assert.True(bgm.isPlaying);

        // Every Main reads the save; only the first of a run starts BGM and writes the save back.
        DBManager.Instance.SavePlayerData(777, 3, DBManager.chrArrayJson.ToString(), 0, 4);
        // Clearing the flag means only a restart by this Main could set it again.
        bgm.isPlaying = false;
        Do("SceneChangeManager ChangeScene Main");
        Assert.Equal(777, (int)GameManager.Gold);
        Assert.False(bgm.isPlaying);
        DBManager.Instance.ResetDate();
        // A cmcount of 3 shows this second Main left the saved value alone.
        Assert.Equal(3, DBManager.data[0].cmcount);

        ToMain(Save);
        Assert.Equal(4, Manager.ChrNum);
        DBManager.Instance.ResetDate();
        Assert.Equal(0, DBManager.data[0].cmcount);

        // Loading again keeps the first of each kept manager.
        DBManager db = DBManager.Instance;
        IapManager iap = IapManager.Instance;
        Do("SceneChangeManager ChangeScene Loading");
        Engine.Run(3.1f);
        Assert.Equal("Main", Scene);
        foreach (string name in new[] { "Managers", "DBManager", "IapManager", "AnalyticsManager" })
            Assert.Single(Engine.objects, g => g.name == name);
        Assert.Same(db, DBManager.Instance);
        Assert.Same(iap, IapManager.Instance);
    }

    [Fact]
    public void AnalyticsSessionOpensAtStartAndClosesAtQuit()
    {
        Start();
        var analytics = Find<GoogleAnalyticsV3>("AnalyticsManager");
        Assert.True(analytics.sessionOpen);
        Engine.Run(3.1f);
        // Quitting after Main has loaded must close the session opened at startup.
        Engine.Quit();
        Assert.False(analytics.sessionOpen);
    }
}
