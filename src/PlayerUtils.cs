/*
 * Static helpers that act on the player entity of the shared game context. They read, spend, earn
 * and set entries in its currency dictionary, check whether the oldest gold or diamond upgrade
 * offer is affordable, and clear non-permanent upgrades. They also sum per-second idle income,
 * start or extend timed powerups, and add XP with level-ups. Currency changes finish by pushing
 * the balance to the UI through UIUtils.UpdateCurrencyUI. Spending or earning gold also creates a
 * "reach_gold" challenge command entity carrying the new balance. Level-ups pay diamonds through
 * EarnCurrency, so AddXp re-enters the currency path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Entitas;
using UnityEngine;
using BrataRen.Tutorial;

public static class PlayerUtils
{
    /// <summary>
    /// Returns false for a type with no entry; otherwise compares with &gt;=, so a balance exactly
    /// equal to the amount counts as enough.
    /// </summary>
    public static bool HasCurrency(string type, double value)
    {
        GameEntity player = Contexts.sharedInstance.game.playerEntity;
        var dict = player.currencyStorage.currencies;
        if (!dict.ContainsKey(type))
        {
            return false;
        }
        if (dict[type].value >= value)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// A type with no entry yields 0 through the implicit number-to-Currency conversion that the
    /// dictionary also uses in Add; the dictionary itself is not changed.
    /// </summary>
    public static Currency GetCurrency(string type)
    {
        GameEntity player = Contexts.sharedInstance.game.playerEntity;
        var dict = player.currencyStorage.currencies;
        if (dict.ContainsKey(type))
        {
            return dict[type];
        }
        return 0;
    }

    /// <summary>
    /// Indexes the dictionary directly, so a type with no entry throws instead of being treated as
    /// zero; checking the balance first, for example with HasCurrency, is left to the caller.
    /// </summary>
    public static void SpendCurrency(string type, double value)
    {
        GameEntity player = Contexts.sharedInstance.game.playerEntity;
        var dict = player.currencyStorage.currencies;
        dict[type].Spend(value);
        UIUtils.UpdateCurrencyUI(type);

        //CHALLENGE
        if (type.Equals("gold"))
        {
            // The challenge command carries the balance left after spending, not the amount spent.
            GameEntity entity = Contexts.sharedInstance.game.CreateEntity();
            entity.AddChallengeCommand("reach_gold", dict[type].value);
        }
    }

    /// <summary>
    /// A missing entry is created at 0 before adding, so earning works for any type name.
    /// </summary>
    public static void EarnCurrency(string type, double value)
    {
        GameEntity player = Contexts.sharedInstance.game.playerEntity;
        var dict = player.currencyStorage.currencies;
        if (!dict.ContainsKey(type))
        {
            dict.Add(type, 0);
        }
        dict[type].Add(value);
        if (type.Equals("gold"))
        {
            // Lifetime gold for prestige grows here; PrestigeUtils.GetDiamondAmount reads it and
            // Prestige resets it to 0.
            player.prestige.goldAmount += value;
            // The three tutorial checks form a chain: each fires only once the previous event is
            // done and its own is not. The first two compare the new gold balance, strictly
            // greater, with the level-1 upgrade costs of "ride1".
            if (GameServices.TutorialManager.IsEventDone("gold_generated") && !GameServices.TutorialManager.IsEventDone("enough_gold_for_tlevel"))
            {
                if (dict[type].value > AttractionUtils.GetPeriodUpgradeCost("ride1", 1))
                {
                    TutorialBus.PublishGameEvent("enough_gold_for_tlevel");
                    GameServices.TutorialManager.SetTutorialEventName("enough_gold_for_tlevel");
                }
            }
            if (GameServices.TutorialManager.IsEventDone("enough_gold_for_tlevel") && !GameServices.TutorialManager.IsEventDone("enough_gold_for_glevel"))
            {
                if (dict[type].value > AttractionUtils.GetIncomeUpgradeCost("ride1", 1))
                {
                    TutorialBus.PublishGameEvent("enough_gold_for_glevel");
                    GameServices.TutorialManager.SetTutorialEventName("enough_gold_for_glevel");
                }
            }
            if (GameServices.TutorialManager.IsEventDone("enough_gold_for_glevel") && !GameServices.TutorialManager.IsEventDone("money_to_buy_global"))
            {
                // The first non-permanent global upgrade config in group order gives the reference
                // cost; an empty group skips this step.
                var goldUpgradeConfigs = Contexts.sharedInstance.config.GetGroup(ConfigMatcher.AllOf(ConfigMatcher.GlobalUpgrade).NoneOf(ConfigMatcher.Permanent)).GetEntities();
                if (goldUpgradeConfigs.Length > 0 && dict[type].value > goldUpgradeConfigs[0].upgradeCost.value)
                {
                    // While any popup is presented the event is held back, so it can fire on a
                    // later gold gain instead.
                    if (Main.Instance.menuManager.GetPresentingPopup() == null)
                    {
                        TutorialBus.PublishGameEvent("money_to_buy_global");
                        GameServices.TutorialManager.SetTutorialEventName("money_to_buy_global");
                    }
                }
            }
            // The challenge command for gold is created after the tutorial checks and carries the
            // full new balance.
            var entity = Contexts.sharedInstance.game.CreateEntity();
            entity.AddChallengeCommand("reach_gold", dict[type].value);
        }
        UIUtils.UpdateCurrencyUI(type);
    }

    /// <summary>
    /// Only the oldest matching offer (lowest creationIndex) is priced against gold; later,
    /// possibly cheaper offers are ignored. The query excludes Destroy-flagged entities but not
    /// purchased ones.
    /// </summary>
    public static bool CanPurchaseGlobalUpgrade()
    {
        var pool = Contexts.sharedInstance.game;
        GameEntity[] gameEntities = pool.GetGroup(GameMatcher.AllOf(GameMatcher.GlobalUpgrade, GameMatcher.PurchaseCost)
            .NoneOf(GameMatcher.Permanent, GameMatcher.Destroy)).GetEntities().OrderBy(x => x.creationIndex).ToArray();

        if (gameEntities.Length > 0)
        {
            if (HasCurrency("gold", gameEntities[0].purchaseCost.value))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Same check for permanent upgrades, priced in diamonds.
    /// </summary>
    public static bool CanPurchasePermanentUpgrade()
    {
        var pool = Contexts.sharedInstance.game;
        GameEntity[] gameEntities = pool.GetGroup(GameMatcher.AllOf(GameMatcher.GlobalUpgrade, GameMatcher.Permanent, GameMatcher.PurchaseCost)
            .NoneOf(GameMatcher.Destroy)).GetEntities().OrderBy(x => x.creationIndex).ToArray();

        if (gameEntities.Length > 0)
        {
            if (HasCurrency("diamond", gameEntities[0].purchaseCost.value))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// True if either shop's oldest offer is affordable; the diamond check is skipped when the gold
    /// one already succeeds.
    /// </summary>
    public static bool CanPurchaseUpgrade()
    {
        return CanPurchaseGlobalUpgrade() || CanPurchasePermanentUpgrade();
    }

    /// <summary>
    /// Replaces the stored balance outright. For gold, the whole given value is also added to the
    /// lifetime gold total. Unlike EarnCurrency, no tutorial step or challenge command is raised.
    /// </summary>
    public static void SetCurrency(string type, double value)
    {
        GameEntity player = Contexts.sharedInstance.game.playerEntity;
        var dict = player.currencyStorage.currencies;
        if (!dict.ContainsKey(type))
        {
            dict.Add(type, 0);
        }
        dict[type] = value;
        if (type.Equals("gold"))
        {
            player.prestige.goldAmount += value;
        }
        UIUtils.UpdateCurrencyUI(type);
    }

    /// <summary>
    /// Resets the single non-permanent persistence entity: its dictionary, counters and bonus
    /// components. Indexing [0] throws if that entity does not exist.
    /// </summary>
    public static void ClearGlobalUpgrades()
    {
        var pool = Contexts.sharedInstance.game;
        var persistenceEntity = pool.GetGroup(GameMatcher.AllOf(GameMatcher.GlobalUpgradePersistence).NoneOf(GameMatcher.Permanent)).GetEntities()[0];
        persistenceEntity.ReplaceGlobalUpgradePersistence(new Dictionary<string, int>(), -1, 0);
        persistenceEntity.ReplaceEnergyIncrease(0);
        persistenceEntity.ReplacePeriodDecrease(1);
        persistenceEntity.ReplaceIncomeIncrease(0);
        persistenceEntity.ReplaceRideIncomeIncreaseDictionary(new Dictionary<string, double>());
        // Non-permanent upgrades, purchased or not, are only flagged Destroy. Until that flag is
        // processed they still match queries that do not exclude Destroy.
        var nonPermanentUpgrades = pool.GetGroup(GameMatcher.AllOf(GameMatcher.GlobalUpgrade).NoneOf(GameMatcher.Permanent)).GetEntities();
        foreach (var item in nonPermanentUpgrades)
        {
            item.isDestroy = true;
        }
    }

    /// <summary>
    /// Sums income divided by period, giving gold per second, over automated currency-generating
    /// slots, using each slot's current income and period components.
    /// </summary>
    public static double CalculateIdleInfo()
    {
        var pool = Contexts.sharedInstance.game;
        GameEntity[] gameEntities = pool.GetGroup(GameMatcher.AllOf(GameMatcher.SlotItem, GameMatcher.GenerateCurrency)).GetEntities();
        double amount = 0;
        foreach (var entity in gameEntities)
        {
            if (entity.isAutomated)
            {
                amount += entity.income.value / entity.period.value;
            }
        }
        return amount;
    }

    /// <summary>
    /// Same sum, but built from AttractionUtils base income and base period at each slot's income
    /// and period levels instead of the slot's own components.
    /// </summary>
    public static double CalculateBaseIdleInfo()
    {
        var pool = Contexts.sharedInstance.game;
        GameEntity[] gameEntities = pool.GetGroup(GameMatcher.AllOf(GameMatcher.SlotItem, GameMatcher.GenerateCurrency)).GetEntities();
        double amount = 0;
        foreach (var entity in gameEntities)
        {
            if (entity.isAutomated)
            {
                amount += AttractionUtils.GetBaseIncome(entity.id.value, entity.incomeLevel.value) / AttractionUtils.GetBasePeriod(entity.id.value, entity.periodLevel.value);
            }
        }
        return amount;
    }

    /// <summary>
    /// Stores rather than accumulates: a later call replaces the earlier offline time.
    /// </summary>
    public static void AddOfflineTime(float seconds)
    {
        GameEntity player = Contexts.sharedInstance.game.playerEntity;
        if (player.hasOfflineTime)
        {
            player.ReplaceOfflineTime(seconds);
        }
        else
        {
            player.AddOfflineTime(seconds);
        }
    }

    /// <summary>
    /// Extends a running rush timer; otherwise starts one with the fixed values 2 and 7200,
    /// ignoring seconds.
    /// </summary>
    public static void AddVisitorRushDuration(float seconds)
    {
        var pool = Contexts.sharedInstance.game;
        // The rush is a unique component reached through the context, so at most one timer exists
        // and further calls only lengthen it.
        if (pool.hasVisitorRush)
        {
            pool.visitorRush.timer += seconds;
        }
        else
        {
            var entity = pool.CreateEntity();
            entity.AddVisitorRush(2, 7200);
            entity.AddTime(0);
        }
        // Both branches then refresh the attraction display and the idle-income text.
        UIBind.Instance.Set("update_attraction", 0);
        UIUtils.UpdateIdleInfo();
    }

    /// <summary>
    /// Uses up one stored boost. A running boost is extended by the given seconds, while a new one
    /// takes its multiplier and duration from config.
    /// </summary>
    public static void ActivateBoostPowerup(float seconds)
    {
        var context = Contexts.sharedInstance.game;
        // The stored count is decremented without checking that it is above zero.
        context.activateBoostPowerup.value -= 1;
        if (context.hasBoostPowerup)
        {
            context.boostPowerup.timer += seconds;
        }
        else
        {
            var config = ConfigManager.GetConfigEntity("boostPowerup");
            var entity = context.CreateEntity();
            entity.AddBoostPowerup(config.powerUpConfig.multiplier, config.powerUpConfig.duration);
            entity.AddTime(0);
        }

    }

    /// <summary>
    /// Unlike the boost, every call creates a new fast-forward entity instead of extending a
    /// running one, and it uses one stored charge without checking the count.
    /// </summary>
    public static void ActivateFastForward()
    {
        var config = ConfigManager.GetConfigEntity("fastForward");
        var context = Contexts.sharedInstance.game;
        context.activateFastForward.value--;
        var entity = context.CreateEntity();
        entity.AddFastForward(config.powerUpConfig.multiplier, 0, config.powerUpConfig.duration);
        entity.AddTime(0);
    }

    /// <summary>
    /// A player without a Level component starts at level 1 holding all the given xp, with no
    /// level-up check. Otherwise each pass of the loop fills at most the gap to the next level and
    /// levels up when the threshold is reached, repeating until xp is used up.
    /// </summary>
    public static void AddXp(int xp)
    {
        var context = Contexts.sharedInstance.game;
        GameEntity player = context.playerEntity;
        if (player.hasLevel)
        {
            while (true)
            {
                // Example: at level 3 with 10 xp and a level-4 threshold of 50, the gap is 40.
                // Adding 100 takes the else branch, leaves 60, and reaches level 4 with xp reset
                // to 0. The next pass then measures the gap against the level-5 threshold.
                int xpToNextLevel = GetRequiredXpForLevel(player.level.value + 1) - player.level.xp;
                // When xp fits the gap, including exactly, all of it is added and xp becomes 0,
                // ending the loop. A level-up then happens only if it landed exactly on the
                // threshold.
                if (xpToNextLevel >= xp)
                {

                    player.level.xp += xp;
                    xp = 0;

                    if (player.level.xp >= GetRequiredXpForLevel(player.level.value + 1))
                    {
                        player.level.value++;
                        player.level.xp = 0;
                        UIBind.Instance.Set("level_up", 0);

                        // The reward is for the level just reached, and EarnCurrency also
                        // refreshes the diamond UI.
                        double diams = GetDiamondBonusForLevel(player.level.value);
                        EarnCurrency("diamond", diams);

                        AnalyticsUtils.SendEconEarnEvent("level_up", "diamond", "level", player.level.value.ToString(), diams.ToString());
                        Contexts.sharedInstance.game.CreateEntity().AddIngameNotification("Level up!", "Icons@Diamonds.png", $"Earned {CurrencyUtils.Minify(GetDiamondBonusForLevel(player.level.value))} diamonds", 3, null);
                    }
                }
                else
                {
                    // Only the gap is consumed here; the rest carries into the next pass.
                    xp -= xpToNextLevel;
                    player.level.xp += xpToNextLevel;
                    if (player.level.xp >= GetRequiredXpForLevel(player.level.value + 1))
                    {
                        player.level.value++;
                        player.level.xp = 0;
                        UIBind.Instance.Set("level_up", 0);

                        double diams = GetDiamondBonusForLevel(player.level.value);
                        EarnCurrency("diamond", diams);

                        AnalyticsUtils.SendEconEarnEvent("level_up", "diamond", "level", player.level.value.ToString(), diams.ToString());
                        Contexts.sharedInstance.game.CreateEntity().AddIngameNotification("Level up!", "Icons@Diamonds.png", $"Earned {CurrencyUtils.Minify(GetDiamondBonusForLevel(player.level.value))} diamonds", 3, null);
                    }
                }

                // xp reaches 0 only through the first branch, which is the loop's single exit.
                if (xp == 0)
                {
                    break;
                }
            }
        }
        else
        {
            player.AddLevel(1, xp);
        }
        UIUtils.UpdateXpUI();
    }

    /// <summary>
    /// Per-level threshold, since xp resets to 0 on each level-up. Below level 2 it is 0; otherwise
    /// it is baseXp*xpModifier^(level-2) + (level-2)*xpSum, rounded, with level capped at
    /// xpStopLevel. Example: baseXp 100, modifier 1.5, sum 10, level 4 gives 225+20 = 245.
    /// </summary>
    public static int GetRequiredXpForLevel(int level)
    {
        LevelConfigComponent levelConfig = Contexts.sharedInstance.config.levelConfig;
        if (level < 2)
        {
            return 0;
        }
        if (level > levelConfig.xpStopLevel)
        {
            level = levelConfig.xpStopLevel;
        }
        return Mathf.RoundToInt(levelConfig.baseXp * Mathf.Pow(levelConfig.xpModifier, level - 2) + ((level - 2) * levelConfig.xpSum));
    }

    /// <summary>
    /// Same formula shape as the XP threshold, capped at diamondStopLevel and not rounded. Level 2
    /// yields exactly baseDiamond.
    /// </summary>
    public static double GetDiamondBonusForLevel(int level)
    {
        LevelConfigComponent levelConfig = Contexts.sharedInstance.config.levelConfig;
        if (level < 2)
        {
            return 0;
        }
        if (level > levelConfig.diamondStopLevel)
        {
            level = levelConfig.diamondStopLevel;
        }
        return levelConfig.baseDiamond * Mathf.Pow(levelConfig.diamondModifier, (level - 2)) + ((level - 2) * levelConfig.diamondSum);
    }
}
