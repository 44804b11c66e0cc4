/*
 * Fills the level-select buttons for three difficulty tabs from database rows and unlocks them in
 * sequence when a tab is opened. GetDataOnDB walks the map list, matches each map to its play rows
 * and hands each match to SetData on the next free easy, normal or hard panel, chosen by the map's
 * lod. SetClicked moves the chosen tab under CLicked, shows its scroll view and calls
 * SetSetCanPlay, which refreshes each panel and opens the one after any cleared map. The Iadded
 * flags make that unlock pass run once per tab after Awake, so rows loaded after a tab was first
 * opened are not chained again.
 */
using UnityEngine;
using UnityEngine.UI;


public class MapScrollManager : MonoBehaviour {

    public GameObject[] willOffScrollviewPanels;
    /// <summary>
    /// Searched by id in WriteMyRecord; only the first match is updated.
    /// </summary>
    public UIMapBtnInfo[] mapListArrays;

    public UIMapBtnInfo[] easyPanels;
    public UIMapBtnInfo[] normalPanels;
    public UIMapBtnInfo[] hardPanels;
    /// <summary>
    /// Next free panel slot for each difficulty; reset at the start of every GetDataOnDB so a
    /// reload refills from slot 0.
    /// </summary>
    int easynum;
    int nornum;
    int hardnum;

    public Transform notCLicked;
    public Transform CLicked;

    public GameObject[] Panels;
    public RectTransform[] scrollPanelRectY;
    public static MapScrollManager Instance;

    /// <summary>
    /// Scroll content start positions applied in SetClicked: the long value for tab 0, the other
    /// for every other tab.
    /// </summary>
    Vector2 panelSpringPos = new Vector2(0, -2000);
    Vector2 panelSpringPosLong = new Vector2(0 , -1200);

    /// <summary>
    /// Set once the unlock pass for that difficulty has run; only Awake clears them.
    /// </summary>
    public bool IaddedEasy;
    public bool IaddedNormal;
    public bool IaddedHard;

    static MapScrollManager MapInstance { get { return Instance; } }
    // Use this for initialization
   

	void Awake () {
        // The scroll views start hidden so that none shows until SetClicked picks a tab.
        Instance = GetComponent<MapScrollManager>();

        IaddedEasy = false;
        IaddedNormal = false;
        IaddedHard = false;

        for (int i = 0; i < willOffScrollviewPanels.Length; i++) {
            willOffScrollviewPanels[i].SetActive(false);
        }



	}

    /// <summary>
    /// num 0, 1 and 2 pick easy, normal and hard; other values do nothing. A cleared panel opens
    /// the next one, and that CanPlay is set before the loop reaches the next panel and calls its
    /// SetMapInfo. Example: easy panels cleared, cleared, not cleared, locked leave panels 1 and 2
    /// playable and panel 3 as it was.
    /// </summary>
    public void SetSetCanPlay(int num)
    {
        if (num == 0)
        {
            if (IaddedEasy == false)
            {
                for (int i = 0; i < easyPanels.Length; i++)
                {
                    easyPanels[i].SetMapInfo();
                    if (easyPanels[i].ClearMap)
                    {
                        // The bounds check keeps the last panel from reaching past the array; a
                        // null slot breaks the chain only at that point.
                        if (i + 1 < easyPanels.Length && easyPanels[i + 1] != null)
                        {
                            easyPanels[i + 1].CanPlay = true;
                        }
                    }
                }
                IaddedEasy = true;
            }
        }
        else if (num == 1)
        {
            if (IaddedNormal == false)
            {
                for (int i = 0; i < normalPanels.Length; i++)
                {
                    normalPanels[i].SetMapInfo();
                    if (normalPanels[i].ClearMap)
                    {
                        if (i + 1 < normalPanels.Length && normalPanels[i + 1] != null)
                        {
                            normalPanels[i + 1].CanPlay = true;
                        }
                    }
                }
                IaddedNormal = true;
            }
        }
        else if (num == 2)
        {
            if (IaddedHard == false)
            {
                for (int i = 0; i < hardPanels.Length; i++)
                {
                    hardPanels[i].SetMapInfo();
                    if (hardPanels[i].ClearMap)
                    {
                        if (i + 1 < hardPanels.Length && hardPanels[i + 1] != null)
                        {
                            hardPanels[i + 1].CanPlay = true;
                        }
                    }
                }
                IaddedHard = true;
            }
        }
        
    }


    /// <summary>
    /// Rows are matched by mapid for every map, so two play rows with the same mapid fill two
    /// panels. Each panel array must be at least as long as the number of matches for its lod.
    /// Example: maps with lod 0, 1, 0 fill easyPanels[0], normalPanels[0], easyPanels[1].
    /// </summary>
    public void GetDataOnDB(System.Collections.Generic.List<playtable> playtable  , DBManager.MapData[] maptable ,System.Collections.Generic.List<playtable2> playtable2)
    {
        easynum = 0;
        nornum = 0;
        hardnum = 0;
 
        for (int j = 0; j < maptable.Length; j++)
        {
            // Maps at index 0 to 34 take their results from playtable, all later maps from
            // playtable2.
            if (j <= 34)
            {
                for ( int i = 0; i < playtable.Count; i++)
                {
                    if (maptable[j].id == playtable[i].mapid)
                    {
                        // A lod outside 0 to 2 matches no case, so that row fills no panel and no
                        // counter advances.
                        switch (maptable[j].lod)
                        {
                            case 0:
                                SetData(easyPanels[easynum], playtable[i].record, playtable[i].starcount, playtable[i].canplay, playtable[i].clearmap, playtable[i].mapid, maptable[j].name, playtable[i].laptime);
                                easynum++;
                                break;
                            case 1:
                                SetData(normalPanels[nornum], playtable[i].record, playtable[i].starcount, playtable[i].canplay, playtable[i].clearmap, playtable[i].mapid, maptable[j].name, playtable[i].laptime);
                                nornum++;
                                break;
                            case 2:
                                SetData(hardPanels[hardnum], playtable[i].record, playtable[i].starcount, playtable[i].canplay, playtable[i].clearmap, playtable[i].mapid, maptable[j].name, playtable[i].laptime);
                                hardnum++;
                                break;
                        }
                    }
                }
            }else
            {
                for (int i = 0; i < playtable2.Count; i++)
                {
                    if (maptable[j].id == playtable2[i].mapid)
                    {
                        switch (maptable[j].lod)
                        {
                            case 0:
                                SetData(easyPanels[easynum], playtable2[i].record, playtable2[i].starcount, playtable2[i].canplay, playtable2[i].clearmap, playtable2[i].mapid, maptable[j].name, playtable2[i].laptime);
                                easynum++;
                                break;
                            case 1:
                                SetData(normalPanels[nornum], playtable2[i].record, playtable2[i].starcount, playtable2[i].canplay, playtable2[i].clearmap,playtable2[i].mapid, maptable[j].name, playtable2[i].laptime);
                                nornum++;
                                break;
                            case 2:
                                SetData(hardPanels[hardnum], playtable2[i].record, playtable2[i].starcount, playtable2[i].canplay, playtable2[i].clearmap, playtable2[i].mapid, maptable[j].name, playtable2[i].laptime);
                                hardnum++;
                                break;
                        }
                    }
                }
            }
        }

    }
   

    /// <summary>
    /// The int flags become bools: 0 gives false, any other value gives true.
    /// </summary>
    public void SetData(UIMapBtnInfo panel, int lapNum, int starCount, int canPlay, int clearMap , int id , string name , float laptime)
    {
        panel.lapNum = lapNum;
        panel.StarCount = starCount;
        panel.id = id;
        panel.mapName = name;
        panel.lapTime = laptime;
        if (canPlay == 0)
        {
            panel.CanPlay = false;
        }
        else
        {
            panel.CanPlay = true;
        }

        if (clearMap == 0)
        {
            panel.ClearMap = false;
        }else
        {
            panel.ClearMap = true;
        }
        
        
    }

    /// <summary>
    /// Panels, scrollPanelRectY and willOffScrollviewPanels are indexed in parallel and must each
    /// hold at least Panels.Length entries. The tab index also goes to SetSetCanPlay, so tabs 0 to
    /// 2 map to easy, normal and hard. Every other tab is moved under notCLicked and hidden.
    /// </summary>
    public void SetClicked(int num)
    {
        SoundManager.SoundInstance.ButtonRinging();

        for (int i = 0; i < Panels.Length; i++)
        {
            if (i == num) {
                Panels[i].transform.SetParent(CLicked.transform);
                if (i ==0)
                {
                    scrollPanelRectY[i].anchoredPosition = panelSpringPosLong; 
                }else
                {
                    scrollPanelRectY[i].anchoredPosition = panelSpringPos;
                }
                willOffScrollviewPanels[i].SetActive(true);
                SetSetCanPlay(i);
            }else
            {
                Panels[i].transform.SetParent(notCLicked.transform);
                willOffScrollviewPanels[i].SetActive(false);

            }
        }
    }

    /// <summary>
    /// With no matching id nothing changes.
    /// </summary>
    public void WriteMyRecord(int id , int LabCount)
    {
        for (int i = 0; i < mapListArrays.Length; i++)
        {
            if (mapListArrays[i].id == id)
            {
                mapListArrays[i].lapNum = LabCount;
                break;
            }
        }
    }

    /// <summary>
    /// The panel is moved 1050 units right instead of deactivated, so the object and its flags stay
    /// as they are; SetObjectActive moves it back to the origin.
    /// </summary>
    public void SetDeactive()
    {
        gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(1050, 0);

    }

    public void SetObjectActive()
    {
        gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);

    }

}
