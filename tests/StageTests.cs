/*
 * Checks the stage select: tabs of twelve stages filled from DBManager rows, locks and records,
 * unlocking after a clear, the split of saved records between two tables, and the meter selector
 * that snaps and loops. Stage n sits under tab n / 12, so stage 35 is under tab 2. Records are
 * written through DBManager and then read back after a ToMain(Save) restart.
 */
using UnityEngine;
using Xunit;
using static Play;

public class StageTests
{
    [Fact]
    public void TabFillsItsPanelsAndOnlyAPlayableStageOpensTheRace()
    {
        ToMain();
        // Stage panels appear only after their tab is clicked. Tab 0 shows Stage0 but not Stage12.
        Assert.False(Shown("Stage0"));
        Do("MapSelectPanel SetClicked 0");
        Assert.True(Shown("Stage0"));
        Assert.False(Shown("Stage12"));
        Assert.Equal("Easy 1", Text("Stage0Name"));
        Assert.False(Shown("Stage0Lock"));
        Assert.True(Shown("Stage1Lock"));

        Do("MapSelectPanel SetDeactive");
        // SetDeactive slides the panel to x 1050, and SetObjectActive brings it back to 0.
        Assert.Equal(1050, Find<RectTransform>("MapSelectPanel").anchoredPosition.x);
        Do("MapSelectPanel SetObjectActive");
        Assert.Equal(0, Find<RectTransform>("MapSelectPanel").anchoredPosition.x);

        // Writing a record for stage 3 sets the lap count on that stage's panel.
        MapScrollManager.Instance.WriteMyRecord(3, 7);
        Assert.Equal(7, Find<UIMapBtnInfo>("Stage3").lapNum);

        // A locked stage keeps the game in Main, and only the playable Stage0 loads Game.
        Do("Stage1 GoPlay");
        Assert.Equal("Main", Scene);
        Do("Stage0 GoPlay");
        Assert.Equal("Game", Scene);

        // Maps listed in another order: each panel takes its own map's row.
        Start();
        // Start runs a single frame, so the swap happens before the panels are filled. Stage0 must
        // then take the row with id 1.
        var maps = DBManager.Instance.mapdatas;
        (maps[0], maps[1]) = (maps[1], maps[0]);
        Engine.Run(3.1f);
        Assert.Equal(1, Find<UIMapBtnInfo>("Stage0").id);
    }

    [Fact]
    public void AClearedStageUnlocksTheNextOneInItsOwnList()
    {
        ToMain();
        // StarCount is set before saving, so the saved record shows three stars after the restart.
        Find<UIMapBtnInfo>("Stage0").StarCount = 3;
        DBManager.Instance.SavePlayerMapTable(0, 1, 5, 31.5f);
        // Clearing stage 11, the last of tab 0, must not unlock Stage2. Clearing 12 and 24, the
        // first stages of tabs 1 and 2, unlocks stages 13 and 25 in those tabs.
        foreach (int stage in new[] { 11, 12, 24 }) DBManager.Instance.SavePlayerMapTable(stage, 1, 2, 20f);
        ToMain(Save);
        Do("MapSelectPanel SetClicked 0");
        Assert.Equal("LAP 5  STAR 3  31.50  CLEAR", Text("Stage0Record"));
        Assert.True(Find<UIMapBtnInfo>("Stage1").CanPlay);
        Assert.False(Shown("Stage1Lock"));
        Assert.False(Find<UIMapBtnInfo>("Stage2").CanPlay);
        Assert.True(MapScrollManager.Instance.IaddedEasy);
        foreach (int tab in new[] { 1, 2 })
        {
            Do("MapSelectPanel SetClicked " + tab);
            // For tab 1 this is 12 + 1 = 13, and for tab 2 it is 24 + 1 = 25.
            Assert.True(Find<UIMapBtnInfo>("Stage" + (12 * tab + 1)).CanPlay);
        }
    }

    [Fact]
    public void RecordsUpTo34GoToPlaytableAndLaterOnesToPlaytable2()
    {
        ToMain();
        DBManager db = DBManager.Instance;
        // The record for stage 34 goes to index 34 of playtabledatas, and the one for stage 35 to
        // index 0 of playtabledatas2.
        db.SavePlayerMapTable(34, 1, 4, 10f);
        db.SavePlayerMapTable(35, 1, 6, 12f);
        // The new row for map 36 lands at index 35, making 36 rows, and starts with canplay 0.
        db.CreateNewPlayDataTable(36);
        db.ResetDate();
        Assert.Equal(4, DBManager.playtabledatas[34].record);
        Assert.Equal(1, DBManager.playtabledatas[34].clearmap);
        Assert.Equal(6, DBManager.playtabledatas2[0].record);
        Assert.Equal(36, DBManager.playtabledatas.Count);
        Assert.Equal(36, DBManager.playtabledatas[35].mapid);
        Assert.Equal(0, DBManager.playtabledatas[35].canplay);

        ToMain(Save);
        // Stages 34 and 35 both fall under tab 2, since 34 / 12 and 35 / 12 are both 2.
        Do("MapSelectPanel SetClicked 2");
        Assert.Equal("LAP 6  STAR 0  12.00  CLEAR", Text("Stage35Record"));
        Assert.Equal("LAP 4  STAR 0  10.00  CLEAR", Text("Stage34Record"));
    }

    [Fact]
    public void MeterSelectorSnapsLoopsAndFollowsUnlockedMapsOnly()
    {
        ToMain();
        var panel = Find<RectTransform>("MeterPanel");
        Assert.Equal("0", Text("BeforeMeter"));
        Assert.Equal("200", Text("NextMeter"));
        Assert.True(Shown("MeterStartBtn"));
        Assert.Equal(-150, Find<RectTransform>("MeterMap9").anchoredPosition.x);

        // A drag of -740 snaps to the nearest stop at -750. MeterMap9 wraps from -150 to 1350, and
        // the meters change from 0 and 200 to 500 and 700.
        Do("drag MeterMapSelector -740");
        Engine.Run(2);
        Assert.Equal(-750, panel.anchoredPosition.x, 0.5);
        Assert.Equal(1350, Find<RectTransform>("MeterMap9").anchoredPosition.x);
        Assert.Equal("500", Text("BeforeMeter"));
        Assert.Equal("700", Text("NextMeter"));
        Assert.True(Shown("MeterLock"));
        Assert.False(Shown("MeterStartBtn"));
        Assert.Equal(0, Manager._currentlvl);

        // The snapped map 5 is locked, so _currentlvl stays 0 until mapArray[5] is set and
        // SettingMap runs.
        GameManager.mapArray[5] = true;
        Do("MeterMapSelector SettingMap");
        Assert.Equal(5, Manager._currentlvl);
        Assert.True(Shown("MeterStartBtn"));
    }
}
