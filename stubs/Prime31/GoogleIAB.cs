// Stand-in for the Prime31 Google In-App Billing plug-in: a billing service that answers unpaid, on later frames.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
#pragma warning disable 0067 // events the stand-in never raises (consumption, failures other than a purchase's)

    /// <summary>
    /// This holds only three fields, while the plug-in's purchase also carries data such as the
    /// purchase token, purchase state and signature.
    /// </summary>
    public class GooglePurchase
    {
        public string productId;
        public string orderId;
        public string developerPayload;

        public override string ToString()
        {
            return string.Format("<GooglePurchase> productId: {0}, orderId: {1}, developerPayload: {2}",
                productId, orderId, developerPayload);
        }
    }

    public class GoogleSkuInfo
    {
        public string productId;
        public string title;
        public string price;
        public string description;

        public override string ToString()
        {
            return string.Format("<GoogleSkuInfo> productId: {0}, title: {1}, price: {2}, description: {3}",
                productId, title, price, description);
        }
    }

    public static class GoogleIABManager
    {
        public static event Action billingSupportedEvent;
        public static event Action<string> billingNotSupportedEvent;
        public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
        public static event Action<string> queryInventoryFailedEvent;
        public static event Action<GooglePurchase> purchaseSucceededEvent;
        public static event Action<string, int> purchaseFailedEvent;
        public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
        public static event Action<string> consumePurchaseFailedEvent;

        internal static void RaiseBillingSupported()
        {
            if (billingSupportedEvent != null)
            {
                billingSupportedEvent();
            }
        }

        internal static void RaiseQueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
        {
            if (queryInventorySucceededEvent != null)
            {
                queryInventorySucceededEvent(purchases, skus);
            }
        }

        internal static void RaisePurchaseSucceeded(GooglePurchase purchase)
        {
            if (purchaseSucceededEvent != null)
            {
                purchaseSucceededEvent(purchase);
            }
        }

        internal static void RaisePurchaseFailed(string error, int response)
        {
            if (purchaseFailedEvent != null)
            {
                purchaseFailedEvent(error, response);
            }
        }
    }

    public static class GoogleIAB
    {
        /// <summary>The billing response code of a purchase that was not paid (user cancelled).</summary>
        internal const int UnpaidResponse = 1;

        internal static bool completeNextPurchase;
        internal static readonly List<GooglePurchase> purchases = new List<GooglePurchase>();

        /// <summary>
        /// The public key is ignored and billing is always reported as supported, on a later frame,
        /// whereas the plug-in asks Google Play and uses the key to check purchase signatures.
        /// </summary>
        public static void init(string publicKey)
        {
            Host.Post(GoogleIABManager.RaiseBillingSupported);
        }

        public static void queryInventory(string[] skus)
        {
            var owned = new List<GooglePurchase>(purchases);
            var infos = new List<GoogleSkuInfo>();
            foreach (string sku in skus)
            {
                // The price, title and description are made up from the sku here instead of coming
                // from the store listing.
                infos.Add(new GoogleSkuInfo
                {
                    productId = sku,
                    title = sku,
                    price = "0.99",
                    description = sku
                });
            }
            Host.Post(() => GoogleIABManager.RaiseQueryInventorySucceeded(owned, infos));
        }

        public static void purchaseProduct(string sku, string developerPayload = "")
        {
            if (!completeNextPurchase)
            {
                Host.Post(() => GoogleIABManager.RaisePurchaseFailed("unpaid", UnpaidResponse));
                return;
            }
            completeNextPurchase = false;
            var purchase = new GooglePurchase
            {
                productId = sku,
                orderId = "standin." + (purchases.Count + 1),
                developerPayload = developerPayload
            };
            purchases.Add(purchase);
            Host.Post(() => GoogleIABManager.RaisePurchaseSucceeded(purchase));
        }
    }

    /// <summary>STAND-IN ONLY, not part of Prime31: lets a test's own call settle the next purchase.</summary>
    public static class GoogleIABStandIn
    {
        /// <summary>When true, the next purchaseProduct succeeds and its product is owned in every later
        /// queryInventory answer; when false (the default), purchases fail as unpaid.</summary>
        public static void CompleteNextPurchase(bool complete)
        {
            GoogleIAB.completeNextPurchase = complete;
        }

        /// <summary>Back to the start: nothing owned, purchases fail as unpaid.</summary>
        public static void Reset()
        {
            GoogleIAB.completeNextPurchase = false;
            GoogleIAB.purchases.Clear();
        }
    }
}
