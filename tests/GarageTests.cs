/*
 * Drives the garage, the promo and won cars, and the gold draw through command lines sent with Do,
 * then checks labels, button visibility and saved fields through the Play helpers. Each test
 * starts with ToMain, which uses a save in a new temporary folder. Persistence is proved with
 * ToMain(Save): static fields are reset to their first-run values and the game restarts from
 * Loading on the same folder, so only what was written to disk survives.
 */
using System.Collections.Generic;
using System.Linq;
using SA.Google.GMS.Games.Achievements;
using UnityEngine;
using Xunit;
using static Play;

public class GarageTests
{
    [Fact]
    public void GarageShowsOwnedAndHiddenCarsAndGoPlaySavesTheChoice()
    {
        ToMain();
        // The static is set before the garage is shown, so the count and the collector achievement
        // step both read 2 when it opens.
        GameManager.ChrArray[2] = true;
        Do("Garage SetActive true");
        Assert.Equal("2 / 30", Text("CarCount"));
        Assert.Equal(2, AchievementsClient.steps["achievement_car_collector"]);
        Assert.Equal("Car 0", Text("CarName"));
        Assert.True(Shown("PlayBtn"));

        // After this drag the selected car is not owned, so its name is masked and the unlock
        // buttons replace PlayBtn.
        Do("drag Garage -50");
        Assert.Equal("????", Text("CarName"));
        Assert.Equal("RARE", Text("CarType"));
        Assert.True(Shown("FBBtn"));
        Assert.True(Shown("LockBtn"));
        Assert.False(Shown("PlayBtn"));

        Do("drag Garage 100");
        Assert.True(Shown("InAppBtn"));
        Assert.False(Shown("FBBtn"));

        // At this offset the owned car 2 is selected and PlayBtn is back, so GoPlay below picks
        // car 2.
        Do("drag Garage -150");
        Assert.Equal("Car 2", Text("CarName"));
        Assert.True(Shown("PlayBtn"));
        Do("Garage GoPlay");

        // Statics are wiped by the restart, so ChrNum 2 here can only come from the save.
        ToMain(Save);
        Assert.Equal(2, Manager.ChrNum);
        GameObject menuCar = Find<MainBodySpawnManager>("MenuCar").currentBody;
        Assert.Equal("Car2(Clone)", menuCar.name);
        Quaternion turned = menuCar.transform.localRotation;
        // Half a second of frames must change the menu car's local rotation, which shows that it
        // turns by itself.
        Engine.Run(0.5f);
        Assert.NotEqual(turned, menuCar.transform.localRotation);
    }

    [Fact]
    public void PromoAndWonCarsAreUnlockedAndSaved()
    {
        ToMain();
        Do("Garage SetActive true");
        // After WinFBCar, car 1 shows as bought and the count reads 2 / 30.
        Do("Garage WinFBCar");
        Assert.True(Find<ShopCarInformation>("CarBtn1").isBought);
        Assert.Equal("2 / 30", Text("CarCount"));
        // Called on the component directly rather than through a Do line. Car 7 must then appear
        // as owned after the restart.
        Find<ScrollRectSnap>("Garage").WinNewCar(7);

        ToMain(Save);
        Assert.True(GameManager.ChrArray[1]);
        Assert.True(GameManager.ChrArray[7]);
    }

    [Fact]
    public void DrawNeedsAndTakesThousandGoldAndSavesTheDrawnCar()
    {
        ToMain();
        // One gold short of the 1000 needed: the draw is refused, gold is unchanged and the Gacha
        // animator gets no state.
        GameManager.Gold = 999;
        Do("Gacha GachaGetCarAnima");
        Assert.False(Shown("DrawBtn"));
        Assert.Equal(999, (int)GameManager.Gold);
        Assert.Null(Find<Animator>("Gacha").stateName);

        GameManager.Gold = 1000;
        // A frame is needed for DrawBtn to react to the new gold before it is checked.
        Engine.Frame();
        Assert.True(Shown("DrawBtn"));
        Do("Gacha GachaGetCarAnima");
        Assert.Equal(0, (int)GameManager.Gold);
        Assert.Equal("GachaGetCar", Find<Animator>("Gacha").stateName);
        // The drawn car becomes ChrNum. After 0.3 s, DrawnName reads "Car " followed by that
        // number.
        Do("Gacha GetRandomCar");
        Engine.Run(0.3f);
        int car = Manager.ChrNum;
        Assert.Equal("Car " + car, Text("DrawnName"));

        ToMain(Save);
        Assert.Equal(car, Manager.ChrNum);
        Assert.True(GameManager.ChrArray[car]);
    }

    [Fact]
    public void DrawsComeFromTheThirdCarToTheOneBeforeTheLast()
    {
        ToMain();
        var drawn = new HashSet<int>();
        // 300 draws are made so that both ends of the range appear.
        for (int i = 0; i < 300; i++)
        {
            Do("Gacha GetRandomCar");
            // Substring(4) drops the four characters "Car ", so "Car 17" gives 17.
            drawn.Add(int.Parse(Text("DrawnName").Substring(4)));
        }
        Assert.Equal(2, drawn.Min());
        Assert.Equal(28, drawn.Max());
    }
}
