/*
 * Runs a car draw that costs 1000 gold and shows the car it picks. Every frame, Update shows the
 * buy button only while gold is at least 1000, and spins the current car. GachaGetCarAnima takes
 * the gold and starts the draw animation. GetRandomCar runs a coroutine that picks a car index,
 * places that car's model, and marks the car as owned. It then writes ownership as JSON into
 * DBManager and saves it with the chosen index. The fields ran and obj carry the chosen index and
 * the placed car between these methods.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Boomlagoon.JSON;
using CodeStage.AntiCheat.ObscuredTypes;

public class GachaManager : MonoBehaviour {

    //gold가 1000 보다 큰지 작은지
    public GameObject PurchaseBtn;
    public Button btn;
    //새로구입한 차량, name, unique
    public GameManager _GameMng;
    public Transform[] NewCarArrays;
    Vector3 newPos = new Vector3(0, 0, -250);
    public Text NameTxt;
    public Text UniqueTxt;
    public GameObject parent;
    Animator ani;
    Vector3 Scale = new Vector3(50, 50, 50);

    
    
    int ran;
    /// <summary>
    /// Set by InstantiateBody and read by Update and DestoryBody; null until the first draw.
    /// </summary>
    ShopBodys obj;
    void Awake()
    {
        _GameMng = GameObject.Find("GameManager").GetComponent<GameManager>();
        ani = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        // Checked every frame, so the button tracks gold changes made anywhere.
        if (GameManager.Gold >= 1000)
        {
            btn.gameObject.SetActive(true);
        }
        else
        {
            btn.gameObject.SetActive(false);
        }
        if (obj != null)
        {
            // The turn rate is scaled by deltaTime, so the car turns 50 degrees per second at any
            // frame rate.
            obj.transform.Rotate(0, 50 * Time.deltaTime, 0);
        }
    
    }
    public void GetRandomCar()
    {
        StartCoroutine(getRandomCarCoroutine());
    }
    IEnumerator getRandomCarCoroutine()
    {
        // The integer Random.Range excludes its upper bound, so with 8 cars ran is 2 to 6.
        ran = Random.Range(2, NewCarArrays.Length - 1);
        InstantiateBody();
        // Ownership is set before the loop so the saved JSON includes the new car.
        GameManager.ChrArray[ran] = true;
        JSONObject json = new JSONObject();

        for (int x = 0; x < GameManager.ChrArray.Length; x++)
        {
            // Keys are chr0, chr1 and so on, one for each ChrArray entry.
            json.Add("chr" + x, GameManager.ChrArray[x]);
        }
            yield return new WaitForSeconds(0.1f);
        DBManager.chrArrayJson.Clear();
        DBManager.chrArrayJson = json;

        SoundManager.SoundInstance.AfterGetCar();

        _GameMng.ChrNum = ran;
        // Saves current gold, the serialized ownership and the drawn index as the selected car.
        DBManager.Instance.SavePlayerData(GameManager.Gold, 0, DBManager.chrArrayJson.ToString(), 0, _GameMng.ChrNum);
        yield return new WaitForSeconds(0.1f);
        json = null;

        if (_GameMng.ChrNum != NewCarArrays.Length - 1)
        {
            GameManager.isCoinCarMode = false;

        }
    }

    public void InstantiateBody()
    {
        Transform body = Instantiate(NewCarArrays[ran].gameObject.transform, parent.transform.position, Quaternion.identity);
        body.gameObject.transform.parent = parent.gameObject.transform;
        body.gameObject.layer = 10;
        body.transform.localPosition = newPos;
        body.transform.localScale = Scale;
        // The prefab needs a ShopBodys component, or the text lines below throw.
        obj = body.gameObject.GetComponent<ShopBodys>();

        NameTxt.text = obj.name;
        UniqueTxt.text = obj.UniqueName;
    }

    public void DestoryBody()
    {
        // Requires an earlier InstantiateBody, since obj is null until then.
        Destroy(obj.gameObject);
    }

    public void TouchToReturn()
    {
        ani.Play("GachaIdle");

    }
    public void GachaGetCarAnima()
    {
        // Gold is deducted only when affordable; otherwise the method returns without playing the
        // animation.
        if (GameManager.Gold >= 1000) {
            GameManager.Gold -= 1000;
            SoundManager.SoundInstance.UseCoin();
        }
        else
        { return; }
        ani.Play("GachaGetCar");
    }

    public void SetOffPurchase()
    {
        PurchaseBtn.SetActive(false);
    }

    public void SetOnPurchase()
    {
        PurchaseBtn.SetActive(true);
    }
}
