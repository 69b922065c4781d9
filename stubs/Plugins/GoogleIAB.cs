// Stand-in for the Prime31 Google in-app billing plug-in behind the game's AndroidStoreAdapter
// (src/BrataRen/Framework/Services/StoreSystem), written from the adapter's and Product.cs's needs.
// The store listing is the SKUs asked for, at the price given with them (the game's config).
// Every purchase answers unpaid (fails) and nothing is owned, unless a test's own call sets
// GoogleIAB.testPaysPurchases; no game or host code sets it.
using System;
using System.Collections.Generic;

namespace Prime31 {
    public class GoogleSkuInfo {
        public string productId;
        public string price;
        public string priceCurrencyCode;
    }

    public class GooglePurchase {
        public string productId;
        public string orderId;
    }

    public static class GoogleIAB {
        /// <summary>Test switch: false (default) fails every purchase as unpaid.</summary>
        public static bool testPaysPurchases;

        static bool connected;
        static readonly Dictionary<string, GoogleSkuInfo> listing = new Dictionary<string, GoogleSkuInfo>();
        static readonly List<GooglePurchase> owned = new List<GooglePurchase>();

        /// <summary>
        /// Connects with the app's licence key (not checked here). Purchases stay owned across a
        /// reconnect only while the test switch is on.
        /// </summary>
        public static void init(string publicKey) {
            connected = true;
            listing.Clear();
            if (!testPaysPurchases) owned.Clear();
        }

        /// <summary>The listing of the SKUs asked for; null when not connected.</summary>
        public static List<GoogleSkuInfo> querySkus(GoogleSkuInfo[] skus) {
            if (!connected) return null;
            foreach (GoogleSkuInfo sku in skus) listing[sku.productId] = sku;
            return new List<GoogleSkuInfo>(skus);
        }

        public static void purchaseProduct(string sku, Action<GooglePurchase> onSucceeded, Action<string> onFailed) {
            if (!connected || !listing.ContainsKey(sku)) { onFailed("item unavailable"); return; }
            if (owned.Exists(p => p.productId == sku)) { onFailed("item already owned"); return; }
            if (!testPaysPurchases) { onFailed("payment declined"); return; }
            GooglePurchase purchase = new GooglePurchase { productId = sku, orderId = "test." + Guid.NewGuid() };
            owned.Add(purchase);
            onSucceeded(purchase);
        }

        public static void consumeProduct(string sku) {
            owned.RemoveAll(p => p.productId == sku);
        }

        /// <summary>Purchases owned (bought and not consumed); null when not connected.</summary>
        public static List<GooglePurchase> queryPurchases() {
            return connected ? new List<GooglePurchase>(owned) : null;
        }
    }
}
