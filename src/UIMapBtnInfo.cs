using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One stage panel of the stage select; id is the stage's map index.
/// </summary>
public class UIMapBtnInfo : MonoBehaviour
{
    public int id;
    public string mapName;
    public int lapNum;
    public int StarCount;
    public float lapTime;
    public bool CanPlay;
    public bool ClearMap;

    public Text nameTxt;
    public Text recordTxt;
    public GameObject lockImage;

    public void SetMapInfo()
    {
        nameTxt.text = mapName;
        recordTxt.text = "LAP " + lapNum + "  STAR " + StarCount + "  " + lapTime.ToString("F2") + (ClearMap ? "  CLEAR" : "");
        lockImage.SetActive(!CanPlay);
    }

    // Only a playable stage opens the race, on this stage's map.
    public void GoPlay()
    {
        if (!CanPlay)
        {
            return;
        }
        GameManager.mapResourceIndex = id;
        SceneChangeManager.SceneInstance.ChangeScene("Game");
    }
}
