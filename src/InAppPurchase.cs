/*
 * Sets up Unity IAP with three consumable coin packs and two non-consumable packs, and serves as
 * the store's listener. Once initialized it keeps the controller and extensions and sets
 * membership from existing receipts. OnPurchaseClicked remembers the requested product and starts
 * the purchase; ProcessPurchase raises OnPurchaseSuccess when the purchased id matches it, while
 * OnPurchaseFailed or an exception while starting raises OnPurchaseFail. The first instance
 * persists across scenes and later copies are destroyed.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;

public class InAppPurchase : MonoBehaviour, IStoreListener
{
    private IStoreController controller;
    private IExtensionProvider extensions;
    private ConfigurationBuilder builder;

    /// <summary>
    /// Holds the last product clicked, so ProcessPurchase can match the store's answer to it; a new
    /// click replaces it.
    /// </summary>
    private InAppProduct inAppProduct;

    private static InAppPurchase _instance;
    public static InAppPurchase Instance
    {
        get
        {
            if(_instance == null)
            {
                _instance = FindObjectOfType<InAppPurchase>();
            }
            return _instance;
        }
    }

    public static event Action<InAppProduct> OnPurchaseSuccess;
    public static event Action OnPurchaseFail;

    private void Awake()
    {
        if (!_instance)
        {
            _instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
    }

    // Start is called before the first frame update
    void Start()
    {
        Init();
    }

    private void Init()
    {
        builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.AddProduct("shootingexpert.300coins", ProductType.Consumable);
        builder.AddProduct("shootingexpert.1000coins", ProductType.Consumable);
        builder.AddProduct("shootingexpert.2500coins", ProductType.Consumable);
        builder.AddProduct("shootingexpert.pluspack", ProductType.NonConsumable);
        builder.AddProduct("shootingexpert.premiumpack", ProductType.NonConsumable);
        UnityPurchasing.Initialize(this, builder);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        this.controller = controller;
        this.extensions = extensions;

        // Premium is checked first, so a player holding both receipts becomes Premium; with
        // neither, memberType is left as it was.
        if(controller.products.WithID("shootingexpert.premiumpack").hasReceipt)
        {
            PlayerManager.Instance.playerData.memberType = MemberType.Premium;
        }
        else if(controller.products.WithID("shootingexpert.pluspack").hasReceipt)
        {
            PlayerManager.Instance.playerData.memberType = MemberType.Plus;
        }
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {

    }

    public void OnPurchaseClicked(InAppProduct inAppProduct)
    {
        this.inAppProduct = inAppProduct;
        try
        {
            if (IsInitialized())
            {
                // If the store is not ready or the product is missing or unavailable, nothing
                // happens and no event is raised.
                Product product = controller.products.WithID(inAppProduct.itemId);
                if (product != null && product.availableToPurchase)
                {
                    controller.InitiatePurchase(product);
                }
            }
        }
        catch (Exception e)
        {
            Debug.Log("BuyProductID: FAIL. Exception during purchase. " + e);
            if (OnPurchaseFail != null)
                OnPurchaseFail();
        }
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // Ordinal comparison of the ids; a purchase that does not match the remembered product is
        // still completed, just without the success event.
        if (inAppProduct.itemId != null && String.Equals(args.purchasedProduct.definition.id, inAppProduct.itemId, StringComparison.Ordinal))
        {
            if (OnPurchaseSuccess != null)
                OnPurchaseSuccess(inAppProduct);
        }

        // Complete tells the store the purchase is finished, so it is not delivered again.
        return PurchaseProcessingResult.Complete;
    }
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        if (OnPurchaseFail != null)
            OnPurchaseFail();
    }

    public void RestorePurchases()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... stop restoring.
            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            // Restored transactions come back through ProcessPurchase; the result passed to this
            // callback is ignored.
            extensions.GetExtension<IAppleExtensions>().RestoreTransactions((result) => {
            });
        }
    }

    

    // --- Private IAP Methods 

    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return controller != null && extensions != null;
    }

}
