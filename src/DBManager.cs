/*
 * Reads the game's tables through two SimpleSQLManager components into static lists, pushes player
 * and car values into GameManager, and writes player progress back. Only the first DBManager
 * survives scene changes, and later copies destroy themselves in Awake. Each time the Main scene
 * loads, OnLevelWasLoaded finds the map panel and reloads the tables. That reload feeds the panel
 * and starts in-app purchase setup, and the save methods later update or insert rows in those same
 * tables.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleSQL;
using Boomlagoon.JSON;

public class DBManager:MonoBehaviour{

    public SimpleSQLManager dbManager;
    /// <summary>
    /// Second database, taken from the component on MT2. playtable2 is read from and written to
    /// this one.
    /// </summary>
    public SimpleSQLManager dbManager2;
    public Transform MT2;
    GameManager gameMng;

    public static DBManager Instance;
    /// <summary>
    /// Car-ownership object parsed from the first data row. LoadData fills it, and OnLevelWasLoaded
    /// serializes it back, so it must already be loaded when SavePlayerData is called there.
    /// </summary>
    public static JSONObject chrArrayJson;

    //맵 스크롤관련
    MapScrollManager _MapSelectPanel;

    [System.Serializable]
    public class MapData
    {
        public int id;
        public string name;
        public int lod;
        public int skyboxindex;
    }

    private static DBManager SQLiteInstance
    {
        get
        {
            return Instance;
        }
    }

    int chrcount;
    int mapcount;

    public MapData[] mapdatas;

    public static List<datas> data;
    public static List<playtable> playtabledatas;
    public static List<playtable2> playtabledatas2;

    public static List<carspeed> carspeeddatas;

    /// <summary>
    /// Static so it outlives scene loads: the first instance sets it, and every later DBManager
    /// destroys itself in Awake.
    /// </summary>
    static bool created = false;

    int arrayIndex;

    void Awake()
    {
        dbManager = GetComponent<SimpleSQLManager>();
        // Both managers are fetched before the duplicate check, so MT2 must be assigned even on a
        // copy that is about to destroy itself.
        dbManager2 = MT2.transform.GetComponent<SimpleSQLManager>();

        if (!created)
        {
            DontDestroyOnLoad(this.gameObject);
            created = true;
        }
        else
        {
            Destroy(this.gameObject);
            return;
        }
        Instance = GetComponent<DBManager>();
        // Needs an object tagged GameManager in the scene where the first DBManager wakes. This
        // reference is not looked up again on later loads.
        gameMng = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
    }

    /// <summary>
    /// On every Main load, reloads all tables into the statics and GameManager. On the first load
    /// of a session (firstMainLoaded false) it also starts BGM and writes the loaded gold, car list and
    /// current car back.
    /// </summary>
    public void OnLevelWasLoaded()
    {
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("Main") )
        {
            //맵 스크롤
            _MapSelectPanel = GameObject.Find("MapSelectPanel").GetComponent<MapScrollManager>();
            _MapSelectPanel.SetDeactive();
            LoadData();
            if (!GameManager.firstMainLoaded)
            {
                LoadData();
                SoundManager.SoundInstance.StartBGM();

                GameManager.firstMainLoaded = true;
                // Writes the just-loaded gold, serialized car list and current car back, with
                // cmcount and admobcount passed as 0.
                SavePlayerData(GameManager.Gold, 0, chrArrayJson.ToString(), 0, gameMng.ChrNum);
            }
            else
            {

            }
        }
    }

    void LoadData()
    {
        data = dbManager.Query<datas> ("SELECT * FROM data");
		playtabledatas = dbManager.Query<playtable> ("SELECT * FROM playtable");
        playtabledatas2 = dbManager2.Query<playtable2> ("SELECT * FROM playtable2");
        carspeeddatas = dbManager.Query<carspeed>("SELECT * FROM carspeed");

        // The four per-car arrays are sized to the carspeed row count, so index j in each matches
        // carspeed row j.
        gameMng._changeSpdValue = new float[carspeeddatas.Count];
        gameMng._changeRotValue = new float[carspeeddatas.Count];
        gameMng._changeSlowValoValue = new float[carspeeddatas.Count];
        gameMng._changeDriftFactorBonus = new float[carspeeddatas.Count];

        // All player state comes from the first data row only, so an empty data table throws here.
        gameMng.ChrNum = data[0].currentchr;
        GameManager.Gold = data[0].gold;
        chrArrayJson = JSONObject.Parse(data[0].chrarray);
        // Reads keys chr0 through chr29, so GameManager.ChrArray needs at least 30 slots; for
        // example, a stored chr3 of true sets ChrArray[3] to true.
        for (int i = 0; i < 30; i++)
        {
            GameManager.ChrArray[i] = chrArrayJson.GetBoolean("chr" + i);
        }
        for (int j = 0; j < carspeeddatas.Count; j++)
        {
            gameMng._changeSpdValue[j] = carspeeddatas[j].speed;
            gameMng._changeRotValue[j] = carspeeddatas[j].rot;
            gameMng._changeSlowValoValue[j] = carspeeddatas[j].slowvalo;
            gameMng._changeDriftFactorBonus[j] = carspeeddatas[j].driftfactor;
        }
        // Relies on _MapSelectPanel having been found in OnLevelWasLoaded before this call.
        _MapSelectPanel.GetDataOnDB(playtabledatas, mapdatas, playtabledatas2);
        IapManager.Instance.Init();

    }

    public void SavePlayerData(int Gold, int cmCount, string chrArray, int admobcount, int chrNum)
    {
        string updateQuery = "UPDATE data SET gold = ?, cmcount = ?, chrarray = ?, admobcount = ?, currentchr = ? WHERE  rowid = ?";
        // Always targets the row with rowid 1, and the arguments bind to the ? placeholders in
        // order.
        dbManager.Execute(updateQuery, Gold, cmCount, chrArray, admobcount, chrNum, 1);
    }

    public void SavePlayerMapTable(int idnum, int clearMap, int highlap, float bestLapTime)
    {
        // Track indices up to 34 live in playtable, and higher ones in playtable2 at idnum minus
        // GameManager.playtable2Offset. The star count always comes from MapScrollManager at idnum,
        // and canplay is copied unchanged.
        if (idnum <= 34)
        {
            playtable newMap = new playtable()
            {
                id = playtabledatas[idnum].id,
                mapid = playtabledatas[idnum].mapid,
                record = highlap,
                canplay = playtabledatas[idnum].canplay,
                clearmap = clearMap,
				starcount = MapScrollManager.Instance.mapListArrays [idnum].StarCount,
                laptime = bestLapTime
            };
            dbManager.UpdateTable(newMap);
        }
        else
        {
            playtable2 newMap = new playtable2()
            {
                id = playtabledatas2[idnum - GameManager.playtable2Offset].id,
                mapid = playtabledatas2[idnum - GameManager.playtable2Offset].mapid,
                record = highlap,
                canplay = playtabledatas2[idnum - GameManager.playtable2Offset].canplay,
                clearmap = clearMap,
				starcount = MapScrollManager.Instance.mapListArrays [idnum].StarCount,
                laptime = bestLapTime
            };
            dbManager2.UpdateTable(newMap);
        }
    }

    /// <summary>
    /// Inserts a locked, unplayed map row whose id and mapid both equal the given id. The in-memory
    /// lists are not refreshed, so playtabledatas lacks this row until LoadData or ResetDate runs.
    /// </summary>
    public void CreateNewPlayDataTable(int id)
    {
        playtable NewMapData = new playtable()
        {
            id = id,
            mapid = id,
            record = 0,
            canplay = 0,
            clearmap = 0,
            starcount = 0,
            laptime = 0.0f

        };
        dbManager.Insert(NewMapData);
    }

    /// <summary>
    /// Re-queries the same four tables into the statics but, unlike LoadData, leaves GameManager,
    /// the map panel and the store untouched.
    /// </summary>
    public void ResetDate()
    {
        data = dbManager.Query<datas>("SELECT * FROM data");
        playtabledatas = dbManager.Query<playtable>("SELECT * FROM playtable");
        playtabledatas2 = dbManager2.Query<playtable2>("SELECT * FROM playtable2");
        carspeeddatas = dbManager.Query<carspeed>("SELECT * FROM carspeed");
    }
}
