/*
 * Implements the store over the Google billing plug-in. Init connects with the config's key,
 * fetches prices for the configured products and then hands already owned purchases to
 * OnPurchaseProduct. Fetched products are cached by id. Purchase, restore and lookup know only
 * products that a fetch returned, so an unfetched id fails or is skipped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Prime31;

namespace BrataRen.Framework.Services.StoreSystem {
    /// <summary>
    /// IStore over the Google billing plug-in. Init connects with the config's licence key and
    /// fetches the config's products; purchases, consumption of consumables and restore of
    /// non-consumables all go through the plug-in.
    /// </summary>
    public class AndroidStoreAdapter : IStore {
        readonly Config config;
        /// <summary>
        /// Only FetchProducts fills this. A later fetch overwrites entries with the same id and
        /// keeps the others.
        /// </summary>
        readonly Dictionary<string, Product> products = new Dictionary<string, Product>();

        public bool didFetchProducts { get; private set; }

        public event Action<Product> OnPurchaseProduct;

        public AndroidStoreAdapter(Config config) {
            this.config = config;
        }

        public void Awake() { }

        public void Start() { }

        public void Destroy() { }

        public void Init() {
            GoogleIAB.init(config.GOOGLE_STOREKEY);
            FetchProducts(null);
            // Purchases already owned when the store connects are handed to OnPurchaseProduct.
            List<GooglePurchase> owned = GoogleIAB.queryPurchases();
            // With no subscriber at this moment, owned purchases are not reported, so handlers are
            // attached before Init to receive them.
            if (owned == null || OnPurchaseProduct == null)
                return;
            foreach (GooglePurchase purchase in owned)
                if (products.ContainsKey(purchase.productId))
                    OnPurchaseProduct(products[purchase.productId]);
        }

        public void FetchProducts(Action<bool> onDone) {
            Product[] defaults = config.defaultProducts;
            // Sends each configured product's id, default price as text and currency to the
            // plug-in, which returns the SKUs it knows.
            List<GoogleSkuInfo> skus = GoogleIAB.querySkus(defaults.Select(p => new GoogleSkuInfo {
                productId = p.id, price = p.defaultPrice.ToString(), priceCurrencyCode = p.currencyText
            }).ToArray());
            if (skus != null) {
                foreach (GoogleSkuInfo sku in skus)
                    products[sku.productId] = new Product(sku, defaults.First(p => p.id == sku.productId));
                // Stays false if the query returned null, and onDone then gets false.
                didFetchProducts = true;
            }
            if (onDone != null)
                onDone(skus != null);
        }

        public Product? GetProductWithID(string id) {
            Product product;
            return products.TryGetValue(id, out product) ? product : (Product?)null;
        }

        public void PurchaseProductWithID(string id, Func<Product, bool> onSuccess, Action<StoreError> onFailure) {
            Product? product = GetProductWithID(id);
            if (!product.HasValue) {
                // An unfetched product fails at once without reaching the plug-in.
                onFailure(new StoreError(id, "product not fetched"));
                return;
            }
            // onSuccess runs in the plug-in's purchase callback, with the product as it was cached
            // before the purchase started.
            GoogleIAB.purchaseProduct(id, purchase => {
                // A consumable is used up only once the game reports it granted.
                if (onSuccess(product.Value) && product.Value.isConsumable)
                    GoogleIAB.consumeProduct(id);
            }, error => onFailure(new StoreError(id, error)));
        }

        public void RestorePurchases(Action<bool, Product[]> onDone) {
            List<GooglePurchase> owned = GoogleIAB.queryPurchases();
            if (owned == null) {
                onDone(false, new Product[0]);
                return;
            }
            // Returns only fetched non-consumables. For example, owned ids a and b, with a
            // consumable, give only b's product.
            onDone(true, owned.Where(p => products.ContainsKey(p.productId) && !products[p.productId].isConsumable)
                .Select(p => products[p.productId]).ToArray());
        }
    }
}
