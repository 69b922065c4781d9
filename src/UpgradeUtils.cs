/*
 * Generates offers for two upgrade shops from config: non-permanent offers and permanent ones
 * marked Permanent. Each Set method returns while four or more unpurchased offers remain;
 * otherwise it adds a full batch in the order given by a repetition config. Costs grow with a
 * counter on the shop's persistence entity, and ride-specific offers cycle through config
 * attractions the player has levels for. Query methods return unpurchased offers oldest first,
 * plus the daily upgrade.
 */
using System;
using System.Linq;
using Entitas;
using UnityEngine;

public static class UpgradeUtils
{
    public static void SetAvailableGlobalUpgrades()
    {
        // Refills only below four; a whole batch is then added, so the count can rise above four.
        if (GetAvaliableGlobalUpgrades().Length >= 4) return;

        Dbg.Log("Creating new global upgrades ", Colors.green);
        var pool = Contexts.sharedInstance.game;
        var config = Contexts.sharedInstance.config;
        ConfigEntity[] configEntities = config.GetGroup(ConfigMatcher.AllOf(ConfigMatcher.GlobalUpgrade)
            .NoneOf(ConfigMatcher.Permanent)).GetEntities();
        // Indexing [0] needs one repetition config and one persistence entity of this kind; if
        // either is missing it throws.
        ConfigEntity repetitionEntity = config.GetGroup(ConfigMatcher.AllOf(ConfigMatcher.GlobalUpgradeRepetition)
            .NoneOf(ConfigMatcher.Permanent)).GetEntities()[0];
        GameEntity persistenceEntity = pool.GetGroup(GameMatcher.AllOf(GameMatcher.GlobalUpgradePersistence)
            .NoneOf(GameMatcher.Permanent)).GetEntities()[0];
        CreateAvailableUpgrades(persistenceEntity, configEntities, repetitionEntity);
    }
    public static void SetAvailablePermanentUpgrades()
    {
        if (GetAvaliablePermanentUpgrades().Length >= 4) return;

        Dbg.Log("Creating new diamond upgrades ", Colors.green);
        var pool = Contexts.sharedInstance.game;
        var config = Contexts.sharedInstance.config;
        ConfigEntity[] configEntities = config.GetGroup(ConfigMatcher.AllOf(ConfigMatcher.GlobalUpgrade,
            ConfigMatcher.Permanent)).GetEntities();
        ConfigEntity repetitionEntity = config.GetGroup(ConfigMatcher.AllOf(ConfigMatcher.GlobalUpgradeRepetition,
            ConfigMatcher.Permanent)).GetEntities()[0];
        GameEntity persistenceEntity = pool.GetGroup(GameMatcher.AllOf(GameMatcher.GlobalUpgradePersistence,
            GameMatcher.Permanent)).GetEntities()[0];
        CreateAvailableUpgrades(persistenceEntity, configEntities, repetitionEntity);
    }

    /// <summary>
    /// Repetition values are 1-based indices into configEntities, and one offer is created per
    /// value, in order.
    /// </summary>
    public static void CreateAvailableUpgrades(GameEntity persistenceEntity, ConfigEntity[] configEntities, ConfigEntity repetitionEntity)
    {
        for (int i = 0; i < repetitionEntity.globalUpgradeRepetition.values.Length; i++)
        {
            // Example: values {2,1,3} create offers from configEntities[1], [0] and [2]. A value
            // of 0 or beyond the array length throws. configEntities arrive in group order.
            int repetitionNumber = repetitionEntity.globalUpgradeRepetition.values[i] - 1;
            ConfigEntity confEntity = configEntities[repetitionNumber];
            GameEntity entity = Contexts.sharedInstance.game.CreateEntity();
            entity.AddId(confEntity.id.value);
            entity.isGlobalUpgrade = true;
            // Permanence is copied from the persistence entity, so one routine serves both shops.
            entity.isPermanent = persistenceEntity.isPermanent;
            // Cost is upgradeCost*modifier^n, where n counts the offers already generated for this
            // shop. The counter rises after each offer, so costs also climb within a batch.
            // Example: cost 100, modifier 1.2 and n 5 give about 248.8.
            entity.AddPurchaseCost(confEntity.upgradeCost.value * Math.Pow(confEntity.upgradeCost.modifier, persistenceEntity.globalUpgradePersistence.generatedUpgrade));
            persistenceEntity.globalUpgradePersistence.generatedUpgrade++;
            if (confEntity.hasEnergyIncrease)
            {
                entity.AddEnergyIncrease(confEntity.energyIncrease.value);
            }
            if (confEntity.hasIncomeIncrease)
            {
                entity.AddIncomeIncrease(confEntity.incomeIncrease.value);
            }
            if (confEntity.hasPeriodDecrease)
            {
                entity.AddPeriodDecrease(confEntity.periodDecrease.value);
            }
            if (confEntity.hasRideIncomeIncrease)
            {
                // GetNextRide runs only for ride-income offers and advances the shared
                // lastRideIndex.
                entity.AddRideIncomeIncrease(confEntity.rideIncomeIncrease.value, GetNextRide(persistenceEntity));
            }
        }
    }
    /// <summary>
    /// Round-robin search from the slot after lastRideIndex, skipping attractions missing from the
    /// player's attractionLevels, and storing the chosen index. The loop exits only on a match, so
    /// the player needs at least one such attraction.
    /// </summary>
    public static string GetNextRide(GameEntity persistenceEntity)
    {
        GameEntity playerEntity = Contexts.sharedInstance.game.playerEntity;
        int index = persistenceEntity.globalUpgradePersistence.lastRideIndex;
        var attractions = Contexts.sharedInstance.config.GetGroup(ConfigMatcher.Attraction).GetEntities();
        while (true)
        {
            // Example: with 4 attractions and lastRideIndex 3, index 0 is tried first.
            index = (index + 1) % attractions.Length;
            if (!playerEntity.attractionLevels.dict.ContainsKey(attractions[index].id.value))
            {
                continue;
            }
            persistenceEntity.globalUpgradePersistence.lastRideIndex = index;
            return attractions[index].id.value;
        }
    }

    /// <summary>
    /// Unpurchased non-permanent offers sorted by creationIndex, so index 0 is the oldest;
    /// Destroy-flagged offers are not excluded.
    /// </summary>
    public static GameEntity[] GetAvaliableGlobalUpgrades()
    {
        var pool = Contexts.sharedInstance.game;
        return pool.GetGroup(GameMatcher.AllOf(GameMatcher.GlobalUpgrade).NoneOf(GameMatcher.Permanent, GameMatcher.Purchased))
            .GetEntities().OrderBy(x => x.creationIndex).ToArray();
    }

    public static GameEntity[] GetAvaliablePermanentUpgrades()
    {
        var pool = Contexts.sharedInstance.game;
        return pool.GetGroup(GameMatcher.AllOf(GameMatcher.GlobalUpgrade, GameMatcher.Permanent).NoneOf(GameMatcher.Purchased))
            .GetEntities().OrderBy(x => x.creationIndex).ToArray();
    }

    /// <summary>
    /// Returns the first DailyUpgrade entity, or null when there is none or that first one is
    /// flagged Destroy; other entities in the group are never checked.
    /// </summary>
    public static GameEntity GetDailyUpgradeEntity()
    {
        var pool = Contexts.sharedInstance.game;
        IGroup<GameEntity> group = pool.GetGroup(GameMatcher.DailyUpgrade);
        GameEntity[] array = group.GetEntities();
        if (array.Length < 1 || array[0].isDestroy)
        {
            return null;
        }
        return array[0];
    }
}
