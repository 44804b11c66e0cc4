using UnityEngine;

/// <summary>
/// The shop's panels: each purchase panel's loading state and the success message.
/// </summary>
public class _UIManager : MonoBehaviour
{
    public static _UIManager Instance;

    public GameObject coinsLoading;
    public GameObject coinCarLoading;
    public GameObject successPanel;

    void Awake()
    {
        Instance = GetComponent<_UIManager>();
    }

    public void InappCallBackCoins(bool loading)
    {
        coinsLoading.SetActive(loading);
    }

    public void InappCallBackCoinCar(bool loading)
    {
        coinCarLoading.SetActive(loading);
    }

    public void SuccessInAppPurchase()
    {
        successPanel.SetActive(true);
    }
}
