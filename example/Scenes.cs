// The game's three scenes, built in code from its own classes as Unity's scene files would set them
// up, with blank placeholders for art and sound: Loading, Main and the race ("Game").
using System.Collections.Generic;
using System.Reflection;
using EZ_Pooling;
using SimpleSQL;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Vehicles.Car;

/// <summary>
/// Each scene is a method that builds its objects in code; Loading must build first, because Keep
/// depends on the kept root it sets.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Stage index j splits into difficulty j / 12 and stage number j % 12 + 1, so j = 25 gives
    /// "Hard 2". CarCount matches the 30 slots of GameManager.ChrArray, and MeterMapCount matches
    /// the 10 of GameManager.mapArray.
    /// </summary>
    public const int StageCount = 36, CarCount = 30, MeterMapCount = 10;
    static readonly string[] Difficulties = { "Easy", "Normal", "Hard" };
    /// <summary>
    /// Types cycle with the car index i % 3, so car 4 is RARE; the garage and the drawn bodies use
    /// the same cycle and agree for any index.
    /// </summary>
    static readonly string[] CarTypes = { "NORMAL", "RARE", "UNIQUE" };

    public static void Register()
    {
        Engine.RegisterScene("Loading", Loading);
        Engine.RegisterScene("Main", MainMenu);
        Engine.RegisterScene("Game", Race);
    }

    /// <summary>
    /// The parent is set before localPosition, so the offset counts from the parent; a null parent
    /// leaves the object at the scene root.
    /// </summary>
    static GameObject Go(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static T Add<T>(string name, Transform parent = null, float x = 0, float y = 0) where T : Component =>
        Go(name, parent, x, y).AddComponent<T>();

    /// <summary>
    /// The text defaults to empty, and Program.Screen skips empty texts, so a label stays off the
    /// screen until code fills it.
    /// </summary>
    static Text Label(string name, Transform parent, string text = "")
    {
        Text label = Add<Text>(name, parent);
        label.text = text;
        return label;
    }

    // The managers kept across scenes sit under one root that DonDestroyObject keeps.
    static Transform kept;

    /// <summary>
    /// Only valid after Loading has set kept; before that the parent is null and the object would
    /// land at the scene root instead of under the kept root.
    /// </summary>
    static GameObject Keep(string name) => Go(name, kept);

    /// <summary>
    /// Returns the same object so that hiding can wrap a constructor inline; it stays off
    /// Program.Screen until a command such as "Garage SetActive true" shows it.
    /// </summary>
    static GameObject Hidden(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    static void Loading()
    {
        // Set first, so every later Keep call parents under this root; objects made with Go
        // instead, such as DBManager and IapManager, sit outside it.
        kept = Add<DonDestroyObject>("Managers").transform;
        GameObject gameManager = Keep("GameManager");
        // _UIObjects.SetADSCallback finds the GameManager by this tag, so the tag must match.
        gameManager.tag = "GameManager";
        gameManager.AddComponent<GameManager>();

        GameObject db = Go("DBManager");
        db.AddComponent<SimpleSQLManager>().databaseName = "PlayerData";
        GameObject mt2 = Go("MT2", db.transform);
        // The second database, PlayerData2, lives on the child MT2, and DBManager is handed that
        // child beside its own PlayerData manager.
        mt2.AddComponent<SimpleSQLManager>().databaseName = "PlayerData2";
        DBManager dbManager = db.AddComponent<DBManager>();
        dbManager.MT2 = mt2.transform;
        dbManager.mapdatas = new DBManager.MapData[StageCount];
        // lod and skyboxindex both follow the difficulty j / 12, so they stay within 0–2, the
        // range of the three skies that Race builds; j = 13 gives "Normal 2" with both set to 1.
        for (int j = 0; j < StageCount; j++)
            dbManager.mapdatas[j] = new DBManager.MapData { id = j, name = Difficulties[j / 12] + " " + (j % 12 + 1), lod = j / 12, skyboxindex = j / 12 };

        Go("IapManager").AddComponent<IapManager>();

        GameObject sound = Keep("SoundManager");
        SoundManager soundManager = sound.AddComponent<SoundManager>();
        // Music plays from a source on the manager's own object and effects from a second source
        // on the child "Effects"; the clips are named placeholders.
        soundManager.bgmAudio = sound.AddComponent<AudioSource>();
        soundManager.effectAudio = Go("Effects", sound.transform).AddComponent<AudioSource>();
        soundManager.getCarClip = new AudioClip { name = "GetCar" };
        soundManager.coinClip = new AudioClip { name = "Coin" };
        soundManager.buttonClip = new AudioClip { name = "Button" };
        soundManager.scrollClip = new AudioClip { name = "Scroll" };

        GameObject analytics = Go("AnalyticsManager");
        analytics.AddComponent<AnalyticsManager>().googleAnalytics = analytics.AddComponent<GoogleAnalyticsV3>();
        Keep("ADSManager").AddComponent<ADSManager>();
        Keep("SceneChangeManager").AddComponent<SceneChangeManager>();
        Keep("SocialPlatformManager").AddComponent<SocialPlatformManager>();
        Go("LoadingScene").AddComponent<LoadingScene>();
        Label("LoadingText", null, "LOADING...");
    }

    /// <summary>
    /// Builds the thirty bodies; whatever Engine.Asset returns for each is stored, and the one
    /// array goes to both the menu car and the car draw.
    /// </summary>
    static Transform[] CarPrefabs()
    {
        var cars = new Transform[CarCount];
        for (int i = 0; i < CarCount; i++)
        {
            ShopBodys body = Add<ShopBodys>("Car" + i);
            // ShopBodys declares its own name field, so this sets the name that the draw shows,
            // "Car 4" for i = 4, while the object itself stays "Car4".
            body.name = "Car " + i;
            body.UniqueName = CarTypes[i % 3];
            cars[i] = Engine.Asset(body.transform);
        }
        return cars;
    }

    static void MainMenu()
    {
        Transform canvas = Go("Canvas").transform;
        Add<CoinTextPos>("GoldLabel", canvas).image = Add<Image>("GoldImage", canvas);

        // Stage select: a tab a difficulty, each with a list of twelve stage panels.
        MapScrollManager maps = Add<MapScrollManager>("MapSelectPanel", canvas);
        maps.CLicked = Go("CLicked", maps.transform).transform;
        maps.notCLicked = Go("notCLicked", maps.transform).transform;
        maps.Panels = new GameObject[3];
        maps.willOffScrollviewPanels = new GameObject[3];
        maps.scrollPanelRectY = new RectTransform[3];
        maps.mapListArrays = new UIMapBtnInfo[StageCount];
        var lists = new List<UIMapBtnInfo>[] { new List<UIMapBtnInfo>(), new List<UIMapBtnInfo>(), new List<UIMapBtnInfo>() };
        for (int d = 0; d < 3; d++)
        {
            maps.Panels[d] = Go(Difficulties[d] + "Tab", maps.notCLicked);
            Label(Difficulties[d] + "TabText", maps.Panels[d].transform, Difficulties[d].ToUpper());
            maps.willOffScrollviewPanels[d] = Go(Difficulties[d] + "List", maps.transform);
            maps.scrollPanelRectY[d] = (RectTransform)Go(Difficulties[d] + "Content", maps.willOffScrollviewPanels[d].transform).transform;
        }
        for (int j = 0; j < StageCount; j++)
        {
            // Stage j goes into list j / 12 at y = -200 * (j % 12), so the panels run downward 200
            // apart; stage 14 lands in the Normal list at y -400.
            UIMapBtnInfo stage = Add<UIMapBtnInfo>("Stage" + j, maps.scrollPanelRectY[j / 12], 0, -200 * (j % 12));
            stage.nameTxt = Label("Stage" + j + "Name", stage.transform);
            stage.recordTxt = Label("Stage" + j + "Record", stage.transform);
            // The lock is a LOCKED label; UIMapBtnInfo.SetMapInfo shows it only when the stage
            // can't be played.
            stage.lockImage = Label("Stage" + j + "Lock", stage.transform, "LOCKED").gameObject;
            maps.mapListArrays[j] = stage;
            lists[j / 12].Add(stage);
        }
        maps.easyPanels = lists[0].ToArray();
        maps.normalPanels = lists[1].ToArray();
        maps.hardPanels = lists[2].ToArray();

        // Meter map selector: ten maps 150 apart, snapping to the centre; the loop turns within 800.
        MapScrollRect meter = Add<MapScrollRect>("MeterMapSelector", canvas, 0, 600);
        meter.center = (RectTransform)Go("MeterCenter", meter.transform).transform;
        meter.panel = (RectTransform)Go("MeterPanel", meter.transform).transform;
        // The ScrollRect's content is the panel, so Program's drag command shifts the panel; "drag
        // MeterMapSelector 150" moves it by one map spacing.
        meter.gameObject.AddComponent<ScrollRect>().content = meter.panel;
        meter._MapList = new Image[MeterMapCount];
        meter._mapStatsList = new MapStats[MeterMapCount];
        for (int i = 0; i < MeterMapCount; i++)
        {
            meter._MapList[i] = Add<Image>("MeterMap" + i, meter.panel, 150 * i);
            MapStats stats = meter._MapList[i].gameObject.AddComponent<MapStats>();
            stats.name = "Map " + i;
            stats.Lv = i;
            // Meter goals rise by 100 a map, from 100 for map 0 to 1000 for map 9.
            stats.myMeter = 100 * (i + 1);
            stats.myvalu = (MapStats.myvalue)i;
            meter._mapStatsList[i] = stats;
        }
        meter.beforeMeterTxt = Label("BeforeMeter", meter.transform);
        meter.nextMeterTxt = Label("NextMeter", meter.transform);
        meter._startBtn = Add<Button>("MeterStartBtn", meter.transform);
        meter._lockBtn = Add<Image>("MeterLock", meter.transform);
        Label("MeterLockText", meter._lockBtn.transform, "LOCKED");

        // Garage: thirty cars 50 apart; car 1 is the promo car, the last the coin car.
        ScrollRectSnap garage = Hidden(Go("Garage", canvas)).AddComponent<ScrollRectSnap>();
        garage.center = (RectTransform)Go("GarageCenter", garage.transform).transform;
        garage.panel = (RectTransform)Go("GaragePanel", garage.transform).transform;
        garage.gameObject.AddComponent<ScrollRect>().content = garage.panel;
        garage.bttn = new Button[CarCount];
        garage.itemCarList = new ShopCarInformation[CarCount];
        for (int i = 0; i < CarCount; i++)
        {
            garage.bttn[i] = Add<Button>("CarBtn" + i, garage.panel, 50 * i);
            ShopCarInformation car = garage.bttn[i].gameObject.AddComponent<ShopCarInformation>();
            car.name = "Car " + i;
            car.type = CarTypes[i % 3];
            // The green channel falls with the type: 1 for NORMAL, 0.6 for RARE and 0.2 for
            // UNIQUE, from yellow toward red.
            car.myColor = new Color(1, 1 - (i % 3) * 0.4f, 0);
            car.myvalu = i;
            car._iamFBCar = i == 1;
            // Only car 29 is the in-app car; it is also the index that GameManager.ChrNum treats
            // as ChrArray.Length - 1, which turns coin-car mode on.
            car._iamInAppCar = i == CarCount - 1;
            // The image is on the button object itself, so the colour that SetVisible picks shows
            // on the button.
            car.carImage = garage.bttn[i].gameObject.AddComponent<Image>();
            garage.itemCarList[i] = car;
        }
        garage.nameTxt = Label("CarName", garage.transform);
        garage.TypeTxt = Label("CarType", garage.transform);
        garage.CountTxt = Label("CarCount", garage.transform);
        garage.PlayBtn = Add<Button>("PlayBtn", garage.transform);
        garage.LockBtn = Add<Image>("LockBtn", garage.transform);
        Label("LockText", garage.LockBtn.transform, "LOCKED");
        garage.FBBtn = Add<Button>("FBBtn", garage.transform);
        garage.InAppBtn = Add<Button>("InAppBtn", garage.transform);

        Transform[] cars = CarPrefabs();
        MainBodySpawnManager menuCar = Add<MainBodySpawnManager>("MenuCar");
        menuCar.mainBodys = cars;
        menuCar.parent = Go("MenuCarStand");

        // Car draw.
        GachaManager gacha = Add<GachaManager>("Gacha", canvas);
        gacha.gameObject.AddComponent<Animator>();
        gacha.NewCarArrays = cars;
        gacha.parent = Go("GachaStand");
        gacha.btn = Add<Button>("DrawBtn", gacha.transform);
        gacha.PurchaseBtn = Add<Button>("GachaPurchaseBtn", gacha.transform).gameObject;
        gacha.NameTxt = Label("DrawnName", gacha.transform);
        gacha.UniqueTxt = Label("DrawnUnique", gacha.transform);

        // Shop: its buttons call IapManager (kept from Loading).
        _UIManager shop = Add<_UIManager>("Shop", canvas);
        foreach (string buy in new[] { "Buy5000CRYSTAL", "Buy15000CRYSTAL", "Buy33000CRYSTAL", "BuyCoinCAR", "RestorePurchases" }) Add<Button>(buy, shop.transform);
        // The three shop panels start hidden; _UIManager's InappCallBackCoins,
        // InappCallBackCoinCar and SuccessInAppPurchase turn them on.
        shop.coinsLoading = Hidden(Label("CoinsLoading", shop.transform, "PURCHASING...").gameObject);
        shop.coinCarLoading = Hidden(Label("CoinCarLoading", shop.transform, "PURCHASING...").gameObject);
        shop.successPanel = Hidden(Label("PurchaseSuccess", shop.transform, "THANK YOU!").gameObject);

        // Cross promotion list.
        Percent.CrossPromotion promotion = Add<Percent.CrossPromotion>("CrossPromotion", canvas);
        GameObject promoList = Go("PromoList", canvas);
        promoList.AddComponent<ScrollRect>().normalizedPosition = new Vector2(0.5f, 0.5f);
        promoList.AddComponent<Percent.View.SlideToFirst>().crossPromotion = promotion;
    }

    /// <summary>
    /// One track piece per map: its rotation value cycles with map % 4, so map 6 gets value 2. The
    /// end attach point sits at z 30, and the three coin positions sit at z 10, 15 and 20.
    /// </summary>
    static GameObject TrackPiece(int map)
    {
        _Track track = Add<_Track>("Track" + map);
        track.gameObject.AddComponent<Animator>();
        track.myRotValue = (_Track.rot)(map % 4);
        track._endAttachPoint = Go("EndAttachPoint", track.transform, 0, 0, 30).transform;
        track.coinPositions = new Transform[3];
        for (int i = 0; i < 3; i++) track.coinPositions[i] = Go("CoinPos" + i, track.transform, 0, 0, 10 + 5 * i).transform;
        track.myCoinLists = new List<Transform>();
        return Engine.Asset(track.gameObject);
    }

    static void Race()
    {
        // Registers one track resource per stage index, "Track/TrackNum0" to "Track/TrackNum35",
        // the same range as the stage panels.
        for (int map = 0; map < StageCount; map++) Engine.AddResource("Track/TrackNum" + map, TrackPiece(map));

        GameObject skid = Go("SkidTrail");
        // m_PersistTime is private, so reflection sets it to 5; if the field were absent, GetField
        // would return null and SetValue would throw.
        typeof(SkidTrail).GetField("m_PersistTime", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(skid.AddComponent<SkidTrail>(), 5f);
        Engine.AddResource("Skids/Skid", skid);

        Coin coin = Add<Coin>("Coin");
        coin.myCost = 10;
        coin.gameObject.layer = LayerMask.NameToLayer("Coin");
        coin.gameObject.AddComponent<BoxCollider>();
        coin.gameObject.AddComponent<AutoRotation>().yy = 180;
        Engine.Asset(coin.gameObject);
        AutoSuicide despawnEffect = Add<AutoSuicide>("DespawnEffect");
        despawnEffect.deadTime = 1;
        Engine.Asset(despawnEffect.gameObject);

        Transform canvas = Go("Canvas").transform;
        // Only the game panel gets a tutorial and only the dead panel gets the two buttons, so
        // ShowTutorial needs the game panel and OffInAPPBtn the dead panel; the other fields stay
        // null.
        _UIObjects gamePanel = Add<_UIObjects>("GamePanel", canvas);
        gamePanel.tutorial = Hidden(Label("Tutorial", gamePanel.transform, "TAP TO DRIFT").gameObject);
        _UIObjects deadPanel = Hidden(Go("2_DeadPanel", canvas)).AddComponent<_UIObjects>();
        deadPanel.ADSButton = Add<Button>("ADSButton", deadPanel.transform);
        deadPanel.InAppBtn = Add<Button>("DeadInAppBtn", deadPanel.transform);

        LvlUpImage banner = Add<LvlUpImage>("LapBanner", canvas);
        banner.myani = banner.gameObject.AddComponent<Animator>();
        banner.starAni = Add<Animator>("LapStars", banner.transform);
        banner.LabText = Label("LapText", banner.transform);

        NewMapGenerator generator = Add<NewMapGenerator>("NewMapGenerator");
        generator.gamepanel = gamePanel;
        // GameManager.RespawnPlayer moves the car to this checkpoint's position, read through
        // NewMapGenerator.mapInstance.
        generator.checkPointObj = Add<CheckPoint>("CheckPoint");
        generator.coin = coin.transform;
        generator.despawnParticle = despawnEffect.transform;
        generator.trackParent = Go("TrackParent").transform;
        generator.skyboxArray = new Material[3];
        for (int i = 0; i < 3; i++) generator.skyboxArray[i] = new Material { name = Difficulties[i] + "Sky" };

        GameObject car = Go("Car", null, 0, 0, -7);
        // GameManager.RespawnPlayer finds the car by the tag "Player" and zeroes the velocity of
        // the Rigidbody added just below.
        car.tag = "Player";
        car.layer = LayerMask.NameToLayer("Player");
        car.AddComponent<Rigidbody>();
        car.AddComponent<BoxCollider>().size = new Vector3(2, 5, 4);
        car.AddComponent<Body>().skidname = "Skid";
        car.AddComponent<_PlayerMove>();
        GameObject body = Go("PlayerBody", car.transform);
        body.layer = LayerMask.NameToLayer("PlayerBody");
        // The body child's 8 by 6 by 8 box is wider than the car's 2 by 5 by 4 box and sits on its
        // own layer, PlayerBody.
        body.AddComponent<BoxCollider>().size = new Vector3(8, 6, 8);

        CoinCarTriggerRange range = Add<CoinCarTriggerRange>("CoinCarRange");
        range.gameObject.layer = LayerMask.NameToLayer("PlayerBody");
        range.playerObj = car;
        range.coll = range.gameObject.AddComponent<BoxCollider>();
        range.coll.size = new Vector3(30, 10, 30);
    }
}
