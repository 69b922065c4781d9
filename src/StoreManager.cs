/*
 * Maps completed store purchases to game effects and raises OnStoreUpdate when those effects
 * change. Start subscribes to GameServices.Store.OnPurchaseProduct and Destroy unsubscribes. The
 * remove-ads id sets a persisted flag, and each pack id activates a booster pack, which also
 * grants remove ads. RestorePurchases replays the same effects for owned products, running the
 * pack activations on later frames.
 */
using UnityEngine;
using System;

using BrataRen.Framework.Services;
using BrataRen.Framework.Services.Database;
using BrataRen.Framework.Services.StoreSystem;

public class StoreManager : IProvider {
    #region Events
    public event EventHandler OnStoreUpdate;
    #endregion Events

    #region Properties

    /// <summary>
    /// The flag is read from the data store each time, with false until it is set.
    /// </summary>
    public bool hasRemoveAds {
        get {
            return GameServices.DB.GetBool("remove_ads", false);
        }

        // The setter ignores the assigned value and always stores true, so the flag can never be
        // cleared here.
        private set {
            ((IWDataStore)GameServices.DB).SetBool("remove_ads", true, false);
        }
    }
    #endregion Properties

    #region functions
    public void BuyProduct(string id) {
        switch (id) {
            case "com.idlepark.removeads":
                OnBuyRemoveAds();
                break;
        }

        // The first-purchase event is attempted for any id, including ids with no case above.
        AdjustEventUtils.OnPurchase();
    }

    public void BuyBoosterPack(string id) {
        BoosterPackUtils.ActivatePack(id);
        // for having remove ads bonus
        OnBuyRemoveAds();
        if (OnStoreUpdate != null)
            OnStoreUpdate(this, EventArgs.Empty);
    }

    public void RestorePurchases(Product[] products) {
        for (int i = 0; i < products.Length; i++) {
            switch (products[i].id) {
                case "com.idlepark.removeads":
                    OnBuyRemoveAds();
                    break;
                case "com.idlepark.starterpack": {
                        // The three pack restores run on frames 1, 6 and 11, so when all three are
                        // restored they activate in that order on separate frames.
                        Util.CallFrameDelayed(1, () => {
                            BuyBoosterPack("booster_pack1");
                        });
                        break;
                    }
                case "com.idlepark.boosterpack": {
                        Util.CallFrameDelayed(6, () => {
                            BuyBoosterPack("booster_pack2");
                        });
                        break;

                    }
                case "com.idlepark.supportpack": {
                        Util.CallFrameDelayed(11, () => {
                            BuyBoosterPack("booster_pack3");
                        });
                        break;
                    }

            }
        }
    }

    private void OnBuyRemoveAds() {
        // If the flag is already set, nothing is written and no update event is raised.
        if (hasRemoveAds) return;

        hasRemoveAds = true;

        if (OnStoreUpdate != null)
            OnStoreUpdate(this, EventArgs.Empty);
    }

    #endregion functions

    /// <summary>
    /// The mapping matches RestorePurchases, but packs activate immediately here. Unknown ids are
    /// ignored.
    /// </summary>
    private void HandleOnPurchaseProduct(Product product) {
        switch (product.id) {
            case "com.idlepark.removeads":
                Debug.Log("On purchase remove ads");
                OnBuyRemoveAds();

                break;
            case "com.idlepark.starterpack":
                BuyBoosterPack("booster_pack1");
                break;
            case "com.idlepark.boosterpack":
                BuyBoosterPack("booster_pack2");
                break;
            case "com.idlepark.supportpack":
                BuyBoosterPack("booster_pack3");
                break;
        }
    }

    #region IProvider
    public void Awake() {

    }

    public void Start() {
        GameServices.Store.OnPurchaseProduct += this.HandleOnPurchaseProduct;
    }

    public void Destroy() {
        GameServices.Store.OnPurchaseProduct -= this.HandleOnPurchaseProduct;
    }

    #endregion IProvider
}
