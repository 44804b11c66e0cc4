using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Map selector that snaps to the button nearest the center and wraps buttons around to form a
/// loop.
/// </summary>
public class MapScrollRect : MonoBehaviour
{
    private GameManager _GameMng;
    public RectTransform panel; //Reference to the panel that contains all our buttons. Drag and drop!
    public Image[] _MapList;
    public MapStats[] _mapStatsList;
    private MapStats _currentMap;
    //Here we'll import our predefined buttons. We'll fill this list in in the inspector, dragging our buttons into the array's slots manually.
    //(They'll only be visible if they are within the mask area)
    public RectTransform center; //Reference to the 'center' of the mask area, or the part of the mask 
                                 //that will determine which button is the one that is selected. Drag and drop!

    //These are private variables that the script will use to determine distances, positions, etc.
    private float[] distance;
    private float[] distRePosition;
    private bool dragging = false;
    private int bttnDistance; //Will hold the distance between the buttons.
    private int minButtonNum;

    private float minDistance; //Will hold the min distance.
    private int bttnLength; //Will hold the length of the array of buttons to scroll.
    private float newX;
    private Vector2 newPos;

    public Text beforeMeterTxt;
    public Text nextMeterTxt;

    public Button _startBtn;
    public Image _lockBtn;
    bool FirstVisit = true;

    void Awake()
    {
        _GameMng = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
        bttnLength = _MapList.Length; //Here we set the length var, and we set the size of our distance storage arrays.
        distance = new float[bttnLength];
        distRePosition = new float[bttnLength];

        //Calculates the distance between the buttons, so we can checK for example the start of the panel, and make it loop.
        bttnDistance = (int)Mathf.Abs(_MapList[1].GetComponent<RectTransform>().anchoredPosition.x-
        _MapList[0].GetComponent<RectTransform>().anchoredPosition.x);
        // FirstVisit is cleared in Awake, which runs before OnEnable, so the loop starts on the
        // first enable as well.
        FirstVisit = false;
    }
    void OnEnable()
    {
        // Centers the panel on the current level by shifting it by that button's negative x
        // position.
        panel.anchoredPosition = new Vector2(-_MapList[_GameMng._currentlvl].GetComponent<RectTransform>().anchoredPosition.x, panel.anchoredPosition.y);

        SettingMap();
        if(FirstVisit == false)
        {
            StartCoroutine("updateCoroutine");
        }
    }

    void OnDisable()
    {
        StopCoroutine("updateCoroutine");
    }

    public void SettingMap()
    {
        for (int i = 0; i < _mapStatsList.Length; i++)
        {
            // GameManager.mapArray must be at least as long as _mapStatsList.
            if (GameManager.mapArray[i] == true)
            {
                _mapStatsList[i].canPlay = true;
            }
            else
            {
                _mapStatsList[i].canPlay = false;
            }
        }
    }

    IEnumerator updateCoroutine()
    {
        while (true)
        {
            for (int i = 0; i < _MapList.Length; i++)
            {
                distRePosition[i] = center.GetComponent<RectTransform>().position.x - _MapList[i].GetComponent<RectTransform>().position.x;
                distance[i] = Mathf.Abs(distRePosition[i]);

                // A button more than 800 units from the center jumps a full loop width to the
                // other side. For example, 5 buttons 200 apart move by 1000.
                if (distRePosition[i] > 800)
                {
                    float curX = _MapList[i].GetComponent<RectTransform>().anchoredPosition.x;
                    float curY = _MapList[i].GetComponent<RectTransform>().anchoredPosition.y;

                    Vector2 newAnchoredPos = new Vector2(curX + (bttnLength * bttnDistance), curY);
                    _MapList[i].GetComponent<RectTransform>().anchoredPosition = newAnchoredPos;
                }

                if (distRePosition[i] < -800)
                {
                    float curX = _MapList[i].GetComponent<RectTransform>().anchoredPosition.x;
                    float curY = _MapList[i].GetComponent<RectTransform>().anchoredPosition.y;

                    Vector2 newAnchoredPos = new Vector2(curX - (bttnLength * bttnDistance), curY);
                    _MapList[i].GetComponent<RectTransform>().anchoredPosition = newAnchoredPos;
                }
            }

            // On a tie, the last equal entry wins, because the loop below keeps overwriting.
            minDistance = Mathf.Min(distance);

            for (int a = 0; a < _MapList.Length; a++)
            {
                if (minDistance == distance[a])
                {
                    minButtonNum = a;
                    _currentMap = _mapStatsList[a];
                    // The meter labels show 100 below and 100 above the selected map's meter; a
                    // meter of 300 shows 200 and 400.
                    beforeMeterTxt.text = "" + (_currentMap.myMeter - 100);
                    nextMeterTxt.text = "" + (_currentMap.myMeter + 100);
                    if (_currentMap.canPlay == true)
                    {
                        // Only an unlocked map changes the current level, so a locked map under
                        // the center leaves the last playable level selected.
                        _GameMng._currentlvl = _currentMap.Lv;
                        _startBtn.gameObject.SetActive(true);
                        _lockBtn.gameObject.SetActive(false);
                    }
                    else
                    {
                        _startBtn.gameObject.SetActive(false);
                        _lockBtn.gameObject.SetActive(true);
                    }
                }
            }

            if (!dragging)
            {
                //If we are not supposed to be dragging, then lerp (move slowly using time as interpolant) to the selected button in the scroll view.
                LerpToBttn(-_MapList[minButtonNum].GetComponent<RectTransform>().anchoredPosition.x);
            }

            yield return null;
        }
    }

    void LerpToBttn(float position)
    {
        //Here we use a linear interpolation to smoothly scroll into place once the user has let go of scroll view. The speed
        //of lerping is framerate-independent.
        newX = Mathf.Lerp(panel.anchoredPosition.x, position, Time.deltaTime * 5f);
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

    public void GoPlay()
    {
    }
}
