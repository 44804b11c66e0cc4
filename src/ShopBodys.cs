using UnityEngine;

/// <summary>
/// A drawn car's body with the names the car draw shows.
/// </summary>
public class ShopBodys : MonoBehaviour
{
    public string name;
    public string UniqueName;
}
