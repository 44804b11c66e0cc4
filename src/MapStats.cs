/*
 * Per-map data read by MapScrollRect: Lv becomes the selected level, myMeter ±100 fills the
 * neighbour labels, and canPlay picks the start or lock button.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapStats : MonoBehaviour
{
    public string name;
    public int Lv;
    public int myMeter;
    public int myValue;
    public bool canPlay = false;

    public myvalue myvalu;

    public enum myvalue
    {
        map0 = 0,
        map1 = 1,
        map2 = 2,
        map3 = 3,
        map4 = 4,
        map5 = 5,
        map6 = 6,
        map7 = 7,
        map8 = 8,
        map9 = 9,
    }

    // Use this for initialization
    void Start()
    {
        // Copies the enum choice as a number; for example map3 gives 3.
        myValue = (int)myvalu;
    }

}
