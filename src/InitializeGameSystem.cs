/*
 * Builds the game world at startup by loading any saved data, preparing session and tutorial
 * state, and then either creating a fresh set of player, perk, booster, attraction and slot
 * entities or rebuilding them from the save. A null save selects the new-game path. Initialize is
 * the entry point, and it stores the context that NewGame and LoadGame both write into, so it must
 * be set before either runs. Loaded entities get their view and derived components added after
 * deserialization. Configured slots that are missing from the save are created, so every
 * configured slot ends up with an entity. Currency, idle and XP displays are refreshed last.
 */
using Entitas;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class InitializeGameSystem : IInitializeSystem
{
    /// <summary>
    /// Game context, assigned in Initialize; NewGame, LoadGame and InitializeSlots create all their
    /// entities in it.
    /// </summary>
    private GameContext context;

    public void Initialize()
    {
        context = Contexts.sharedInstance.game;
        // A null result means there is no save and sends control to NewGame below.
        SaveData saveData = GameServices.DataProvider.LoadGame();

        // Kept ahead of NewGame and LoadGame, which both write startGameType into
        // SessionUtils.data.
        SessionUtils.InitSessionData();

        // The tutorial event is published only while it is not marked done, so a completed event
        // is not published again.
        if (!GameServices.TutorialManager.IsEventDone(GameServices.TutorialManager.GetTutorialEventName()))
            BrataRen.Tutorial.TutorialBus.PublishGameEvent(GameServices.TutorialManager.GetTutorialEventName());

        if (saveData == null)
        {
            NewGame();
        }
        else
        {
            LoadGame(saveData);
        }
        AnalyticsUtils.InitalizeConstantEvents();

        // The UI refresh runs after NewGame or LoadGame so it reads the currency, idle and XP
        // values of the entities just created or restored.
        UIUtils.UpdateCurrencyUI("gold");
        UIUtils.UpdateCurrencyUI("diamond");
        UIUtils.UpdateIdleInfo();
        UIUtils.UpdateXpUI();
    }

    private void NewGame()
    {
        // Marks the session as a new game; LoadGame writes midg instead, and OfflineGainSystem
        // later sends this value with its start analytics event.
        SessionUtils.data.startGameType = "newg";
        //playerEntity
        GameEntity playerEntity = context.CreateEntity();
        // A new player starts with zero counters, no selection, empty currency and attraction-stat
        // dictionaries, and Level values (1, 0); LoadGame falls back to those same Level values
        // for saves without them.
        playerEntity.isGame = true;
        playerEntity.isPlayer = true;
        playerEntity.AddOfflineTime(0);
        playerEntity.AddCurrencyStorage(new Dictionary<string, Currency>());
        playerEntity.AddClickBoostCounter(0);
        playerEntity.AddSelected(null);
        playerEntity.AddPrefab("Prefabs/GameBackground");
        playerEntity.AddPrestige(0, 0, null, false, 0);
        playerEntity.AddIdleInfo(0);
        playerEntity.AddPermanantGoldBoost(0);
        playerEntity.AddAttractionStats(new Dictionary<string, AttractionStat>());
        playerEntity.AddLevel(1, 0);

        //persistencePerksEntity
        GameEntity persistencePerksEntity = context.CreateEntity();
        // The two perk entities start with identical components; the only difference between them
        // is that playerPerksEntity is flagged permanent.
        persistencePerksEntity.AddGlobalUpgradePersistence(new Dictionary<string, int>(), -1, 0);
        persistencePerksEntity.AddEnergyIncrease(0);
        persistencePerksEntity.AddPeriodDecrease(1);
        persistencePerksEntity.AddIncomeIncrease(0);
        persistencePerksEntity.AddRideIncomeIncreaseDictionary(new Dictionary<string, double>());

        //playerPerkEntity
        GameEntity playerPerksEntity = context.CreateEntity();
        playerPerksEntity.AddGlobalUpgradePersistence(new Dictionary<string, int>(), -1, 0);
        playerPerksEntity.AddEnergyIncrease(0);
        playerPerksEntity.AddPeriodDecrease(1);
        playerPerksEntity.AddIncomeIncrease(0);
        playerPerksEntity.AddRideIncomeIncreaseDictionary(new Dictionary<string, double>());
        playerPerksEntity.isPermanent = true;

        //Permanant boosters
        context.CreateEntity().AddActivateBoostPowerup(0);
        context.CreateEntity().AddActivateFastForward(0);

        //starter attractions
        Dictionary<string, int> attractionLevels = new Dictionary<string, int>();
        // Gives level 1 to the first INITIAL_UNLOCKED_RIDES attractions, in the order the config
        // group enumerates them; with the constant at 3, the loop adds three ids and breaks.
        // Dictionary.Add throws if two config attractions share an id.
        var configGroup = Contexts.sharedInstance.config.GetGroup(ConfigMatcher.Attraction);
        int index = 0;
        foreach (var configEntity in configGroup)
        {
            attractionLevels.Add(configEntity.id.value, 1);
            index++;
            if (index >= Constants.Game.INITIAL_UNLOCKED_RIDES)
                break;
        }
        playerEntity.AddAttractionLevels(attractionLevels);
        InitializeSlots();
        // The starting gold equals the purchase cost of the attraction with id ride1.
        PlayerUtils.EarnCurrency("gold", AttractionUtils.GetPurchaseCost("ride1"));
    }

    private void LoadGame(SaveData data)
    {
        // midg marks a resumed game for the start analytics event.
        SessionUtils.data.startGameType = "midg";
        // The player is stored as a JSON object under the player key and rebuilt as a new entity
        // in this context.
        var playerData = JsonConvert.DeserializeObject<Dictionary<string, object>>(data.GetData("player").ToString());
        var player = EntityExtensions.DeserializeEntity<GameEntity>(context, playerData);

        // Entitas Add methods throw when a component is already present, so the saved player data
        // must not already hold the components added here. Components that NewGame sets but this
        // method does not add, such as currency storage and prestige, have to come from the save;
        // Level has a fallback further down.
        player.isGame = true;
        player.isPlayer = true;
        player.AddClickBoostCounter(0);
        player.AddSelected(null);
        player.AddPrefab("Prefabs/GameBackground");
        player.AddIdleInfo(0);

        //Load special rewards
        if (data.GetData("visitorRushRewarded") != null && !string.IsNullOrEmpty(data.GetData("visitorRushRewarded").ToString())) {
            // This key and each guarded key after it hold a JSON array of serialized entities that
            // is recreated in this context; a null or empty value skips that group.
            var serializedEntities = JsonConvert.DeserializeObject<List<object>>(data.GetData("visitorRushRewarded").ToString());
            EntityExtensions.DeserializeGroup<GameEntity>(context, serializedEntities);
        }

        if (data.GetData("boostPowerupRewarded") != null && !string.IsNullOrEmpty(data.GetData("boostPowerupRewarded").ToString())) {
            var serializedEntities = JsonConvert.DeserializeObject<List<object>>(data.GetData("boostPowerupRewarded").ToString());
            EntityExtensions.DeserializeGroup<GameEntity>(context, serializedEntities);
        }

        if (data.GetData("fastForwardRewarded") != null && !string.IsNullOrEmpty(data.GetData("fastForwardRewarded").ToString())) {
            var serializedEntities = JsonConvert.DeserializeObject<List<object>>(data.GetData("fastForwardRewarded").ToString());
            EntityExtensions.DeserializeGroup<GameEntity>(context, serializedEntities);
        }

        if (data.GetData("activateBoostPowerup") != null && !string.IsNullOrEmpty(data.GetData("activateBoostPowerup").ToString())) {
            var serializedEntities = JsonConvert.DeserializeObject<List<object>>(data.GetData("activateBoostPowerup").ToString());
            EntityExtensions.DeserializeGroup<GameEntity>(context, serializedEntities);
        }

        if (data.GetData("activateFastForward") != null && !string.IsNullOrEmpty(data.GetData("activateFastForward").ToString())) {
            var serializedEntities = JsonConvert.DeserializeObject<List<object>>(data.GetData("activateFastForward").ToString());
            EntityExtensions.DeserializeGroup<GameEntity>(context, serializedEntities);
        }

        if (data.GetData("boosterPacks") != null && !string.IsNullOrEmpty(data.GetData("boosterPacks").ToString())) {
            var serializedEntities = JsonConvert.DeserializeObject<List<object>>(data.GetData("boosterPacks").ToString());
            EntityExtensions.DeserializeGroup<GameEntity>(context, serializedEntities);
        }

        if(data.GetData("challengeGenerator") != null && !string.IsNullOrEmpty(data.GetData("challengeGenerator").ToString())) {
            var serializedEntities = JsonConvert.DeserializeObject<List<object>>(data.GetData("challengeGenerator").ToString());
            EntityExtensions.DeserializeGroup<GameEntity>(context, serializedEntities);
        }

        if (data.GetData("perkGenerator") != null && !string.IsNullOrEmpty(data.GetData("perkGenerator").ToString()))
        {
            var serializedEntities = JsonConvert.DeserializeObject<List<object>>(data.GetData("perkGenerator").ToString());
            EntityExtensions.DeserializeGroup<GameEntity>(context, serializedEntities);
        }

        if (data.GetData("challenges") != null && !string.IsNullOrEmpty(data.GetData("challenges").ToString()))
        {
            var serializedEntities = JsonConvert.DeserializeObject<List<object>>(data.GetData("challenges").ToString());
            EntityExtensions.DeserializeGroup<GameEntity>(context, serializedEntities);
        }

        if (data.GetData("newChallenges") != null && !string.IsNullOrEmpty(data.GetData("newChallenges").ToString())) {
            var serializedEntities = JsonConvert.DeserializeObject<List<object>>(data.GetData("newChallenges").ToString());
            EntityExtensions.DeserializeGroup<GameEntity>(context, serializedEntities);
        }

        // These two keys have no presence check: if GetData returns null for either one, ToString
        // throws here, so a loadable save needs both.
        var globalUpgradesPersistenceValue = data.GetData("globalUpgradesPersistence");
        var globalUpgradesPersistenceData = JsonConvert.DeserializeObject<List<object>>(globalUpgradesPersistenceValue.ToString());
        EntityExtensions.DeserializeGroup<GameEntity>(context, globalUpgradesPersistenceData);
        var globalUpgradesValue = data.GetData("globalUpgrades");
        var globalUpgradesData = JsonConvert.DeserializeObject<List<object>>(globalUpgradesValue.ToString());
        EntityExtensions.DeserializeGroup<GameEntity>(context, globalUpgradesData);

        if (data.GetData("dailyUpgradeGenerator") != null && !string.IsNullOrEmpty(data.GetData("dailyUpgradeGenerator").ToString())) {
            var serializedEntities = JsonConvert.DeserializeObject<List<object>>(data.GetData("dailyUpgradeGenerator").ToString());
            EntityExtensions.DeserializeGroup<GameEntity>(context, serializedEntities);
        }

        if (data.GetData("dailyUpgrades") != null && !string.IsNullOrEmpty(data.GetData("dailyUpgrades").ToString())) {
            var serializedEntities = JsonConvert.DeserializeObject<List<object>>(data.GetData("dailyUpgrades").ToString());
            EntityExtensions.DeserializeGroup<GameEntity>(context, serializedEntities);
        }

        if (data.GetData("rideConstruction") != null && !string.IsNullOrEmpty(data.GetData("rideConstruction").ToString())) {
            var serializedEntities = JsonConvert.DeserializeObject<List<object>>(data.GetData("rideConstruction").ToString());
            EntityExtensions.DeserializeGroup<GameEntity>(context, serializedEntities);
        }

        // Attractions are required as well. Period and income are not read from the save but
        // recomputed from each restored entity through AttractionUtils, and the save must not
        // carry them or the Add calls throw.
        var attractionData = JsonConvert.DeserializeObject<List<object>>(data.GetData("attractions").ToString());
        var attractionEntities = EntityExtensions.DeserializeGroup<GameEntity>(context, attractionData);
        foreach (var attractionEntity in attractionEntities) {
            attractionEntity.AddPeriod(AttractionUtils.GetPeriodOfEntity(attractionEntity));
            attractionEntity.AddIncome(AttractionUtils.GetIncomeOfEntity(attractionEntity));
            // An automated attraction restored without an attendant gets attendant1.
            if (attractionEntity.isAutomated) {
                if (!attractionEntity.hasAttendant) {
                    AttractionUtils.AddAttendant(attractionEntity, "attendant1");
                }
            }
        }

        // Saved slot entities keep their stored components; the slot flag, prefab, locked state
        // and a position copied from the config entity looked up by the slot's id are added here.
        var slotsData = JsonConvert.DeserializeObject<List<object>>(data.GetData("slots").ToString());
        var slotEntities = EntityExtensions.DeserializeGroup<GameEntity>(context, slotsData);
        foreach(var slotEntity in slotEntities) {
            var slotItem = ConfigManager.GetConfigEntity(slotEntity.id.value);
            slotEntity.isSlot = true;
            slotEntity.AddPrefab("Prefabs/Slot");
            slotEntity.AddPosition(slotItem.position.value);
            slotEntity.isLocked = true;
        }

        // Config slots with no saved counterpart are created the same way InitializeSlots does it;
        // for example, 6 configured slots and 4 saved ones yield 2 new locked entities.
        var allSlots = Contexts.sharedInstance.config.GetGroup(ConfigMatcher.Slot).GetEntities();
        foreach (var slot in allSlots)
        {
            if (slotEntities.All(e => e.id.value != slot.id.value))
            {
                var slotEntity = context.CreateEntity();
                slotEntity.AddId(slot.id.value);
                slotEntity.isSlot = true;
                slotEntity.AddPrefab("Prefabs/Slot");
                slotEntity.AddPosition(slot.position.value);
                slotEntity.isLocked = true;
                if (!slot.hasSlotCost)
                    slotEntity.isAvailable = true;
            }
        }

        // Offline seconds are the wall-clock time since saveDate, so a save at 10:00:00 resumed at
        // 10:05:00 gives 300. DateTime.Parse uses the current culture, so saveDate must parse
        // under it. A clock set back gives a negative value, and the calculations in
        // OfflineGainSystem treat negative seconds as zero.
        var passedTime = (DateTime.Now - DateTime.Parse(data.saveDate)).TotalSeconds;
        PlayerUtils.AddOfflineTime((float)passedTime);

        // Saves without a Level component get the same starting values that NewGame uses.
        if (!player.hasLevel)
            player.AddLevel(1, 0);

        // These checks use the context-wide has properties, so each booster activation entity is
        // created only when none was restored from the save keys above.
        if (!context.hasActivateBoostPowerup)
            context.CreateEntity().AddActivateBoostPowerup(0);
        if (!context.hasActivateFastForward)
            context.CreateEntity().AddActivateFastForward(0);
    }

    /// <summary>
    /// Creates one locked slot entity per config slot, positioned from config; a slot whose config
    /// has no SlotCost is also marked available.
    /// </summary>
    private void InitializeSlots()
    {
        var slotConfigGroup = Contexts.sharedInstance.config.GetGroup(ConfigMatcher.Slot);
        foreach (var configEntity in slotConfigGroup)
        {
            var slotEntity = context.CreateEntity();
            slotEntity.AddId(configEntity.id.value);
            slotEntity.isSlot = true;
            slotEntity.AddPrefab("Prefabs/Slot");
            slotEntity.AddPosition(configEntity.position.value);
            slotEntity.isLocked = true;
            if (!configEntity.hasSlotCost)
                slotEntity.isAvailable = true;
        }
    }
}
