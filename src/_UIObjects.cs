using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The race's panels: the dead panel "2_DeadPanel" with its ad and purchase buttons, and the game
/// panel with the tutorial.
/// </summary>
public class _UIObjects : MonoBehaviour
{
    public Button ADSButton;
    public Button InAppBtn;
    public GameObject tutorial;
    public int adsRewardGold = 100;

    public void OffInAPPBtn(bool on)
    {
        InAppBtn.gameObject.SetActive(on);
    }

    // Pays the dead panel's coin video reward and saves it.
    public void SetADSCallback()
    {
        GameManager.Gold += adsRewardGold;
        int chrNum = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().ChrNum;
        DBManager.Instance.SavePlayerData(GameManager.Gold, 0, DBManager.chrArrayJson.ToString(), 0, chrNum);
    }

    public void ShowTutorial()
    {
        tutorial.SetActive(true);
    }
}
