/*
 * Applies prestige and purchase perks and draws random prestige perks. ActivatePerk reads the
 * perk's config type and turns it into game state: permanent global-upgrade entities, currency
 * grants, ride unlocks or upgrades, slot availability, or the instant-automate flag. Random perks
 * are drawn in two steps: first a tier weighted by prestige count, then a perk inside that tier
 * weighted by counts kept on the context's perkGenerator. UpdateChances raises the counts of a
 * tier's perks on every draw and resets the chosen perk to its base, so perks that aren't picked
 * become steadily likelier.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Entitas;
using UnityEngine;

public static class PerkUtils
{
    static Dictionary<string, int> availableCountByPerkId;

    /// <summary>
    /// The numeric perk values are parsed from config strings with the invariant culture, as the
    /// config writes them, and bad text throws. Unknown types only reach the log line.
    /// </summary>
    public static void ActivatePerk(PerkData perk)
    {
        var config = ConfigManager.GetConfigEntity(perk.id);
        switch (config.perk.type)
        {
            case "energy_increase":
            case "global_period_decrease":
            case "global_income_increase":
            {
                var gameContext = Contexts.sharedInstance.game;

                // Each of these types creates a new entity flagged global-upgrade, permanent and
                // purchased, carrying only the one component that matches the type.
                var e = gameContext.CreateEntity();
                e.isGlobalUpgrade = true;
                e.isPermanent = true;

                if (config.perk.type.Equals("energy_increase"))
                {
                    e.AddEnergyIncrease(double.Parse(config.perk.value, CultureInfo.InvariantCulture));
                }
                else if (config.perk.type.Equals("global_period_decrease"))
                {
                    e.AddPeriodDecrease(double.Parse(config.perk.value, CultureInfo.InvariantCulture));
                }
                else if (config.perk.type.Equals("global_income_increase"))
                {
                    e.AddIncomeIncrease(double.Parse(config.perk.value, CultureInfo.InvariantCulture));
                }

                e.isPurchased = true;
                break;
            }
            case "diamond":
            {
                var rate = float.Parse(config.perk.value, CultureInfo.InvariantCulture);
                // Grants a share of the diamonds already held: 200 diamonds with a rate of 0.1
                // earns 20.
                var diaAmount = PlayerUtils.GetCurrency("diamond").value;
                PlayerUtils.EarnCurrency("diamond", diaAmount * rate);
                break;
            }
            case "diamond_pack":
            {
                var amount = float.Parse(config.perk.value, CultureInfo.InvariantCulture);
                PlayerUtils.EarnCurrency("diamond", amount);
                break;
            }
            case "gold":
            {
                var value = double.Parse(config.perk.value, CultureInfo.InvariantCulture);
                PlayerUtils.EarnCurrency("gold", value);
                break;
            }
            case "ride":
            {
                AttractionUtils.UnlockOrUpgradeRide(perk.rideId);
                break;
            }
            case "slot":
            {
                // This value is parsed with the current culture, unlike the other numeric perk
                // values.
                SetSlotLocks(int.Parse(config.perk.value));
                break;
            }
            case "instant_automate":
            {
                // Besides setting the flag, marks each of the listed tutorial events as done.
                if (!Contexts.sharedInstance.game.playerEntity.hasInstantAutomate)
                {
                    Contexts.sharedInstance.game.playerEntity.hasInstantAutomate = true;
                }
                GameServices.TutorialManager.SetEventDone("enough_money_for_attendant");
                GameServices.TutorialManager.SetEventDone("enough_money_for_attupgrade");
                GameServices.TutorialManager.SetEventDone("enough_gold_for_glevel");
                GameServices.TutorialManager.SetEventDone("enough_gold_for_tlevel");
                GameServices.TutorialManager.SetEventDone("money_to_buy_global");
                GameServices.TutorialManager.SetEventDone("unlocked_ride_4_attendant");
                GameServices.TutorialManager.SetEventDone("unlocked_ride_5_attendant");
                break;
            }
            case "next_ride":
            {
                // Unlocks the first ride in config order that the player doesn't have yet.
                var rideId = AttractionUtils.GetNextRide();
                AttractionUtils.UnlockOrUpgradeRide(rideId);
                break;
            }
        }
        Debug.Log("Activated perk: " + perk.id);
    }
    
    public static PerkData GetRandomPrestigePerk(PerkData previousPerk = null)
    {
        var tierIndex = GetRandomPrestigePerkTier();
        var perkId = GetRandomPrestigePerkFromTier(tierIndex);
        // Rerolls until the perk differs from the previous one, drawing the tier again each time so
        // that a tier with one valid perk can't hold the loop.
        while (previousPerk != null && perkId.Equals(previousPerk.id))
        {
            tierIndex = GetRandomPrestigePerkTier();
            perkId = GetRandomPrestigePerkFromTier(tierIndex);
        }
        var perk = new PerkData();
        perk.id = perkId;
        // Ride perks also carry a random ride from GetRandomRide, redrawn until it differs from
        // the previous perk's ride.
        if (ConfigManager.GetConfigEntity(perkId).perk.type.Equals("ride"))
        {
            perk.rideId = AttractionUtils.GetRandomRide();
            while (previousPerk != null && perk.rideId.Equals(previousPerk.rideId))
            {
                perk.rideId = AttractionUtils.GetRandomRide();
            }
        }
        return perk;
    }
    
    private static int GetRandomPrestigePerkTier()
    {
        var playerEntity = Contexts.sharedInstance.game.playerEntity;
        var configGroup = Contexts.sharedInstance.config.GetGroup(ConfigMatcher.PerkTier);
        var configEntities = configGroup.GetEntities();
        
        var chances = new float[configEntities.Length];
        var totalChance = 0.0f;
        for (var i = 0; i < chances.Length; i++)
        {
            // Tier weight grows with prestige count: start 0.1, modifier 1.2 and a prestige count
            // of 1 give 0.1 × 1.2² = 0.144, held within [start, end].
            chances[i] = GGMath.Clamp(configEntities[i].perkTier.start * Mathf.Pow(configEntities[i].perkTier.mod, playerEntity.prestige.count + 1),
                configEntities[i].perkTier.start, configEntities[i].perkTier.end);
            totalChance += chances[i];
        }

        // Weighted pick: the first tier whose running total exceeds the roll wins.
        var rndValue = UnityEngine.Random.Range(0, totalChance);
        var indexTotal = 0.0f;
        int index;
        // A roll at or above the total (float rounding or an inclusive maximum) falls to the last
        // tier.
        for (index = 0; index < chances.Length; index++)
        {
            indexTotal += chances[index];
            if (rndValue < indexTotal)
            {
                break;
            }
        }
        return System.Math.Min(index, chances.Length - 1);
    }

    public static string GetRandomPrestigePerkFromTier(int tierIndex)
    {
        var gameContext = Contexts.sharedInstance.game;
        var configContext = Contexts.sharedInstance.config;
        var configGroup = configContext.GetGroup(ConfigMatcher.PerkTier);
        var configEntities = configGroup.GetEntities();
        var tierConfig = configEntities[tierIndex];
        
        // Called before filtering so that every perk in the tier has an entry in chances and gains
        // one delta step.
        UpdateChances(tierConfig.id.value);

        var validPerkIds = new List<string>();
        
        foreach (var perk in tierConfig.perkTier.perks)
        {
            var perkConfig = ConfigManager.GetConfigEntity(perk);
            if (perkConfig.perk.type.Equals("slot"))
            {
                // A slot perk is offered only when the unlocked ride count is at least
                // INITIAL_UNLOCKED_RIDES plus the perk's value.
                if (gameContext.playerEntity.attractionLevels.dict.Count < Constants.Game.INITIAL_UNLOCKED_RIDES + int.Parse(perkConfig.perk.value))
                {
                    continue;
                }
            }
            validPerkIds.Add(perk);
        }
        
        // Chances are ints, so the int Random.Range gives a roll in [0, total). With A at 20 and B
        // at 10 the total is 30, and a roll of 25 passes A's running 20 and lands on B at 30. The
        // last valid perk is the fallback.
        var totalChance = validPerkIds.Sum(p => gameContext.perkGenerator.chances[p]);
        var rnd = UnityEngine.Random.Range(0, totalChance);
        var perkId = validPerkIds.Last();

        var cumulativeChance = 0;
        foreach (var perk in validPerkIds)
        {
            var chance = gameContext.perkGenerator.chances[perk];
            cumulativeChance += chance;
            if (cumulativeChance > rnd)
            {
                perkId = perk;
                break;
            }
        }

        // The second update adds another delta to every perk in the tier, then resets the chosen
        // perk to its base chance.
        UpdateChances(tierConfig.id.value, perkId);
        return perkId;
    }
    
    /// <summary>
    /// Trace with base 10 and delta 5: a perk seen for the first time becomes 15 after the pre-draw
    /// call. After the post-draw call it becomes 20 if another perk was picked, or 10 if it was the
    /// one picked.
    /// </summary>
    static void UpdateChances(string tierId, string selectedPerk = null)
    {
        var gameContext = Contexts.sharedInstance.game;
        // The perkGenerator component is created on first use, so the later lookups through
        // gameContext.perkGenerator find it.
        if (!gameContext.hasPerkGenerator)
        {
            gameContext.CreateEntity().AddPerkGenerator(new Dictionary<string, int>());
        }
        
        var perkIds = ConfigManager.GetConfigEntity(tierId).perkTier.perks;
        
        foreach (var perkId in perkIds)
        {
            var config = ConfigManager.GetConfigEntity(perkId);

            if (!gameContext.perkGenerator.chances.ContainsKey(perkId))
            {
                gameContext.perkGenerator.chances[perkId] = config.randomGenerate.baseChance;
            }
            
            gameContext.perkGenerator.chances[perkId] += config.randomGenerate.chanceDelta;
        }
        
        if (!string.IsNullOrEmpty(selectedPerk))
        {
            Contexts.sharedInstance.game.perkGenerator.chances[selectedPerk] = ConfigManager.GetConfigEntity(selectedPerk).randomGenerate.baseChance;
        }
    }

    /// <summary>
    ///     Sets the locks of slots.
    ///     Set the amount of slots that can be earned with the perk as available.
    /// </summary>
    /// <param name="amount">Amount of allowed unlocks.</param>
    public static void SetSlotLocks(int amount)
    {
        // Slots are visited in group order. Only slots whose id has a SlotCost config and that
        // aren't available yet are opened and counted, so already-open slots don't use up the
        // amount. An amount of 0 opens none.
        var list = Contexts.sharedInstance.config.GetGroup(ConfigMatcher.SlotCost).GetEntities();
        var slots = Contexts.sharedInstance.game.GetGroup(GameMatcher.Slot).GetEntities();

        var unlockedCount = 0;
        foreach (var slot in slots)
        {
            if (unlockedCount >= amount)
            {
                break;
            }
            if (list.Any(e => e.id.value == slot.id.value && e.hasSlotCost))
            {
                if (!slot.isAvailable)
                {
                    slot.isAvailable = true;
                    unlockedCount++;
                }
            }
        }
    }

    private static GameEntity GetSlot(string id)
    {
        // Linear search by id; returns null when no slot matches.
        var slots = Contexts.sharedInstance.game.GetGroup(GameMatcher.Slot).GetEntities();
        foreach (var slot in slots)
        {
            if (slot.id.value.Equals(id))
            {
                return slot;
            }
        }
        return null;
    }
    
    public static void ActivateIAPPerkRewards(string iapId)
    {
        // Each perk listed in the purchase's reward config is activated in order. The PerkData
        // holds only the id, with no ride id.
        var perks = ConfigManager.GetConfigEntity(iapId).iAPRewards.perks;
        foreach (var perk in perks)
        {
            ActivatePerk(new PerkData { id = perk });
        }
    }
}
