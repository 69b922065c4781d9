/*
 * Performs a prestige reset. The diamond reward and a permanent gold-income boost are worked out
 * from current slot levels and lifetime gold. Slots, gold, non-permanent upgrades, the click-boost
 * counter and lifetime gold are then reset, chosen perks are applied, and enough gold to buy
 * "ride1" is seeded. The amounts come from the "prestige_cfg" config entity, and
 * GetPrestigeRequirement scales the threshold with the prestige count.
 */
using System;
using Entitas;
using UnityEngine;

    public static class PrestigeUtils
    {
        /// <summary>
        /// Slots are only flagged Destroy before the amounts are computed, so they still match the
        /// slot group GetDiamondAmount reads. Lifetime gold is zeroed only after both amounts are
        /// taken.
        /// </summary>
        public static void Prestige(params PerkData[] perks)
        {
            var context = Contexts.sharedInstance.game;
            var slotEntities = context.GetGroup(GameMatcher.SlotItem);
            foreach (var entity in slotEntities.GetEntities())
            {
                entity.isDestroy = true;
            }
            double diamonds = GetDiamondAmount();
            // GetGoldBoostAmount computes the diamond amount again internally, from the same
            // still-unchanged state.
            double goldBoost = GetGoldBoostAmount();
            GameEntity entityGoldBoost = context.CreateEntity();
            entityGoldBoost.isGlobalUpgrade = true;
            entityGoldBoost.isPermanent = true;
            // The boost is stored as a fraction, so 25 becomes 0.25. It sits on a permanent,
            // purchased global upgrade that ClearGlobalUpgrades does not touch.
            entityGoldBoost.AddIncomeIncrease(goldBoost/100);
            entityGoldBoost.isPurchased = true;
            context.playerEntity.clickBoostCounter.value = 0;
            context.playerEntity.prestige.count++;
            context.playerEntity.prestige.goldAmount = 0;
            PlayerUtils.ClearGlobalUpgrades();
            // Gold is zeroed straight in the dictionary, so no tutorial step, challenge command or
            // lifetime-gold change fires.
            context.playerEntity.currencyStorage.currencies["gold"] = 0;
            foreach (var item in perks)
            {
                PerkUtils.ActivatePerk(item);
            }
            // Diamonds go through EarnCurrency, which also refreshes the diamond UI.
            PlayerUtils.EarnCurrency("diamond", diamonds);
            Contexts.sharedInstance.game.playerEntity.prestige.selectedPerks = null;
            // The seed gold is added directly, so lifetime gold stays at 0.
            double gold = AttractionUtils.GetPurchaseCost("ride1");
            context.playerEntity.currencyStorage.currencies["gold"] += gold;
            LevelConfigComponent levelConfig = Contexts.sharedInstance.config.levelConfig;
            // Prestige XP can trigger level-ups that pay more diamonds through AddXp.
            PlayerUtils.AddXp(levelConfig.prestigeXp);

            UIUtils.UpdateIdleInfo();
            UIUtils.UpdateCurrencyUI("gold");
            UIUtils.UpdateCurrencyUI("diamond");

            GameEntity challenge = Contexts.sharedInstance.game.CreateEntity();
            challenge.AddChallengeCommand("prestige", 1);

            // Replace re-adds the component with the updated values, so Entitas raises a replace
            // event for it instead of the earlier silent field writes.
            context.playerEntity.ReplacePrestige(context.playerEntity.prestige.count, context.playerEntity.prestige.goldAmount, context.playerEntity.prestige.selectedPerks, false, ConfigManager.GetConfigEntity("prestige_cfg").prestigeConfig.time);

            // Idle crowd entities are flagged Destroy as the final step.
            var crowd = context.GetGroup(GameMatcher.IdleCrowd);
            foreach (var entity in crowd.GetEntities())
            {
                entity.isDestroy = true;
            }
        }

        /// <summary>
        /// levelProduct multiplies the clamped income and period levels of every slot; the result
        /// is (log_base(levelProduct) * lifetimeGold)^mod. A level of 0 makes levelProduct 0, and
        /// its log is negative infinity.
        /// </summary>
        public static double GetDiamondAmount()
        {
            var prestigeConfig = ConfigManager.GetConfigEntity("prestige_cfg").prestigeConfig;

            var context = Contexts.sharedInstance.game;
            var slotEntities = context.GetGroup(GameMatcher.AllOf(GameMatcher.SlotItem, GameMatcher.GenerateCurrency));
            double levelProduct = 1;
            foreach (var entity in slotEntities.GetEntities())
            {
                // Each clamp caps a level's contribution. Example: two slots with levels (2,3) and
                // (4,1) give 6*4 = 24.
                levelProduct *= Mathf.Clamp(entity.incomeLevel.value, 0, prestigeConfig.incomeMax) * Mathf.Clamp(entity.periodLevel.value, 0, prestigeConfig.periodMax);
            }
            double lifetimeGold = context.playerEntity.prestige.goldAmount;
            // With no generating slots, levelProduct stays 1 and its log is 0, so the result is 0
            // for a positive mod. Zero lifetime gold also gives 0.
            return Math.Pow(Math.Log(levelProduct, prestigeConfig.log) * lifetimeGold, prestigeConfig.mod);
        }

        /// <summary>
        /// Example: 100 diamonds with goldBoostPow 0.5 gives 10, which Prestige stores as a 0.1
        /// income increase.
        /// </summary>
        public static double GetGoldBoostAmount()
        {
            var prestigeConfig = ConfigManager.GetConfigEntity("prestige_cfg").prestigeConfig;

            double diamonds = GetDiamondAmount();
            return Math.Pow(diamonds, prestigeConfig.goldBoostPow);
        }

        /// <summary>
        /// reqStart*reqMod^count, clamped to the range reqStart..reqEnd. Example: reqStart 1000,
        /// reqMod 2, count 3 gives 8000 unless reqEnd is lower.
        /// </summary>
        public static double GetPrestigeRequirement()
        {
            var prestigeConfig = ConfigManager.GetConfigEntity("prestige_cfg").prestigeConfig;

            int prestigeCount = Contexts.sharedInstance.game.playerEntity.prestige.count;
            return GGMath.Clamp(prestigeConfig.reqStart * Math.Pow(prestigeConfig.reqMod, prestigeCount), prestigeConfig.reqStart, prestigeConfig.reqEnd);
        }
    }
