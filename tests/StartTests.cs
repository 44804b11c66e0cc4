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
        Engine.Run(0.2f);
        Assert.Equal("Main", Scene);
        Assert.Same(manager, Engine.FindAny("GameManager"));
        Assert.Null(Engine.FindAny("LoadingText"));
        Assert.True(GameManager.ChrArray[0]);
        Assert.False(GameManager.ChrArray[1]);
        Assert.Equal(30, Manager._changeSpdValue.Length);
        Assert.Equal(10.2f, Manager._changeSpdValue[1], 3);
        Assert.True(Find<UIMapBtnInfo>("Stage0").CanPlay);
        Assert.False(Find<UIMapBtnInfo>("Stage1").CanPlay);
        Assert.True(SoundManager.SoundInstance.bgmAudio.isPlaying);

        DBManager.Instance.SavePlayerData(777, 0, DBManager.chrArrayJson.ToString(), 0, 4);
        ToMain(Save);
        Assert.Equal(777, (int)GameManager.Gold);
        Assert.Equal(4, Manager.ChrNum);
    }

    [Fact]
    public void AnalyticsSessionOpensAtStartAndClosesAtQuit()
    {
        Start();
        var analytics = Find<GoogleAnalyticsV3>("AnalyticsManager");
        Assert.True(analytics.sessionOpen);
        Engine.Quit();
        Assert.False(analytics.sessionOpen);
    }
}
