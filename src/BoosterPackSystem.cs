/*
 * Runs a single booster-pack offer flow on the context's unique BoosterPacks entity, which holds a
 * queue of pack ids, an active pack with a countdown timer, the last offer start date and the list
 * of packs already offered. Handlers for a ride being added, a prestige update and offline time
 * add pack ids to the queue. Each frame Execute moves the head of the queue to active when nothing
 * is active, counts the active timer down and clears it on expiry. A Purchased flag grants the
 * active pack's rewards. Initialize must run before Execute, because Execute dereferences the
 * component it creates.
 */
using Entitas;
using System.Collections.Generic;
using System;
using System.Linq;

public class BoosterPackSystem : IInitializeSystem, IExecuteSystem, ITearDownSystem {

    private GameContext context;
    /// <summary>
    /// Collects the booster entity on every add or replace of BoosterPacks, so each
    /// ReplaceBoosterPacks call below refreshes the UI state in Execute.
    /// </summary>
    private ICollector<GameEntity> collector;
    private ICollector<GameEntity> purchaseCollector;

    public BoosterPackSystem(Contexts contexts) {
        context = contexts.game;
        collector = context.CreateCollector(GameMatcher.BoosterPacks);
        purchaseCollector = context.CreateCollector(GameMatcher.AllOf(GameMatcher.BoosterPacks, GameMatcher.Purchased));
        // Subscribed in the constructor, before Initialize may have created the component, which
        // is why OnResume checks hasBoosterPacks first.
        context.GetGroup(GameMatcher.OfflineTime).OnEntityAdded += OnResume; 
    }

    public void Initialize() {
        if (!context.hasBoosterPacks) {
            // Starts with no active pack, an empty queue, a zero timer, no start date and nothing
            // offered; the attached Time supplies the per-frame decrement used by Execute.
            context.SetBoosterPacks(string.Empty, new List<string>(), 0.0f, null, new List<string>()).AddTime(0.0f);
        }

        context.GetGroup(GameMatcher.SlotItem).OnEntityAdded += OnRideAdded;
        context.GetGroup(GameMatcher.Prestige).OnEntityUpdated += OnPrestige;

    }

    public void Execute() {
        var booster = context.boosterPacksEntity;

        if (purchaseCollector.count > 0) {
            // The collector keeps the entity until cleared even if the flag has since been
            // removed, so the flag is checked again before granting anything.
            if (context.boosterPacksEntity.isPurchased) {
                ActivatePack(context.boosterPacks.activePack);
                context.boosterPacksEntity.isPurchased = false;
            }
            purchaseCollector.ClearCollectedEntities();
        }

        if (!string.IsNullOrEmpty(booster.boosterPacks.activePack)) {
            // For example, a timer of 10 with a time value of 0.5 reaches exactly 0 after 20
            // frames and only expires on the next frame, since the test is strictly below zero.
            booster.boosterPacks.activePackTimer -= booster.time.value;

            if (booster.boosterPacks.activePackTimer < 0.0f) {
                var config = ConfigManager.GetConfigEntity(booster.boosterPacks.activePack);
                // One-time packs are recorded as offered so AddToQueue and ActivateOffer skip them
                // from now on; other packs can be queued and shown again.
                if (config.boosterPack.isOneTime) {
                    booster.boosterPacks.offeredPacks.Add(booster.boosterPacks.activePack);
                }
                booster.ReplaceBoosterPacks(string.Empty, booster.boosterPacks.packQueue, 0.0f, booster.boosterPacks.lastStartDate, booster.boosterPacks.offeredPacks);
            }
        }
        else if (booster.boosterPacks.packQueue.Count > 0) {
            var id = booster.boosterPacks.packQueue[0];
            booster.boosterPacks.packQueue.RemoveAt(0);
            ActivateOffer(id);
        }

        if (collector.count > 0) {
            if (string.IsNullOrEmpty(booster.boosterPacks.activePack)) {
                // The state string follows whether a pack is active after this frame's changes
                // above.
                UIBind.Instance.Set("booster_pack_state", "expired");
            }
            else {
                UIBind.Instance.Set("booster_pack_state", "active");
            }
            collector.ClearCollectedEntities();
        }
    }

    private void OnRideAdded(IGroup<GameEntity> group, GameEntity entity, int index, IComponent component) {
        if (entity.id.value.Equals("ride5")) {
            AddToQueue("booster_pack1");
        }
    }

    private void OnPrestige(IGroup<GameEntity> group, GameEntity entity, int index, IComponent previousComponent, IComponent newComponent) {
        // Reads the player's prestige count rather than the updated entity, so any prestige update
        // while the count is 2 queues the pack again, which AddToQueue deduplicates.
        if (context.playerEntity.prestige.count == 2) {
            AddToQueue("booster_pack2");
        }
    }

    private void OnResume(IGroup<GameEntity> group, GameEntity entity, int index, IComponent component) {
        if (context.hasBoosterPacks) {
            var startDate = GameServices.DataProvider.GetSaveCreateDate();
            // A missing save date counts as now, giving a zero difference, so the three-day offer
            // is not queued.
            DateTime startDateTime = startDate == null ? System.DateTime.Now : System.DateTime.Parse(startDate);
            TimeSpan startDifference = System.DateTime.Now - startDateTime;
            TimeSpan lastDifference = System.DateTime.Now - (context.boosterPacks.lastStartDate == null ? System.DateTime.Now : System.DateTime.Parse(context.boosterPacks.lastStartDate));
            // TimeSpan.Days counts whole days only: a save created 2 days 23 hours ago yields 2
            // and queues nothing.
            if (startDifference.Days >= 3) {
                AddToQueue("booster_pack2");
            }
            // The added day means six full days suffice: 6 days 5 hours gives 6 + 1 = 7 and queues
            // the pack; with no start date recorded the result is 0 + 1 and nothing is queued.
            if ((lastDifference.Days + 1) >= 7) {
                AddToQueue("booster_pack3");
            }
        }
    }

    private bool IsBoosterPackOffered(string packId) {
        return context.boosterPacks.offeredPacks.Contains(packId);
    }

    /// <summary>
    /// Offered packs are never queued, and an id already in the queue is not added twice; the
    /// replace still runs so collectors see the change.
    /// </summary>
    private void AddToQueue(string id) {
        if (IsBoosterPackOffered(id)) {
            return;
        }
        var booster = context.boosterPacksEntity;
        if (!booster.boosterPacks.packQueue.Contains(id)) { 
            booster.boosterPacks.packQueue.Add(id);
        }
        booster.ReplaceBoosterPacks(booster.boosterPacks.activePack, booster.boosterPacks.packQueue, booster.boosterPacks.activePackTimer, booster.boosterPacks.lastStartDate, booster.boosterPacks.offeredPacks);
    }

    private void ActivateOffer(string id) {
        if (IsBoosterPackOffered(id)) {
            return;
        }
        var booster = context.boosterPacksEntity;
        var config = ConfigManager.GetConfigEntity(id);
        // Makes the pack active for the configured offer time and stamps the start date as a
        // string that OnResume parses back. The pack is not marked offered here: that happens on
        // expiry of a one-time pack or on purchase.
        booster.ReplaceBoosterPacks(id, booster.boosterPacks.packQueue, config.boosterPack.offerTime, System.DateTime.Now.ToString(), booster.boosterPacks.offeredPacks);
    }

    private void ActivatePack(string id) {
        var booster = context.boosterPacksEntity;
        // Rewards are granted only the first time a pack id is bought; a later purchase of an
        // offered id changes nothing.
        if (!booster.boosterPacks.offeredPacks.Contains(id)) {
            booster.boosterPacks.offeredPacks.Add(id);
            booster.ReplaceBoosterPacks(string.Empty, booster.boosterPacks.packQueue, 0.0f, booster.boosterPacks.lastStartDate, booster.boosterPacks.offeredPacks);
            PerkUtils.ActivateIAPPerkRewards(id);
        }
    }

    public void TearDown() {
        collector.ClearCollectedEntities();
        collector.Deactivate();

        purchaseCollector.ClearCollectedEntities();
        purchaseCollector.Deactivate();

        // Unsubscribes each handler added in the constructor and Initialize.
        context.GetGroup(GameMatcher.SlotItem).OnEntityAdded -= OnRideAdded;
        context.GetGroup(GameMatcher.Prestige).OnEntityUpdated -= OnPrestige;
        context.GetGroup(GameMatcher.OfflineTime).OnEntityAdded -= OnResume;
    }
}
