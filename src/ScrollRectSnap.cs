/*
 * Runs the car-select carousel. Each frame Update measures every button's horizontal distance to
 * the center marker, moves any button more than 800 units away to the far side by the whole strip
 * length, takes the nearest as the current car, updates the name and type labels, and eases the
 * panel toward it when not dragging. FixedUpdate then shows the play, lock, FB or in-app button
 * for that car. The unlock methods set a ChrArray flag, save the owned-car JSON through DBManager
 * and recount owned cars. bttn and itemCarList are indexed in parallel.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using Boomlagoon.JSON;
using SA.Google.GMS.Games;
using SA.Google.GMS.Games.Achievements;

public class ScrollRectSnap : MonoBehaviour
{
    public GameManager _GameMng;
    public RectTransform panel;
    public Button[] bttn;
    public ShopCarInformation[] itemCarList;
    private ShopCarInformation currentCar;
    public RectTransform center;
    private float[] distance;
    private float[] distRePosition;
    private bool dragging = false;
    private int bttnDistance;
    private int minButtonNum;
    private float minDistance;
    private int bttnLength;
    private float newX;
    private Vector2 newPos;

    public Text nameTxt;
    public Text TypeTxt;
    public Text CountTxt;
    public Button PlayBtn;
    public Image LockBtn;
    public Button FBBtn;
    public Button InAppBtn;
    /// <summary>
    /// Set to this component in Awake; a later instance would overwrite it.
    /// </summary>
    public static ScrollRectSnap Instance;
    private static ScrollRectSnap ScrollInstance { get { return Instance; } }
    [HideInInspector]
    public int TotalCarCount;

    void Awake()
    {
        Instance = GetComponent<ScrollRectSnap>();
        _GameMng = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
    }

    /// <summary>
    /// SetCenter must run before the label checks because it sets currentCar, which is read right
    /// after; each car's SetCarEnable runs first.
    /// </summary>
    void OnEnable()
    {
        for (int i = 0; i < itemCarList.Length; i++)
        {
            itemCarList[i].SetCarEnable();
        }
        SoundManager.SoundInstance.ButtonRinging();
        SetCenter();
        CountCurrentCar();
        if (nameTxt.text != currentCar.name)
        {
            nameTxt.text = "" + currentCar.name;
        }
        if (TypeTxt.text != currentCar.type)
        {
            TypeTxt.text = "" + currentCar.type;
        }
        if (TypeTxt.color != currentCar.myColor)
        {
            TypeTxt.color = currentCar.myColor;
        }
    }

    public void GoPlay()
    {
        //main화면으로 가기버튼
        _GameMng.ChrNum = (int)currentCar.myvalu;
        // The chosen car's enum value becomes ChrNum and is saved together with the current gold
        // and the owned-car JSON.
        DBManager.Instance.SavePlayerData(GameManager.Gold, 0, DBManager.chrArrayJson.ToString(), 0, _GameMng.ChrNum);
    }
    void OnDisable()
    {
        SoundManager.SoundInstance.ButtonRinging();
    }

    public void SetCenter()
    {
        // Offsets the panel by the negative of the car's position so that car lands on the panel
        // origin: a car at x 600 puts the panel at -600. ChrNum must be a valid itemCarList index.
        panel.anchoredPosition = -itemCarList[_GameMng.ChrNum].GetComponent<RectTransform>().anchoredPosition;
        currentCar = itemCarList[_GameMng.ChrNum];
    }

    void Start()
    {
        bttnLength = bttn.Length;
        distance = new float[bttnLength];
        distRePosition = new float[bttnLength];


        // Spacing is taken from the first two buttons and cut to an int, so at least two buttons
        // are needed. Buttons at 0 and 400 give 400, and five buttons make a strip 2000 long.
        bttnDistance = (int)Mathf.Abs(bttn[1].GetComponent<RectTransform>().anchoredPosition.x - bttn[0].GetComponent<RectTransform>().anchoredPosition.x);
    }

    public void CountCurrentCar()
    {

        int cur = 0;
        for (int i = 0; i < itemCarList.Length; i++)
        {
            if (itemCarList[i].isBought == true)
            {
                cur += 1;
            }
        }
        TotalCarCount = cur;
        
        // The total shown is a fixed 30, not itemCarList.Length.
        CountTxt.text =  TotalCarCount + " / 30";
        SocialPlatformManager.Instance.CheckCarAchivement();
    }


    void Update()
    {
        for (int i = 0; i < bttn.Length; i++)
        {

            // Positive when the button is left of the center marker; world positions are used, not
            // anchored ones.
            distRePosition[i] = center.GetComponent<RectTransform>().position.x - bttn[i].GetComponent<RectTransform>().position.x;
            distance[i] = Mathf.Abs(distRePosition[i]);



            // A button more than 800 left of center jumps right by the strip length; with five
            // buttons 400 apart it moves +2000, which keeps the loop endless.
            if (distRePosition[i] > 800)
            {
                float curX = bttn[i].GetComponent<RectTransform>().anchoredPosition.x;
                float curY = bttn[i].GetComponent<RectTransform>().anchoredPosition.y;

                Vector2 newAnchoredPos = new Vector2(curX + (bttnLength * bttnDistance), curY);
                bttn[i].GetComponent<RectTransform>().anchoredPosition = newAnchoredPos;
            }

            if (distRePosition[i] < -800)
            {
                float curX = bttn[i].GetComponent<RectTransform>().anchoredPosition.x;
                float curY = bttn[i].GetComponent<RectTransform>().anchoredPosition.y;

                Vector2 newAnchoredPos = new Vector2(curX - (bttnLength * bttnDistance), curY);
                bttn[i].GetComponent<RectTransform>().anchoredPosition = newAnchoredPos;
            }


        }

        minDistance = Mathf.Min(distance);

        for (int a = 0; a < bttn.Length; a++)
        {
            // On a tie every nearest button gets CurrentCenter true and the last one becomes
            // currentCar; the scroll sound plays only when the car changes.
            if (minDistance == distance[a])
            {
                minButtonNum = a;
                itemCarList[a].CurrentCenter = true;
                if (currentCar != itemCarList[a])
                {
                    currentCar = itemCarList[a];
                    SoundManager.SoundInstance.ScrollRinging();
                }
                if (currentCar.isBought == false)
                {
                    // A car not yet bought hides its name, while its type and color still show.
                    nameTxt.text = "????";
                }
                else
                {
                    nameTxt.text = "" + currentCar.name;
                }
                TypeTxt.text = "" + currentCar.type;
                TypeTxt.color = currentCar.myColor;


            }
            else
            {
                itemCarList[a].CurrentCenter = false;
            }

        }

        if (!dragging)
        {
            LerpToBttn(-bttn[minButtonNum].GetComponent<RectTransform>().anchoredPosition.x);
        }

        

    }

    /// <summary>
    /// A bought car shows play and hides lock, FB and in-app; an unbought one hides play, shows
    /// lock, and shows FB or in-app according to its flags.
    /// </summary>
    void FixedUpdate()
    {
        if (currentCar != null)
        {
            if (currentCar.isBought)
            {
                PlayBtn.gameObject.SetActive(true);
                LockBtn.gameObject.SetActive(false);
                if (currentCar._iamFBCar == false)
                {
                    FBBtn.gameObject.SetActive(false);
                }
                InAppBtn.gameObject.SetActive(false);
                if (currentCar._iamInAppCar == false)
                {
                    InAppBtn.gameObject.SetActive(false);
                }

                FBBtn.gameObject.SetActive(false);
            }
            else
            {
                PlayBtn.gameObject.SetActive(false);
                if (currentCar._iamFBCar)
                {
                    FBBtn.gameObject.SetActive(true);
                }
                else
                {
                    FBBtn.gameObject.SetActive(false);
                }
                if (currentCar._iamInAppCar)
                {
                    InAppBtn.gameObject.SetActive(true);
                }
                else
                {
                    InAppBtn.gameObject.SetActive(false);
                }
                LockBtn.gameObject.SetActive(true);
            }
        }


    }

    void LerpToBttn(float position)
    {
        //Here we use a linear interpolation to smoothly scroll into place once the user has let go of scroll view. The speed
        //of lerping is framerate-independent.
        newX = Mathf.Lerp(panel.anchoredPosition.x, position, Time.deltaTime * 3f);
        newPos = new Vector2(newX, panel.anchoredPosition.y);

        panel.anchoredPosition = newPos;
    }

    //These methods will get called by the event triggers inside the scroll rect, so they can determine whether the player is dragging the scroll view or not.
    public void StartDrag()
    {
        dragging = true;
    }

    public void EndDrag()
    {
        dragging = false;
    }

    public void WinFBCar()
    {
        StartCoroutine(winFBCarCoroutine());
    }

    /// <summary>
    /// Opens a web page, unlocks car 1, rebuilds the whole JSON with a chr key for every ChrArray
    /// slot, and saves it; the single yield leaves all of this in one frame.
    /// </summary>
    IEnumerator winFBCarCoroutine()
    {
        SoundManager.SoundInstance.ButtonRinging();
        Application.OpenURL("https://www.facebook.com/examplestudio/");
        GameManager.ChrArray[1] = true;

        JSONObject json = new JSONObject();
        for (int i = 0; i < GameManager.ChrArray.Length; i++)
        {
            json.Add("chr" + i, GameManager.ChrArray[i]);
        }

        DBManager.chrArrayJson.Clear();
        DBManager.chrArrayJson = json;
        DBManager.Instance.SavePlayerData(GameManager.Gold, 0, DBManager.chrArrayJson.ToString(), 0, _GameMng.ChrNum);
        itemCarList[1].isBought = true;
        itemCarList[1].SetVisible();
        json = null;
        CountCurrentCar();
        yield return null;
    }

    public IEnumerator purchaseInAppCar()
    {
        SoundManager.SoundInstance.AfterGetCar();
        SoundManager.SoundInstance.ButtonRinging();
        // The in-app car is the last ChrArray slot, so itemCarList needs an entry at that same
        // index.
        GameManager.ChrArray[GameManager.ChrArray.Length - 1] = true;

        JSONObject json = new JSONObject();
        for (int i = 0; i < GameManager.ChrArray.Length; i++)
        {
            json.Add("chr" + i, GameManager.ChrArray[i]);
        }
        DBManager.chrArrayJson.Clear();
        DBManager.chrArrayJson = json;
        DBManager.Instance.SavePlayerData(GameManager.Gold, 0, DBManager.chrArrayJson.ToString(), 0, _GameMng.ChrNum);
        InAppBtn.gameObject.SetActive(false);
        itemCarList[GameManager.ChrArray.Length - 1].isBought = true;
        itemCarList[GameManager.ChrArray.Length - 1].SetVisible();
        json = null;
        CountCurrentCar();
        yield return null;
    }

    /// <summary>
    /// Adds one key to the existing JSON instead of rebuilding it, and leaves itemCarList and the
    /// car count untouched.
    /// </summary>
    public void WinNewCar(int num)
    {
        GameManager.ChrArray[num] = true;
        DBManager.chrArrayJson.Add("chr" + num, true);
        DBManager.Instance.SavePlayerData(GameManager.Gold, 0, DBManager.chrArrayJson.ToString(), 0, _GameMng.ChrNum);
    }
}
