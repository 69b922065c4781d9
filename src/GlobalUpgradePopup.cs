/*
 * Shows a popup menu that lists four upgrade rows for the selected currency tab ("gold" or
 * "diamond"), and also sells a remove-ads store product and a timed daily upgrade. Each open runs
 * OnBeforeAppear, which picks a tab, rebuilds the rows through UpdateUI (RemoveList then
 * CreateList), and shows the store price, fetching products first if the store has not fetched
 * them yet. Buying a row spends currency, awards XP, shows a notification and rebuilds the list. A
 * UIBind gold binding only refreshes the existing rows. Update redraws the daily upgrade every
 * frame, and both its diamond purchase and its rewarded video end in ActivateDailyUpgrade.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using BrataRen.MenuSystem;
using BrataRen.Framework.Services.StoreSystem;
using System.Collections.Generic;

public class GlobalUpgradePopup : Menu
{
    public Button closeButton;
    public GameObject globalUpgradeItemPrefab;
    public GameObject listContent;
    public Button GoldUpgradesTab;
    public Button DiamondUpgradesTab;
    public GameObject RemoveAdsContainer;
    public Button RemoveAdsButton;
    public TextMeshProUGUI RemoveAdsText;
    public GameObject loadingContainer;
    public GameObject loadingIcon;
    public Image DailyUpgradeIcon;
    public TextMeshProUGUI DailyUpgradeInfoText;
    public GameObject DailyUpgradeButtonContainer;
    public Button DailyUpgradeBuyButton;
    public Button DailyUpgradeRewardedButton;
    public TextMeshProUGUI DailyUpgradePriceText;
    public GameObject DailyUpgradeRemainingContainer;
    public TextMeshProUGUI DailyUpgradeRemainingText;
    public GameObject DailyRewardedInfoContainer;
    public GameObject DailyRewardedLoadingContainer;


    /// <summary>
    /// Holds "gold" or "diamond"; CreateList and OnToggleTabs treat any value other than "gold" as
    /// the diamond tab.
    /// </summary>
    string selectedTab = "gold";
    /// <summary>
    /// Rows now parented under listContent; RemoveList destroys and empties them, CreateList
    /// appends four, and UpdateUIWithGold refreshes each in place.
    /// </summary>
    List<GlobalUpgradeItemUIController> listItems = new List<GlobalUpgradeItemUIController>();

    void Start()
    {
        closeButton.onClick.AddListener(OnClickCloseButton);
        GoldUpgradesTab.onClick.AddListener(OnToggleTabs);
        DiamondUpgradesTab.onClick.AddListener(OnToggleTabs);
        RemoveAdsButton.onClick.AddListener(OnClickRemoveAdsButton);
        DailyUpgradeBuyButton.onClick.AddListener(OnClickDailyUpgradeBuyButton);
        DailyUpgradeRewardedButton.onClick.AddListener(OnClickDailyUpgradeRewardedButton);

        // OnBeforeAppear of the first open has already built the rows; rebuild them, not add four more.
        UpdateUI();

        // Gold changes refresh row state without rebuilding the list; OnDestroy removes this
        // binding.
        UIBind.Instance.Bind("currency.gold", UpdateUIWithGold);
    }

    protected override void OnBeforeAppear()
    {
        base.OnBeforeAppear();
        UpdateUI();
        IStore store = GameServices.Store;
        // The remove-ads offer is hidden once StoreManager reports it owned, and re-checked on
        // every open.
        RemoveAdsContainer.gameObject.SetActive(!GameServices.GetService<StoreManager>().hasRemoveAds);
        // With products already fetched the price is shown at once; otherwise UpdateStoreUI runs
        // as the fetch callback with the fetch result.
        if (store.didFetchProducts)
        {
			UpdateStoreUI(true);
        }
        else
        {
            store.FetchProducts(UpdateStoreUI);
        }

        GameEntity dailyUpgradeEntity = UpgradeUtils.GetDailyUpgradeEntity();
        // The "visible" event fires only when the daily upgrade exists and is not active, the case
        // where its buy and rewarded buttons are shown.
        if (dailyUpgradeEntity != null && dailyUpgradeEntity.hasDailyUpgrade && !dailyUpgradeEntity.dailyUpgrade.isActive)
        {
            AnalyticsUtils.SendRewardedEvent("daily_upgrade", "visible", "1");
        }

        // Opens on the diamond tab only when no gold upgrade can be bought but a permanent one
        // can: false/true gives "diamond", while a purchasable gold upgrade always gives "gold".
        selectedTab = !PlayerUtils.CanPurchaseGlobalUpgrade() && PlayerUtils.CanPurchasePermanentUpgrade() ? "diamond" : "gold";
        // This second rebuild applies the tab chosen just above; the first one used the previous
        // selectedTab.
        UpdateUI();
    }

    void Update()
    {
        if (loadingContainer.activeInHierarchy)
        {
            // Turns 180 degrees per second whatever the frame rate: at 60 fps each frame adds 3
            // degrees.
            loadingIcon.transform.eulerAngles += new Vector3(0, 0, 180 * Time.deltaTime);
        }

        // Runs every frame so the remaining timer, the price and the buy button's affordability
        // stay current.
        UpdateDailyUpgradeUI();
    }

    void UpdateStoreUI(bool isFetched)
    {
        IStore store = GameServices.Store;
		if (isFetched)
		{
			RemoveAdsButton.interactable = true;
			// Shows the product's price text, or a single space when the store has no product with
			// this id.
			RemoveAdsText.text = store.GetProductWithID("com.idlepark.removeads").HasValue ? store.GetProductWithID("com.idlepark.removeads").Value.priceText : " ";
		}
		else
		{
			// A failed or pending fetch leaves the button disabled with a loading label.
			RemoveAdsButton.interactable = false;
			RemoveAdsText.text = "Loading...";
		}
    }

    void OnClickRemoveAdsButton()
    {
        AnalyticsUtils.SendStoreFunnelEvent("item_click", "remove_ads");
        AnalyticsUtils.SendUIEvent("removeads", GetType().Name);
        IStore store = GameServices.Store;
        // The overlay stays up until the success or failure callback hides it.
        loadingContainer.SetActive(true);
        store.PurchaseProductWithID("com.idlepark.removeads", OnRemoveAdsPurchaseSuccess, OnRemoveAdsPurchaseFailure);
    }

    bool OnRemoveAdsPurchaseSuccess(Product product)
    {
        AnalyticsUtils.SendStoreFunnelEvent("success", "remove_ads");
        loadingContainer.SetActive(false);
        // Records the purchase with StoreManager, then hasRemoveAds is read again to hide the
        // offer.
        GameServices.GetService<StoreManager>().BuyProduct("com.idlepark.removeads");
        UIUtils.ShowGenericPopup("Info", "Purchase Completed", "OK!");
        RemoveAdsContainer.gameObject.SetActive(!GameServices.GetService<StoreManager>().hasRemoveAds);
        return true;
    }

    void OnRemoveAdsPurchaseFailure(StoreError error)
    {
        loadingContainer.SetActive(false);
        UIUtils.ShowGenericPopup("Info", "Purchase Failure", "OK!");
    }

    void CreateList()
    {
        // Both available sets are refreshed, but only the selected tab's array is used below.
        UpgradeUtils.SetAvailableGlobalUpgrades();
        UpgradeUtils.SetAvailablePermanentUpgrades();
        GameEntity[] upgradeEntities = selectedTab.Equals("gold") ? UpgradeUtils.GetAvaliableGlobalUpgrades() : UpgradeUtils.GetAvaliablePermanentUpgrades();

        // Exactly four rows are built, reading upgradeEntities[0] to [3].
        for (int i = 0; i < 4; i++)
        {
            GameObject go = GameObject.Instantiate(globalUpgradeItemPrefab);
            go.transform.SetParent(listContent.transform);
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;

            GlobalUpgradeItemUIController ui = go.GetComponent<GlobalUpgradeItemUIController>();
            GameEntity upgrade = upgradeEntities[i];

            // upgrade and ui are locals of each iteration, so each closure captures its own row's
            // entity and controller.
            ui.AddListener(() => OnBuy(upgrade, ui));
            ui.Set(upgrade);

            listItems.Add(ui);
        }
    }

    void RemoveList()
    {
        for (int i = 0; i < listItems.Count; i++)
        {
            // Unity's Destroy takes effect at the end of the frame, while Clear empties the list
            // at once, so rows built right after are the only ones tracked.
            Destroy(listItems[i].gameObject);
        }
        listItems.Clear();
    }

    void OnBuy(GameEntity entity, GlobalUpgradeItemUIController controller)
    {
        // An interstitial is requested through the ad manager's rules before the purchase is
        // applied.
        GameServices.AdManager.ShowInterstitialWithRules();
        ShowNotification(entity);
        entity.isPurchased = true;
        // Permanent upgrades are paid in diamonds, the rest in gold, for the entity's
        // purchaseCost.
        PlayerUtils.SpendCurrency(entity.isPermanent ? "diamond" : "gold", entity.purchaseCost.value);

        AnalyticsUtils.SendUIEvent("buy_global_upgrade", GetType().Name);
        LevelConfigComponent levelConfig = Contexts.sharedInstance.config.levelConfig;
        if (entity.isPermanent)
        {
            AnalyticsUtils.SendEconSpendEvent("diamond", "buy", entity.id.value, "null", entity.id.value, "null", "1", entity.purchaseCost.value.ToString());
            PlayerUtils.AddXp(levelConfig.diamondUpgradePurchasedXp);
            FloatingImageManager.Instance.Fly("level", controller.buyButton.transform.position);
        }
        else
        {
            AnalyticsUtils.SendEconSpendEvent("gold", "buy", entity.id.value, "null", entity.id.value, "null", "1", entity.purchaseCost.value.ToString());
            PlayerUtils.AddXp(levelConfig.globalUpgradePurchasedXp);
            FloatingImageManager.Instance.Fly("level", controller.buyButton.transform.position);
        }

        UIUtils.UpdateIdleInfo();
        // The entity is marked purchased and currency spent before the rows are rebuilt from the
        // refreshed available sets.
        UpdateUI();
    }

    /// <summary>
    /// Builds the in-game notification from the first matching effect component; only a ride income
    /// upgrade sets a title and icon, and the others take the icon from the config entry.
    /// </summary>
    void ShowNotification(GameEntity entity)
    {
        string id = string.Empty;
        double value = 0;
        string title = string.Empty;
        string icon = string.Empty;

        if (entity.hasEnergyIncrease)
        {
            id = "energy_increase";
            value = entity.energyIncrease.value;
        }
        else if (entity.hasIncomeIncrease)
        {
            id = "global_income_increase";
            value = entity.incomeIncrease.value;
        }
        else if (entity.hasPeriodDecrease)
        {
            id = "global_period_decrease";
            // A period decrease stores the remaining factor, so the shown amount is its
            // complement: 0.8 becomes 0.2.
            value = 1 - entity.periodDecrease.value;
        }
        else if (entity.hasRideIncomeIncrease)
        {
            id = "ride_production_increase";
            value = entity.rideIncomeIncrease.value;
            title = ConfigManager.GetConfigEntity(entity.rideIncomeIncrease.effected).info.title;
            icon = ConfigManager.GetConfigEntity(entity.rideIncomeIncrease.effected).info.sprite;
        }
        ConfigEntity config = ConfigManager.GetConfigEntity(id);
        string notificationText = config.notificationInfo.text;
        if (string.IsNullOrEmpty(icon))
        {
            icon = config.notificationInfo.image;
        }
        // Turns the fraction into a percent for "*x*": 0.2 becomes 20, and an income increase of
        // 0.5 becomes 50.
        value *= 100;
        IngameNotificationSystem.CreateIngameNotification(title, icon, notificationText.Replace("*x*", value.ToString()), config.notificationInfo.time);
    }

    void OnToggleTabs()
    {
        // Each click flips the tab, sends the matching analytics event, then rebuilds the rows.
        if (selectedTab.Equals("gold"))
        {
            AnalyticsUtils.SendUIEvent("permanent_global_upgrade_tab", GetType().Name);
            selectedTab = "diamond";
        }
        else
        {
            AnalyticsUtils.SendUIEvent("temporary_global_upgrade_tab", GetType().Name);
            selectedTab = "gold";
        }

        UpdateUI();
    }

    void UpdateUI()
    {
        // The button of the tab already selected is disabled, so only the other tab can be
        // clicked.
        GoldUpgradesTab.interactable = !selectedTab.Equals("gold");
        DiamondUpgradesTab.interactable = selectedTab.Equals("gold");
        RemoveList();
        CreateList();
    }

    void UpdateUIWithGold(object obj)
    {
        // A hidden popup skips the refresh; the next open rebuilds the rows anyway.
        if (!gameObject.activeInHierarchy)
        {
            return;
        }

        foreach (GlobalUpgradeItemUIController item in listItems)
        {
            item.UpdateUI();
        }
    }

    void OnDestroy()
    {
        // The close button listeners and the gold binding are removed here.
        closeButton.onClick.RemoveAllListeners();
        UIBind.Instance.Unbind("currency.gold", UpdateUIWithGold);
    }

    void OnClickCloseButton()
    {
        AnalyticsUtils.SendUIEvent("close", GetType().Name);
        // The popup closes first, then the "close" event is sent if the daily upgrade was still on
        // offer.
        menuManager.Close<GlobalUpgradePopup>();

        GameEntity dailyUpgradeEntity = UpgradeUtils.GetDailyUpgradeEntity();
        if (dailyUpgradeEntity != null && dailyUpgradeEntity.hasDailyUpgrade && !dailyUpgradeEntity.dailyUpgrade.isActive)
        {
            AnalyticsUtils.SendRewardedEvent("daily_upgrade", "close", "1");
        }
    }

    void UpdateDailyUpgradeUI()
    {
        GameEntity dailyUpgradeEntity = UpgradeUtils.GetDailyUpgradeEntity();
        if (dailyUpgradeEntity != null)
        {
            // Text and the default icon come from the config entry that has the daily upgrade's
            // id.
            ConfigEntity configEntity = ConfigManager.GetConfigEntity(dailyUpgradeEntity.id.value);
            string icon = configEntity.info.sprite;
            if (dailyUpgradeEntity.hasRideIncomeIncrease)
            {
                // A ride income upgrade shows the affected ride's sprite instead.
                icon = ConfigManager.GetConfigEntity(dailyUpgradeEntity.rideIncomeIncrease.effected).info.sprite;
            }
            DailyUpgradeIcon.sprite = SpriteLoader.GetSprite(icon);
            double value = 0;
            if (dailyUpgradeEntity.hasEnergyIncrease)
            {
                value = dailyUpgradeEntity.energyIncrease.value;
            }
            else if (dailyUpgradeEntity.hasIncomeIncrease)
            {
                value = dailyUpgradeEntity.incomeIncrease.value;
            }
            else if (dailyUpgradeEntity.hasPeriodDecrease)
            {
                value = dailyUpgradeEntity.periodDecrease.value;
            }
            else if (dailyUpgradeEntity.hasRideIncomeIncrease)
            {
                value = dailyUpgradeEntity.rideIncomeIncrease.value;
            }
            if (dailyUpgradeEntity.hasPeriodDecrease)
            {
                // Period decreases append the reduction after "%": a value of 0.75 shows 25.
                DailyUpgradeInfoText.text = configEntity.info.title + "\n" + configEntity.info.description + "%" + 100 * (1 - value);
            }
            else if (dailyUpgradeEntity.hasRideIncomeIncrease)
            {
                // The title's "*x*" takes the affected ride's title, and the description's "*x*"
                // takes the percent, so 0.3 shows 30.
                DailyUpgradeInfoText.text = configEntity.info.title.Replace("*x*", ConfigManager.GetConfigEntity(dailyUpgradeEntity.rideIncomeIncrease.effected).info.title) + "\n" + configEntity.info.description.Replace("*x*", (value * 100).ToString());
            }
            else
            {
                DailyUpgradeInfoText.text = configEntity.info.title + "\n" + configEntity.info.description.Replace("*x*", (value * 100).ToString());
            }

            // Buttons and remaining timer are shown one at a time, set by isActive.
            DailyUpgradeButtonContainer.gameObject.SetActive(!dailyUpgradeEntity.dailyUpgrade.isActive);
            DailyUpgradeRemainingContainer.gameObject.SetActive(dailyUpgradeEntity.dailyUpgrade.isActive);
            if (dailyUpgradeEntity.dailyUpgrade.isActive)
            {
                DailyUpgradeRemainingText.text = UIUtils.FormatTime(dailyUpgradeEntity.dailyUpgrade.timer);
            }
            else
            {
                DailyUpgradePriceText.text = CurrencyUtils.Minify(dailyUpgradeEntity.purchaseCost.value) + " <sprite name=\"diamond\">";
                // Buy is enabled only while the player holds enough diamonds, checked again each
                // frame.
                DailyUpgradeBuyButton.interactable = PlayerUtils.HasCurrency("diamond", dailyUpgradeEntity.purchaseCost.value);
            }
        }

    }

    void OnClickDailyUpgradeBuyButton()
    {
        GameEntity dailyUpgradeEntity = UpgradeUtils.GetDailyUpgradeEntity();
        if (dailyUpgradeEntity != null)
        {
            // This handler runs only through the buy button, which UpdateDailyUpgradeUI enables
            // only when diamonds suffice.
            PlayerUtils.SpendCurrency("diamond", dailyUpgradeEntity.purchaseCost.value);
            // Counts purchases per upgrade id in the generator's boughtUpgrades.
            Contexts.sharedInstance.game.dailyUpgradeGenerator.boughtUpgrades[dailyUpgradeEntity.id.value]++;
            AnalyticsUtils.SendUIEvent("daily_upgrade", GetType().Name);
            AnalyticsUtils.SendEconSpendEvent("diamond", "buy", dailyUpgradeEntity.id.value, "null", dailyUpgradeEntity.id.value, "null", "1", dailyUpgradeEntity.purchaseCost.value.ToString());

            ActivateDailyUpgrade(dailyUpgradeEntity);
        }
    }

    void OnClickDailyUpgradeRewardedButton()
    {
        // A loading state replaces the info and the button is disabled until a callback restores
        // or grants.
        DailyRewardedLoadingContainer.SetActive(true);
        DailyRewardedInfoContainer.SetActive(false);
        DailyUpgradeRewardedButton.interactable = false;

        // InitialState goes in as a further callback along with 5, restoring the loading
        // container, info container and button.
        GameServices.AdManager.ShowRewardedVideoWithTimeLimit(
            OnRewardedShown,
            OnRewardedFailed, InitialState, 5);
        AnalyticsUtils.SendRewardedEvent("daily_upgrade", "click", "1");
    }

    void OnRewardedFailed()
    {
        Debug.Log("Failed");
        UIUtils.ShowGenericPopup("Something went wrong", "Video failed to load. Try again later.", "Okay");
        // Restores the button so the player can try the video again.
        InitialState();
        AnalyticsUtils.SendRewardedEvent("daily_upgrade", "fail_to_fill", "1");
    }

    void OnRewardedShown()
    {
        GameEntity dailyUpgradeEntity = UpgradeUtils.GetDailyUpgradeEntity();
        if (dailyUpgradeEntity != null)
        {
            // A watched video grants the same activation as paying diamonds.
            ActivateDailyUpgrade(dailyUpgradeEntity);
        }
        AnalyticsUtils.SendRewardedEvent("daily_upgrade", "success", "1");
    }

    void ActivateDailyUpgrade(GameEntity entity)
    {
        entity.dailyUpgrade.isActive = true;
        // Sets "update_attraction" through UIBind and refreshes idle info, so boosted values are
        // redrawn after activation.
        UIBind.Instance.Set("update_attraction", 0);
        UIUtils.UpdateIdleInfo();

        GameEntity commandEntity = Contexts.sharedInstance.game.CreateEntity();
        // The time target is the reciprocal of the period boost: a boost of 0.8 gives 1.25.
        commandEntity.AddChallengeCommand("reach_time_multiplier", 1 / AttractionUtils.GetGlobalPeriodBoostValue());
        commandEntity = Contexts.sharedInstance.game.CreateEntity();
        commandEntity.AddChallengeCommand("reach_income_multiplier", AttractionUtils.GetGlobalIncomeBoostValue());
    }

    /// <summary>
    /// Resets the rewarded controls to their resting state: info visible, loading hidden, button
    /// shown and clickable.
    /// </summary>
    void InitialState()
    {
        DailyRewardedLoadingContainer.SetActive(false);
        DailyRewardedInfoContainer.SetActive(true);
        DailyUpgradeRewardedButton.interactable = true;
        DailyUpgradeRewardedButton.gameObject.SetActive(true);
    }
}
