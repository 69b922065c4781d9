/*
 * Lists each attraction from the config Attraction group as a buyable row and turns a row's buy
 * action into a ride purchase. CreateList builds one row per config entity when the menu first
 * initializes. UpdateListItems then shows only rows whose id is neither placed in a slot nor under
 * construction, and it runs again before each appearance and on every gold change. OnBuy spends
 * gold and queues a CreateRideCommand entity for the single purchasable slot. It then records
 * stats, XP, analytics and challenge progress, and closes the popup.
 */
using System.Collections.Generic;
using System.Linq;
using BrataRen.MenuSystem;
using BrataRen.Tutorial;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class AttractionPurchasePopup : Menu
{
    public Button closeButton;
    
    public GameObject attractionListItemPrefab;
    public GameObject listContent;

    /// <summary>
    /// Keyed by config id. Attraction ids must be unique, because Dictionary.Add throws on a
    /// repeated key.
    /// </summary>
    private Dictionary<string, AttractionItemUIController> listItems = new Dictionary<string, AttractionItemUIController>();
    /// <summary>
    /// The lambda is kept here so that OnDestroy can hand the same delegate instance to Unbind.
    /// </summary>
    private System.Action<object> onGoldChanged;

    private void Start()
    {
        closeButton.onClick.AddListener(OnCloseButtonClicked);
        UIBind.Instance.Bind("currency.gold", onGoldChanged = (obj)=>
        {
            UpdateListItems();
        });
    }

    protected override void InitBeforeEnable()
    {
        base.InitBeforeEnable();
        CreateList();
    }

    protected override void OnBeforeAppear()
    {
        base.OnBeforeAppear();
        UpdateListItems();
    }

    private void CreateList()
    {
        var group = Contexts.sharedInstance.config.GetGroup(ConfigMatcher.Attraction);
        foreach (var configEntity in group)
        {
            var go = Instantiate(attractionListItemPrefab);
            // SetParent keeps the world position by default, so scale and local position are reset
            // to put the row at the content origin at unit size.
            go.transform.SetParent(listContent.transform);
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            var uiController = go.GetComponent<AttractionItemUIController>();
            // Each foreach iteration captures its own configEntity, so every row buys its own id.
            uiController.AddListener(()=>
            {
                OnBuy(configEntity.id.value);
            });
            listItems.Add(configEntity.id.value,uiController);
        }
    }
    
    private void UpdateListItems()
    {
        var slots = Contexts.sharedInstance.game.GetGroup(GameMatcher.SlotItem).GetEntities();
        var constructions = Contexts.sharedInstance.game.GetGroup(GameMatcher.RideConstruction).GetEntities();
        foreach (var kv in listItems)
        {
            // A row is hidden if its id matches a SlotItem entity's id or a RideConstruction's
            // rideId, so a ride already placed or being built is not offered again.
            if (!slots.Any(arg => arg.id.value.Equals(kv.Key)) && !constructions.Any(arg => arg.rideConstruction.rideId.Equals(kv.Key)))
            {
                var configEntity = ConfigManager.GetConfigEntity(kv.Key);
                kv.Value.Set(configEntity);
                kv.Value.gameObject.SetActive(true);
            }
            else
            {
                kv.Value.gameObject.SetActive(false);
            }
        }
    }

    void OnBuy(string id)
    {
        var freeSlots = Contexts.sharedInstance.game.GetGroup(GameMatcher.Purchasable);
        // A slot is used only when exactly one purchasable entity exists. With zero or several,
        // the method returns before any gold is spent.
        var freeSlot = freeSlots.count == 1 ? freeSlots.GetEntities()[0] : null;
        if (freeSlot == null)
        {
            return;
        }
        // Gold is spent before the ride command is queued. The cost is computed again for the
        // spend analytics event below.
        PlayerUtils.SpendCurrency("gold", AttractionUtils.GetPurchaseCost(id));
        var entity = Contexts.sharedInstance.game.CreateEntity();
        entity.AddCreateRideCommand(freeSlot.id.value, id);
        var levelConfig = Contexts.sharedInstance.config.levelConfig;
        PlayerUtils.AddXp(levelConfig.ridePurchasedXp);
        
        var rideLevel = AttractionUtils.GetRideLevel(id);
        AnalyticsUtils.SendUIEvent("purchase_ride", GetType().Name);
        AnalyticsUtils.SendEconSpendEvent("gold","buy",id,rideLevel.ToString(),id,rideLevel.ToString(),"1",AttractionUtils.GetPurchaseCost(id).ToString());
        UIUtils.UpdateIdleInfo();
        var attractionStats = Contexts.sharedInstance.game.playerEntity.attractionStats.dict;
        // The first purchase of an id adds a fresh AttractionStat before the count is incremented.
        if (!attractionStats.ContainsKey(id))
        {
            attractionStats.Add(id, new AttractionStat());
        }
        
        attractionStats[id].purchaseCount++;
        OnCloseButtonClicked();
        TutorialController.Instance.PublishNextEvent();
        if (GameServices.TutorialManager.IsEventDone("enough_gold_for_tlevel"))
        {
            GameServices.AdManager.ShowInterstitialWithRules();
        }
        
        if (id.Equals("ride8"))
        {
            NativeReviewRequest.RequestReview();
        }
        
        var rideChallengeCommand = Contexts.sharedInstance.game.CreateEntity();
        // Two challenge commands are posted: one keyed per ride, for example "purchase_ride8", and
        // one shared "purchase_ride".
        rideChallengeCommand.AddChallengeCommand("purchase_" + id, 1);
        var anyRideChallengeCommand = Contexts.sharedInstance.game.CreateEntity();
        anyRideChallengeCommand.AddChallengeCommand("purchase_ride", 1);
    }
    

    private void OnDestroy()
    {
        closeButton.onClick.RemoveAllListeners();
        UIBind.Instance.Unbind("currency.gold", onGoldChanged);
    }

    private void OnCloseButtonClicked()
    {
        menuManager.Close<AttractionPurchasePopup>();
        AnalyticsUtils.SendUIEvent("close",GetType().Name);
    }
}
