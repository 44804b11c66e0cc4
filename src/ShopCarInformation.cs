using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One car of the garage; myvalu is its index in GameManager.ChrArray.
/// </summary>
public class ShopCarInformation : MonoBehaviour
{
    public string name;
    public string type;
    public Color myColor;
    public int myvalu;
    public bool isBought;
    public bool CurrentCenter;
    public bool _iamFBCar;
    public bool _iamInAppCar;
    public Image carImage;

    public void SetCarEnable()
    {
        isBought = GameManager.ChrArray[myvalu];
        SetVisible();
    }

    // An owned car shows in full colour, any other as a dark silhouette.
    public void SetVisible()
    {
        carImage.color = isBought ? Color.white : new Color(0, 0, 0);
    }
}
