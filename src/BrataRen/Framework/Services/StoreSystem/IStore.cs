using System;

namespace BrataRen.Framework.Services.StoreSystem {
    /// <summary>
    /// In-app store: products fetched from the store by id, purchases with success and failure
    /// callbacks, and restore of owned non-consumables.
    /// </summary>
    public interface IStore : IProvider {
        bool didFetchProducts { get; }

        /// <summary>
        /// Purchases the store reports outside a PurchaseProductWithID call (already owned when the
        /// store connects).
        /// </summary>
        event Action<Product> OnPurchaseProduct;

        void FetchProducts(Action<bool> onDone);

        /// <summary>
        /// Null when the product was not fetched.
        /// </summary>
        Product? GetProductWithID(string id);

        /// <summary>
        /// onSuccess returns true when the game has granted the purchase; only then is a consumable
        /// consumed.
        /// </summary>
        void PurchaseProductWithID(string id, Func<Product, bool> onSuccess, Action<StoreError> onFailure);

        void RestorePurchases(Action<bool, Product[]> onDone);
    }
}
