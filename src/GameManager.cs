using UnityEngine;
using UnityEngine.Events;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Game state shared by every scene; its object is named and tagged "GameManager" and is kept
/// across scenes.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static ObscuredInt Gold;
    public static bool[] ChrArray = new bool[30];
    public static bool isCoinCarMode;
    public static bool firstMainLoaded;
    // Stage indices from 35 on live in playtable2 at index minus this offset.
    public static int playtable2Offset = 35;
    public static int mapResourceIndex;
    public static int skyboxIndex;
    public static int LabCount;
    public static bool[] mapArray = { true, false, false, false, false, false, false, false, false, false };
    public static UnityEvent OnPlayerRespawn = new UnityEvent();

    public int _currentlvl;
    public float[] _changeSpdValue;
    public float[] _changeRotValue;
    public float[] _changeSlowValoValue;
    public float[] _changeDriftFactorBonus;

    int chrNum;

    /// <summary>
    /// The chosen car; the last one is the coin car, so choosing it turns coin-car mode on.
    /// </summary>
    public int ChrNum
    {
        get { return chrNum; }
        set { chrNum = value; isCoinCarMode = value == ChrArray.Length - 1; }
    }

    void Awake()
    {
        OnPlayerRespawn.AddListener(RespawnPlayer);
    }

    // A revival puts the car back at the race's checkpoint, at rest.
    void RespawnPlayer()
    {
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        player.transform.position = NewMapGenerator.mapInstance.checkPointObj.transform.position;
        player.GetComponent<Rigidbody>().velocity = Vector3.zero;
    }
}
