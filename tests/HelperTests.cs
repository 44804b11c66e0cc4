/*
 * Checks small timed helpers in a race and in the menu: a despawn effect that switches itself off,
 * skid marks that are destroyed some time after their wheel is detached, the promotion list
 * position, and an object that destroys itself after deadTime. Time is advanced with Engine.Run,
 * and "alive" or "gone" is judged with the == null comparison on UnityEngine.Object.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Vehicles.Car;
using Xunit;
using static Play;

public class HelperTests
{
    [Fact]
    public void RaceHelpersRetireEffectsAndLoadAndDropSkidMarks()
    {
        Race(0);
        Engine.FindAny("Car").SetActive(false);
        // Three generated pieces make a DespawnEffect clone appear, and that clone must switch
        // itself off within 1.1 s.
        for (int i = 0; i < 3; i++) Do("NewMapGenerator GenerateMap");
        GameObject effect = Engine.FindAny("DespawnEffect(Clone)");
        Assert.True(effect.activeSelf);
        Engine.Run(1.1f);
        Assert.False(effect.activeSelf);

        GameObject skid = Find<Body>("Car").skidTrailPrefab;
        // The car's skid prefab must be the same object that Resources.Load returns for
        // Skids/Skid.
        Assert.Same(Resources.Load("Skids/Skid"), skid);
        Transform wheel = new GameObject("Wheel").transform;
        wheel.parent = new GameObject("Axle").transform;
        GameObject mark = Object.Instantiate(skid, Vector3.zero, Quaternion.identity);
        mark.transform.parent = wheel;
        // While the wheel has a parent the mark survives 6 s. Once the wheel is detached, it is
        // still there after 4.9 s and destroyed by 5.1 s.
        Engine.Run(6);
        Assert.True(mark != null);
        wheel.parent = null;
        Engine.Run(4.9f);
        Assert.True(mark != null);
        Engine.Run(0.2f);
        Assert.True(mark == null);
    }

    [Fact]
    public void MenuHelpersSlideThePromotionListAndRemoveTimedObjects()
    {
        ToMain();
        Do("CrossPromotion Show");
        // Show moves the promo list to normalizedPosition (0, 1), which in a ScrollRect is its
        // left and top.
        Assert.Equal(new Vector2(0, 1), Find<ScrollRect>("PromoList").normalizedPosition);

        var spark = new GameObject("Spark");
        spark.SetActive(false);
        spark.AddComponent<AutoSuicideNoPooling>().deadTime = 0.5f;
        // The object stays inactive until deadTime is set, so the 0.5 s lifetime runs from this
        // activation: it is alive at 0.46 s and gone by 0.56 s.
        spark.SetActive(true);
        Engine.Run(0.46f);
        Assert.True(spark != null);
        Engine.Run(0.1f);
        Assert.True(spark == null);
    }
}
