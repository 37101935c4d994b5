// Stand-ins for the ads service and the store (not the real services). Ads: every placement is
// ready and a shown ad reports Finished. Store: it answers unpaid, so every purchase fails, unless a
// test's own call sets Store.Paid.
using System;
using UnityEngine.Events;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool IsReady() { return true; }
        public static bool IsReady(string placementId) { return true; }
        public static void Show(string placementId) { Show(placementId, null); }
        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log("ad shown: " + placementId);
            options?.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}

namespace UnityEngine.Purchasing
{
    public class Product
    {
        public string id;
    }

    public static class Store
    {
        /// <summary>False: the store refuses every purchase. Only a test sets it.</summary>
        public static bool Paid;
    }

    public class PurchaseEvent : UnityEvent<Product> { }

    /// <summary>A store button: a tap asks the store for the product and calls the view's complete or failed method.</summary>
    [RequireComponent(typeof(UI.Button))]
    public class IAPButton : MonoBehaviour
    {
        public string productId = "";
        public PurchaseEvent onPurchaseComplete = new PurchaseEvent();
        public PurchaseEvent onPurchaseFailed = new PurchaseEvent();

        void Awake() { GetComponent<UI.Button>().onClick.AddListener(Purchase); }

        void Purchase()
        {
            var product = new Product { id = productId };
            if (Store.Paid) onPurchaseComplete.Invoke(product);
            else onPurchaseFailed.Invoke(product);
        }
    }
}
