/*
 * Shows the currently active booster pack offer: its title, a countdown, a list of its perks and a
 * purchase button priced from the store. Each time the popup appears, it reads the active pack id
 * from the game context and rebuilds the perk list through the list controller's callback. It also
 * appends an ad-removal entry when the player does not own it yet. The perks list records the ids
 * actually shown, so a successful purchase raises one in-game notification for each. The purchase
 * button stays disabled until store products are fetched, and a bound state value of expired
 * closes the popup.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using TMPro;
using BrataRen.MenuSystem;
using Entitas;
using BrataRen.Framework.Services.StoreSystem;
using System;

public class BoosterPackPopup : Menu
{
    public Button closeButton;
    public TextMeshProUGUI packName;
    public TextMeshProUGUI time;
    public ListController list;

    public Button purchaseButton;
    public TextMeshProUGUI priceText;
    /// <summary>
    /// Looked up again on every access from currentPackId, so it only points at the right pack
    /// after SetPack has run.
    /// </summary>
    private ConfigEntity cfgEntity { get { return ConfigManager.GetConfigEntity(currentPackId); } }

    private string currentPackId;
    /// <summary>
    /// Ids of perks that ended up visible, plus remove_ads when that entry was added; cleared on
    /// each appearance and read by onSuccess.
    /// </summary>
    private List<string> perks = new List<string>();

    void Start ()
    {
        closeButton.onClick.AddListener(OnCloseButtonClicked);
        purchaseButton.onClick.AddListener(OnPurchaseButtonClicked);
        
        UIBind.Instance.Bind("booster_pack_state", OnBoosterPackStateChanged);
    }

    void OnDestroy()
    {
        UIBind.Instance.Unbind("booster_pack_state", OnBoosterPackStateChanged);
    }

    void Update()
    {
        // Refreshes the countdown every frame from the shared timer, read as seconds; e.g. 125
        // becomes a span of 2 minutes 5 seconds before formatting.
        time.text = UIUtils.FormatTime(TimeSpan.FromSeconds(Contexts.sharedInstance.game.boosterPacks.activePackTimer));
    }

    private void OnBoosterPackStateChanged(object obj)
    {
        if (obj != null)
        {
            var state = obj.ToString();
            // Any other state string is ignored.
            if (state.Equals("expired"))
            {
                menuManager.Close<BoosterPackPopup>();
            }
        }
    }

    public void SetPack()
    {
        currentPackId = Contexts.sharedInstance.game.boosterPacks.activePack;
    }

    protected override void OnBeforeAppear()
    {
        // Cleared before the list is rebuilt so perks from an earlier showing do not carry over,
        // and the button stays off until prices are known.
        perks.Clear();
        purchaseButton.interactable = false;
        // Must run before cfgEntity is first read below.
        SetPack();
        packName.text = cfgEntity.info.title;
        list.CreateList(cfgEntity.iAPRewards.perks.Length, onListItemCreated);

        // Its callback records remove_ads so the success notifications include this extra row.
        if (!GameServices.GetService<StoreManager>().hasRemoveAds)
        {
            list.AddElement((go) =>
            {
                var item = go.GetComponent<BoosterPackItem>();
                item.text.text = "Remove Ads";

                item.icon.sprite = SpriteLoader.GetSprite("Icons@RemoveAds.png");
                perks.Add("remove_ads");
            });
        }

        var store = GameServices.Store;

        // If products were already fetched the UI updates at once; otherwise UpdateUI is the fetch
        // callback.
        if (!store.didFetchProducts)
            store.FetchProducts(UpdateUI);
        else
            UpdateUI(true);
    }

    private void UpdateUI(bool isFetched)
    {
        var store = GameServices.Store;

        if (isFetched)
        {
            purchaseButton.interactable = true;

            var product = store.GetProductWithID(cfgEntity.iAP.key);
            // A fetched store lacking this product still enables the button but shows Error as the
            // price.
            if (product != null)
                priceText.text = product.Value.priceText;
            else
                priceText.text = "Error";
        }
        else
        {
            purchaseButton.interactable = false;
            priceText.text = "Loading...";
        }
    }

    private void onListItemCreated(int index, GameObject go)
    {
        var perk = cfgEntity.iAPRewards.perks[index];
        var perkCfg = ConfigManager.GetConfigEntity(perk);

        var item = go.GetComponent<BoosterPackItem>();
        item.text.text = perkCfg.info.title;

        // next_ride perks take their icon from the attraction GetNextRide returns; on null the row
        // is hidden and the perk is left out of perks, so no notification is raised for it.
        if (perkCfg.perk.type.Equals("next_ride"))
        {
            var attractionId = AttractionUtils.GetNextRide();
            if (attractionId != null)
            {
                var attractionCfg = ConfigManager.GetConfigEntity(attractionId);
                item.icon.sprite = SpriteLoader.GetSprite(attractionCfg.info.sprite);

                perks.Add(perk);
            }
            else
            {
                go.SetActive(false);
            }
        }
        else
        {
            item.icon.sprite = SpriteLoader.GetSprite(perkCfg.info.sprite);
            perks.Add(perk);
        }
    }

    private void OnPurchaseButtonClicked()
    {
        UIUtils.ShowGenericPopup("Info", "Transactions in progress...");

        var store = GameServices.Store;
        store.PurchaseProductWithID(cfgEntity.iAP.key, onSuccess, onFail);
        // The int cast drops the fractional part of the remaining timer.
        AnalyticsUtils.SendOfferEvent("button_click", (int)Contexts.sharedInstance.game.boosterPacks.activePackTimer, Contexts.sharedInstance.game.boosterPacks.activePack);
    }

    private bool onSuccess(Product arg)
    {
        menuManager.Close<BoosterPackPopup>();

        // Grants the pack stored at appearance time, not whatever is active now.
        GameServices.GetService<StoreManager>().BuyBoosterPack(currentPackId);

        UIUtils.ShowGenericPopup("Info", "Purchase Completed", "OK!");

        foreach (var perk in perks)
        {
            if (perk.Equals("remove_ads"))
            {
                // remove_ads has no config entry, so fixed icon and text are used.
                IngameNotificationSystem.CreateIngameNotification(string.Empty, "Icons@RemoveAds.png", "Remove Ads");
            }
            else
            {
                var info = ConfigManager.GetConfigEntity(perk).info;
                IngameNotificationSystem.CreateIngameNotification(string.Empty, info.sprite, info.title);
            }
        }
        AnalyticsUtils.SendOfferEvent("purchase_completed", (int)Contexts.sharedInstance.game.boosterPacks.activePackTimer, Contexts.sharedInstance.game.boosterPacks.activePack);
        return true;
    }

    private void onFail(StoreError obj)
    {
        UIUtils.ShowGenericPopup("Info", "Purchase Failure", "OK!");
        AnalyticsUtils.SendOfferEvent("purchase_failed", (int)Contexts.sharedInstance.game.boosterPacks.activePackTimer, Contexts.sharedInstance.game.boosterPacks.activePack);
    }

    private void OnCloseButtonClicked()
    {
        menuManager.Close<BoosterPackPopup>();
    }
}
