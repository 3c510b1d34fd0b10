// Stand-in for the ad and billing plugins: Unity Ads (UnityEngine.Advertisements), Google Mobile Ads
// (GoogleMobileAds.Api) and Unity IAP (UnityEngine.Purchasing). They are services, not rebuilt: ads write what
// they show to the engine log and finish at once; the store answers unpaid unless a test marks a product.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed, Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        /// <summary>Every platform of this stand-in supports ads.</summary>
        public static bool isSupported => true;

        public static bool isInitialized { get; internal set; }

        public static void Initialize(string gameId, bool testMode) => isInitialized = true;

        public static bool IsReady() => isInitialized;

        public static bool IsReady(string placementId) => isInitialized;

        /// <summary>Shows the default video placement: logs `ad video`.</summary>
        public static void Show()
        {
            if (isInitialized)
            {
                EngineHost.Log("ad video");
            }
        }

        /// <summary>Logs `ad placementId` and reports Finished (Failed before Initialize).</summary>
        public static void Show(string placementId, ShowOptions options)
        {
            if (isInitialized)
            {
                EngineHost.Log("ad " + placementId);
            }
            options?.resultCallback?.Invoke(isInitialized ? ShowResult.Finished : ShowResult.Failed);
        }
    }
}

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        private AdRequest()
        {
        }

        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class InterstitialAd
    {
        private bool m_Loaded;

        public InterstitialAd(string adUnitId)
        {
        }

        public event EventHandler<EventArgs> OnAdClosed;

        public void LoadAd(AdRequest request) => m_Loaded = true;

        public bool IsLoaded() => m_Loaded;

        /// <summary>A loaded ad logs `ad interstitial`, is used up and raises OnAdClosed.</summary>
        public void Show()
        {
            if (m_Loaded)
            {
                EngineHost.Log("ad interstitial");
                m_Loaded = false;
                OnAdClosed?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}

namespace UnityEngine.Purchasing.Extension
{
    public interface IPurchasingModule
    {
    }
}

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable, NonConsumable
    }

    public enum PurchaseProcessingResult
    {
        Complete
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable, NoProductsAvailable, AppNotKnown
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>();
    }

    public interface IAppleExtensions
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public class ProductDefinition
    {
        internal ProductDefinition(string id)
        {
            this.id = id;
        }

        public string id { get; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition, bool hasReceipt)
        {
            this.definition = definition;
            this.hasReceipt = hasReceipt;
        }

        public ProductDefinition definition { get; }
        public bool hasReceipt { get; internal set; }
        public bool availableToPurchase => true;
    }

    public class ProductCollection
    {
        internal readonly List<Product> all = new List<Product>();

        /// <summary>The product with that id; null when there is none.</summary>
        public Product WithID(string id) => all.FirstOrDefault(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct { get; }
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        private static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

        private StandardPurchasingModule()
        {
        }

        public static StandardPurchasingModule Instance() => instance;
    }

    public class ConfigurationBuilder
    {
        internal readonly List<string> ids = new List<string>();

        private ConfigurationBuilder()
        {
        }

        public static ConfigurationBuilder Instance(IPurchasingModule module) => new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            ids.Add(id);
            return this;
        }
    }

    public static class UnityPurchasing
    {
        private static readonly HashSet<string> paid = new HashSet<string>();
        private static readonly HashSet<string> owned = new HashSet<string>();

        /// <summary>Hands the listener, at once, a store with the builder's products (available; with a receipt
        /// only when a test marked them owned).</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new Store(listener);
            store.products.all.AddRange(builder.ids.Select(id => new Product(new ProductDefinition(id), owned.Contains(id))));
            listener.OnInitialized(store, store);
        }

        /// <summary>Test-only (the start never calls it): the next InitiatePurchase of the product is paid, so the
        /// listener's ProcessPurchase runs and the product gets a receipt.</summary>
        public static void MarkPaidForTest(string productId) => paid.Add(productId);

        /// <summary>Test-only (the start never calls it): the product has a receipt when Initialize builds it.</summary>
        public static void MarkOwnedForTest(string productId) => owned.Add(productId);

        internal static void Reset()
        {
            paid.Clear();
            owned.Clear();
        }

        private sealed class Store : IStoreController, IExtensionProvider
        {
            private readonly IStoreListener m_Listener;
            private readonly AppleExtensions m_Apple = new AppleExtensions();

            public Store(IStoreListener listener)
            {
                m_Listener = listener;
            }

            public ProductCollection products { get; } = new ProductCollection();

            /// <summary>Logs `purchase id paid` or `purchase id declined`; unpaid products fail with PaymentDeclined.</summary>
            public void InitiatePurchase(Product product)
            {
                bool isPaid = paid.Remove(product.definition.id);
                EngineHost.Log("purchase " + product.definition.id + (isPaid ? " paid" : " declined"));
                if (isPaid)
                {
                    product.hasReceipt = true;
                    m_Listener.ProcessPurchase(new PurchaseEventArgs(product));
                }
                else
                {
                    m_Listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                }
            }

            public T GetExtension<T>() => m_Apple is T extension ? extension : default;
        }

        private sealed class AppleExtensions : IAppleExtensions
        {
            /// <summary>Logs `restore purchases`; there is nothing to restore, and the restore succeeds.</summary>
            public void RestoreTransactions(Action<bool> callback)
            {
                EngineHost.Log("restore purchases");
                callback?.Invoke(true);
            }
        }
    }
}
