/*
 * Sets up Unity IAP with three consumable gold packs and one non-consumable car product, and
 * grants each purchase only after a server checks its receipt. A Buy method records whether the
 * car was chosen, shows a loading state and starts the store purchase. ProcessPurchase then leaves
 * the transaction pending and starts a coroutine that posts the purchase token for validation. A
 * reply of true confirms and grants through InappCallback, false confirms without granting, and
 * any other reply or a ten-second timeout only clears the loading state. Only the first instance
 * persists across scenes, and the store handles are static.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Purchasing;
using Boomlagoon.JSON;
public class IapManager : MonoBehaviour, IStoreListener
{
    public static IapManager Instance { get; set; }

    /// <summary>
    /// Set in OnInitialized and nulled on quit; IsInitialized needs both to be non-null.
    /// </summary>
    private static IStoreController m_StoreController; 
    private static IExtensionProvider m_StoreExtensionProvider; 

    /// <summary>
    /// Product ids registered with the builder and matched exactly in InappCallback. Each GOOGLE_
    /// constant below supplies the matching Google Play id.
    /// </summary>
    public const string PRODUCT_5000_CRYSTAL = "roadstar_1";
    public const string PRODUCT_15000_CRYSTAL = "roadstar_2";
    public const string PRODUCT_33000_CRYSTAL = "roadstar_3";
    public const string PRODUCT_COIN_CAR = "roadstar_4";

    public const string GOOGLE_5000_CRYSTAL = "roadstar_1";
    public const string GOOGLE_15000_CRYSTAL = "roadstar_2";
    public const string GOOGLE_33000_CRYSTAL = "roadstar_3";
    public const string GOOGLE_COIN_CAR = "roadstar_4";

    private Percent.Event.PercentTracker tracker = null;
    private static bool created = false;

    /// <summary>
    /// Chooses which UI SetPurchaseLoading drives: the car-purchase UI when true, the coin UI
    /// otherwise. Each Buy method sets it before showing the loading state.
    /// </summary>
    private bool isCoinCar;
    private UnityEngine.UI.Text restoreTxt;

    static System.Action<bool> pt;

    void Awake()
    {
        if (!created)
        {
            DontDestroyOnLoad(this.gameObject);
            created = true;
        }
        else
        {
            Destroy(this.gameObject);
            return;
        }

        tracker = this.gameObject.AddComponent<Percent.Event.PercentTracker>();
        Instance = GetComponent<IapManager>();
    }

    /// <summary>
    /// Called from DBManager.LoadData on every Main load, so the null check makes repeat calls do
    /// nothing once the store controller exists.
    /// </summary>
    public void Init()
    {
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
    }

    public void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }

        // Each product registers only a Google Play id, with no ids for other stores.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        builder.AddProduct(PRODUCT_5000_CRYSTAL, ProductType.Consumable, new IDs
{
            { GOOGLE_5000_CRYSTAL, GooglePlay.Name },
        });

        builder.AddProduct(PRODUCT_15000_CRYSTAL, ProductType.Consumable, new IDs
{
            { GOOGLE_15000_CRYSTAL, GooglePlay.Name },
        });

        builder.AddProduct(PRODUCT_33000_CRYSTAL, ProductType.Consumable, new IDs
{
            { GOOGLE_33000_CRYSTAL, GooglePlay.Name },
        });

        builder.AddProduct(PRODUCT_COIN_CAR, ProductType.NonConsumable, new IDs
{
            { GOOGLE_COIN_CAR, GooglePlay.Name },
        });

        // Initialization is asynchronous and reports back through OnInitialized or
        // OnInitializeFailed. Until it succeeds, BuyProductID fails its IsInitialized check.
        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }


    /// <summary>
    /// The flag is set before SetPurchaseLoading, so the loading state appears on the coin UI
    /// rather than the car UI.
    /// </summary>
    public void Buy5000CRYSTAL()
    {
        isCoinCar = false;
        SetPurchaseLoading(true);
        SoundManager.SoundInstance.ButtonRinging();
        BuyProductID(PRODUCT_5000_CRYSTAL);
    }

    public void Buy15000CRYSTAL()
    {
        isCoinCar = false;
        SetPurchaseLoading(true);
        SoundManager.SoundInstance.ButtonRinging();
        BuyProductID(PRODUCT_15000_CRYSTAL);
    }

    public void Buy33000CRYSTAL()
    {
        isCoinCar = false;
        SetPurchaseLoading(true);
        SoundManager.SoundInstance.ButtonRinging();
        BuyProductID(PRODUCT_33000_CRYSTAL);
    }

    public void BuyCoinCAR()
    {
        isCoinCar = true;
        SetPurchaseLoading(true);
        SoundManager.SoundInstance.ButtonRinging();
        BuyProductID(PRODUCT_COIN_CAR);
    }


    /// <summary>
    /// Each failure path here clears the loading state itself. After a successful InitiatePurchase,
    /// the state stays on until the validation coroutine or OnPurchaseFailed clears it.
    /// </summary>
    void BuyProductID(string productId)
    {
        if (IsInitialized())
        {
            Product product = m_StoreController.products.WithID(productId);

            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));

                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                SetPurchaseLoading(false);
            }
        }
        else
        {
           
            Debug.Log("BuyProductID FAIL. Not initialized.");
            SetPurchaseLoading(false);
        }
    }

    /// <summary>
    /// Turns the car loading state on first, and each branch turns it off again. On Apple platforms
    /// it is turned off right after RestoreTransactions starts, before its callback runs.
    /// </summary>
    public void RestorePurchases()
    {
        _UIManager.Instance.InappCallBackCoinCar(true);
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            _UIManager.Instance.InappCallBackCoinCar(false);
            return;
        }

        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)

        {
            Debug.Log("RestorePurchases started ...");

            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
           
            apple.RestoreTransactions((result) => {
                Debug.Log("RestorePurchases continuing: " + result +
                    ". If no further messages, no purchases available to restore.");

                if (result)
                    Debug.Log("****************\t\t\tRestore Successsss\t\t\t****************"); 
                   
                else
                    Debug.Log("****************\t\t\tRestore Failedddddd\t\t\t****************");


            });
            _UIManager.Instance.InappCallBackCoinCar(false);
        }
        else
        {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " +
                 Application.platform);
            _UIManager.Instance.InappCallBackCoinCar(false);
        }
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    /// <summary>
    /// Returning Pending keeps the transaction open until sendPostReceipt calls
    /// ConfirmPendingPurchase.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        StartCoroutine(sendPostReceipt(args));
        return PurchaseProcessingResult.Pending;
    }
    /// <summary>
    /// Grants by exact id match: the three packs add 5000, 15000 or 33000 to GameManager.Gold, and
    /// the car product starts ScrollRectSnap's purchaseInAppCar coroutine by name. An unknown id
    /// only logs and clears the loading state.
    /// </summary>
    public void InappCallback(string id)
    {
        if (string.Equals(id, PRODUCT_5000_CRYSTAL, System.StringComparison.Ordinal))
        {
            SoundManager.SoundInstance.UseCoin();
            GameManager.Gold += 5000;
            _UIManager.Instance.SuccessInAppPurchase();
            _UIManager.Instance.InappCallBackCoins(false);
        }
        else if (string.Equals(id, PRODUCT_15000_CRYSTAL, System.StringComparison.Ordinal))
        {
            SoundManager.SoundInstance.UseCoin();
            GameManager.Gold += 15000;
            _UIManager.Instance.SuccessInAppPurchase();
            _UIManager.Instance.InappCallBackCoins(false);
        }
        else if (string.Equals(id, PRODUCT_33000_CRYSTAL, System.StringComparison.Ordinal))
        {
            SoundManager.SoundInstance.UseCoin();
            GameManager.Gold += 33000;
            _UIManager.Instance.SuccessInAppPurchase();
            _UIManager.Instance.InappCallBackCoins(false);
        }
        else if (string.Equals(id, PRODUCT_COIN_CAR, System.StringComparison.Ordinal))
        {
            ScrollRectSnap.Instance.StartCoroutine("purchaseInAppCar");
          _UIManager.Instance.InappCallBackCoinCar(false);
        }
        else
        {
            Debug.Log("PURCHASE FAILED");
            SetPurchaseLoading(false);
        }
    }
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log("OnPurchaseFailed");
        SetPurchaseLoading(false);
    }

    public void SetPurchaseLoading(bool loading)
    {
        if (isCoinCar)
        {
            _UIManager.Instance.InappCallBackCoinCar(loading);
        }
        else
        {
            _UIManager.Instance.InappCallBackCoins(loading);
        }
    }

    void OnApplicationQuit()
    {
        // Nulls the static handles, so an Init call after this builds the store again.
        m_StoreController = null;
        m_StoreExtensionProvider = null;
    }
    private string receiptUrl = "https://api.game-backend.example/v3/receipt/validation";
    private string receiptDevUrl = "https://adev.game-backend.example/v3/receipt/validation";
    /// <summary>
    /// Both are filled in sendPostReceipt. uuid keeps its default when Percent.UUIDLoader reports
    /// that it has none.
    /// </summary>
    string gameID = string.Empty;
    string uuid = "0000";


    private IEnumerator sendPostReceipt(PurchaseEventArgs args)
    {
        Debug.Log("Start receipt validation");

        // The os field and payload are always the Android ones, whatever platform is running.
        string os = "android";
            string payload = buildAndroidPayload(args);

        Debug.Log("receipt payload : " + payload);

        gameID = Percent.Config.GAME_ID.ToString();
        if (Percent.UUIDLoader.hasUUID())
        {
            uuid = Percent.UUIDLoader.tryGetUUID();
        }
        WWWForm data = new WWWForm();
        data.AddField("os", os);
        data.AddField("gameId", gameID);
        data.AddField("uuid", uuid);
        data.AddField("payload", payload);
        // Debug builds switch to the development endpoint, which happens after the log line above
        // has already printed the production URL.
        string url = receiptUrl;
        Debug.Log("url : " + url + data.data.ToString());
        if (Debug.isDebugBuild)
        {
            url = receiptDevUrl;
        }

        WWW www = new WWW(url, data);
        string id = args.purchasedProduct.definition.id;


        // The timer advances by scaled frame time, so it stands still while Time.timeScale is 0.
        // After more than 10 seconds the request is disposed and the purchase stays pending.
        float timer = 0f;
        while(!www.isDone)
        {                                                                                                                                 
            if(timer > 10f)
            {
                Debug.Log("Receipt request time expired");
                SetPurchaseLoading(false);
                www.Dispose();
                yield break;
            }

            timer += Time.deltaTime;

            yield return null;
        }

        yield return www;
        // The reply body is compared exactly, so only the strings true and false are recognised.
        if (www.text.Equals("false"))
        {
            {
                www.Dispose();
                Debug.Log("Purchase Failed");
                if (m_StoreController != null)
                {
                    m_StoreController.ConfirmPendingPurchase(args.purchasedProduct);
                }
                {
                    SetPurchaseLoading(false);
                }
                yield break;
            }
        }    
        // Confirms the purchase before granting it. InappCallback also clears the product's UI
        // state, and SetPurchaseLoading then runs again after it.
        if(www.text.Equals("true")) { 
            Debug.Log("Receipt validation SUCCESS. It's valid receipt.");
            if (m_StoreController != null)
            {
                m_StoreController.ConfirmPendingPurchase(args.purchasedProduct);
            }
            this.InappCallback(args.purchasedProduct.definition.id);
            SetPurchaseLoading(false);
        } else {
            // With any other reply the purchase stays pending and nothing is granted.
            Debug.Log("Receipt validation No Response.");
            SetPurchaseLoading(false);
        }
        www.Dispose();
    }
    /// <summary>
    /// Builds a JSON object holding packageName, productId and token by concatenating strings, with
    /// the token taken from the store receipt.
    /// </summary>
    private string buildAndroidPayload(PurchaseEventArgs args)
    {
        System.Text.StringBuilder androidPayload = new System.Text.StringBuilder();
        androidPayload.Append("{\"packageName\":\"");
        androidPayload.Append(Application.identifier);
        androidPayload.Append("\",\"productId\":\"");
        androidPayload.Append(args.purchasedProduct.definition.id);
        androidPayload.Append("\",\"token\":\"");

			// The receipt's Payload field is itself a string. Backslashes are stripped from it,
			// then the text is cut to start a fixed count past the first json and to end three
			// characters before signature.
			string Payload = args.purchasedProduct.receipt; // get the whole Payload first
			JSONObject payloadObject = JSONObject.Parse (Payload); 
			string originalJSON = payloadObject.GetString ("Payload"); // get the original JSON

			originalJSON = originalJSON.Replace ("\\",string.Empty);


			int gusu = "{\"json\":".Length;
			int beforeMinus = "\",\"".Length;

			originalJSON = originalJSON.Substring (originalJSON.IndexOf ("json") + gusu);
			originalJSON = originalJSON.Remove (originalJSON.IndexOf ("signature") - beforeMinus);

			JSONObject requestObject = JSONObject.Parse (originalJSON);
			// The purchaseToken field of the cut-out text becomes the token value.
			string tok = requestObject.GetString("purchaseToken");
			androidPayload.Append(tok);
        androidPayload.Append("\"}");
        return androidPayload.ToString();
    }
}
