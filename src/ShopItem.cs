/*
 * Shows one in-app purchase from config with the store's price text and runs the purchase when its
 * button is clicked. A progress popup opens first; on success the perk rewards are activated, a
 * completion popup shows and each reward perk gets an in-game notification; on failure a failure
 * popup shows.
 */
using BrataRen.Framework.Services.StoreSystem;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ShopItem : MonoBehaviour
{
    public Image icon;
    public TextMeshProUGUI title;
    public TextMeshProUGUI description;
    public Button purchaseButton;
    public Text priceText;

    /// <summary>
    /// Assigned in Set and read by the click handler, so Set must run before the button is used.
    /// </summary>
    ConfigEntity iapCfg;

    void Start()
    {
        purchaseButton.onClick.AddListener(OnPurchaseButtonClicked);
    }

    private void OnDestroy()
    {
        purchaseButton.onClick.RemoveListener(OnPurchaseButtonClicked);
    }

    public void Set(string iapId)
    {
        var store = GameServices.Store;

        iapCfg = ConfigManager.GetConfigEntity(iapId);
        title.text = iapCfg.info.title;
        description.text = iapCfg.info.description;
        icon.sprite = SpriteLoader.GetSprite(iapCfg.info.sprite);

        Product? iapProductDataNullable = store.GetProductWithID(iapCfg.iAP.key);
        // Without a store product the price reads Error and the button stays disabled.
        if (iapProductDataNullable != null)
        {
            Product iapProductData = iapProductDataNullable.Value;
            priceText.text = iapProductData.priceText;
            purchaseButton.interactable = true;
        }
        else
        {
            priceText.text = "Error";
            purchaseButton.interactable = false;
        }
    }

    private void OnPurchaseButtonClicked()
    {
        UIUtils.ShowGenericPopup("Info", "Transactions in progress...", null, null, false);
        GameServices.Store.PurchaseProductWithID(iapCfg.iAP.key, OnSuccess, OnFail);
        AnalyticsUtils.SendStoreFunnelEvent("item_click", iapCfg.iAP.key);
    }

    private bool OnSuccess(Product arg)
    {
        PerkUtils.ActivateIAPPerkRewards(iapCfg.id.value);
        AnalyticsUtils.SendStoreFunnelEvent("success", iapCfg.iAP.key);
        UIUtils.ShowGenericPopup("Info", "Purchase Completed", "OK!", null, true);

        // One notification per perk id listed in the config's IAP rewards.
        foreach (string perkId in iapCfg.iAPRewards.perks)
        {
            InfoComponent info = ConfigManager.GetConfigEntity(perkId).info;
            IngameNotificationSystem.CreateIngameNotification(string.Empty, info.sprite, info.title);
        }

        return true;
    }

    private void OnFail(StoreError obj)
    {
        UIUtils.ShowGenericPopup("Info", "Purchase Failure", "OK!");
    }
}
