/*
 * Computes ride economics from config entities and the shared game context: upgrade costs, ride
 * periods, income and click value, plus bookkeeping for unlocks, purchases and attendants. Values
 * start from config curves, where a start value is scaled by a modifier per level. They are
 * multiplied by stepped boosts from the upgrade-boost config, then by global upgrades read from
 * the first non-permanent and the first permanent GlobalUpgradePersistence entity, and by the
 * daily upgrade when it is active. Income bonuses are summed into one multiplier, while period
 * factors multiply. The *OfEntity methods apply attendant effects last, on top of the id-and-level
 * versions. Ride levels live in the player's attractionLevels dictionary, which
 * UnlockOrUpgradeRide writes and most other helpers read.
 */
using System;
using System.Linq;
using Entitas;
using BrataRen.MenuSystem;
using UnityEngine;

public static class AttractionUtils
{
    /// <summary>
    /// Only attendant ids "attendant2" and "attendant6" scale this cost, and the check is by exact
    /// string, so the spelling must match the config id.
    /// </summary>
    public static double GetIncomeUpgradeCostOfEntity(GameEntity entity)
    {
        // The base cost follows the geometric curve in GetIncomeUpgradeCost. An attendant
        // effectValue below 1 then lowers it and one above 1 raises it.
        var cost = GetIncomeUpgradeCost(entity.id.value, entity.incomeLevel.value);
        if (!entity.hasAttendant) return cost;

        if (entity.attendant.id.Equals("attendant2") || entity.attendant.id.Equals("attendant6"))
        {
            cost *= entity.attendant.effectValue;
        }
        return cost;
    }

    public static double GetIncomeUpgradeCost(string id, int level)
    {
        var configEntity = ConfigManager.GetConfigEntity(id);
        var mod = configEntity.incomeUpgradeCost.modifier;
        var startValue = configEntity.incomeUpgradeCost.value;
        // Geometric curve: start 100, modifier 1.5 and level 3 give 100 × 1.5² = 225, while level
        // 1 gives the start value itself.
        return startValue * Math.Pow(mod, level - 1);
    }

    /// <summary>
    /// The cost is scaled only for "attendant3" and "attendant6", by exact string match.
    /// </summary>
    public static double GetPeriodUpgradeCostOfEntity(GameEntity entity)
    {
        // Uses the same curve as the income cost, read from periodUpgradeCost instead.
        var cost = GetPeriodUpgradeCost(entity.id.value, entity.periodLevel.value);
        if (!entity.hasAttendant) return cost;

        if (entity.attendant.id.Equals("attendant3") || entity.attendant.id.Equals("attendant6"))
        {
            cost *= entity.attendant.effectValue;
        }
        return cost;
    }

    public static double GetPeriodUpgradeCost(string id, int level)
    {
        var configEntity = ConfigManager.GetConfigEntity(id);
        var mod = configEntity.periodUpgradeCost.modifier;
        var startValue = configEntity.periodUpgradeCost.value;
        return startValue * Math.Pow(mod, level - 1);
    }

    /// <summary>
    /// The period shrinks as the level rises: the start is divided by modifier^(level−1), then
    /// scaled by the stepped period boost. With start 10, modifier 1.1, level 3 and no boost step
    /// reached, the result is 10 / 1.21 ≈ 8.26.
    /// </summary>
    private static float GetBaseRidePeriod(string id, int level)
    {
        ConfigEntity configEntity = ConfigManager.GetConfigEntity(id);
        var start = configEntity.periodConfig.value;
        var mod = configEntity.periodConfig.modifier;
        var value = start / Mathf.Pow(mod, level - 1);
        var boost = GetPeriodUpgradeBoost(level);
        value *= boost;
        return value;
    }

    static double GetGlobalPeriodUpgradeMultipliers(string id, GameContext gameContext)
    {
        // GetEntities()[0] throws if either group is empty, so both global-upgrade entities must
        // exist before any period is computed. The two decreases multiply, e.g. 0.9 × 0.8 = 0.72.
        GameEntity global = gameContext.GetGroup(GameMatcher
            .AllOf(GameMatcher.GlobalUpgradePersistence).NoneOf(GameMatcher.Permanent)).GetEntities()[0];

        GameEntity permanentGlobal = gameContext.GetGroup(GameMatcher
            .AllOf(GameMatcher.GlobalUpgradePersistence, GameMatcher.Permanent)).GetEntities()[0];

        return global.periodDecrease.value * permanentGlobal.periodDecrease.value;
    }

    static double GetDailyPeriodUpgradeMultipliers(string id)
    {
        // Falls back to 1 so that a missing, inactive or period-less daily upgrade leaves the
        // product unchanged.
        var dailyUpgradeEntity = UpgradeUtils.GetDailyUpgradeEntity();
        return dailyUpgradeEntity != null && dailyUpgradeEntity.dailyUpgrade.isActive && dailyUpgradeEntity.hasPeriodDecrease ? dailyUpgradeEntity.periodDecrease.value : 1;
    }

    /// <summary>
    /// Computes the same value as GetPeriod but leaves out the daily upgrade factor.
    /// </summary>
    public static float GetBasePeriod(string id, int level)
    {
        var gameContext = Contexts.sharedInstance.game;
        var value = GetBaseRidePeriod(id, level);
        
        var mult = GetGlobalPeriodUpgradeMultipliers(id, gameContext);
        value *= (float) mult;
        
        // The config minimum is a floor: a computed 0.4 with a minimum of 0.5 returns 0.5.
        var minValue = Contexts.sharedInstance.config.upgradeBoostEntity.upgradeBoost.minimumPeriod;
        return value > minValue ? value : minValue;
    }
    
    public static float GetPeriod(string id, int level)
    {
        var gameContext = Contexts.sharedInstance.game;
        var value = GetBaseRidePeriod(id, level);
        
        var mult = GetGlobalPeriodUpgradeMultipliers(id, gameContext);
        // Period factors compose by multiplication, unlike the income factors, which are summed.
        mult *= GetDailyPeriodUpgradeMultipliers(id);
        value *= (float) mult;
        
        var minValue = Contexts.sharedInstance.config.upgradeBoostEntity.upgradeBoost.minimumPeriod;
        return value > minValue ? value : minValue;
    }

    public static float GetPeriodOfEntity(GameEntity entity)
    {
        float period = GetPeriod(entity.id.value, entity.periodLevel.value);
        // The attendant5 factor is applied after the minimum clamp inside GetPeriod, so an effect
        // below 1 can take the result under minimumPeriod.
        if (entity.hasAttendant && entity.attendant.id.Equals("attendant5"))
        {
            period *= (float)entity.attendant.effectValue;
        }
        return period;
    }

    /// <summary>
    /// Geometric growth plus a linear step per level, then the stepped income boost. Start 2,
    /// modifier 1.1 and sum 1 at level 3 give 2 × 1.21 + 1 × 2 = 4.42 before the boost.
    /// </summary>
    static double GetBaseRideIncome(string id, int level)
    {
        var configEntity = ConfigManager.GetConfigEntity(id);
        var mod = configEntity.incomeConfig.modifier;
        var start = configEntity.incomeConfig.value;
        var sum = configEntity.incomeConfig.sum;
        var value = start * Math.Pow(mod, level - 1) + sum * (level - 1);
        var boost = GetIncomeUpgradeBoost(level);
        value *= boost;
        return value;
    }

    static double GetGlobalIncomeUpgradeMultipliers(string id, GameContext gameContext)
    {
        GameEntity global = gameContext.GetGroup(GameMatcher
            .AllOf(GameMatcher.GlobalUpgradePersistence).NoneOf(GameMatcher.Permanent)).GetEntities()[0];

        GameEntity permanentGlobal = gameContext.GetGroup(GameMatcher
            .AllOf(GameMatcher.GlobalUpgradePersistence, GameMatcher.Permanent)).GetEntities()[0];

        // Income bonuses are additive fractions over a base of 1: 0.5 and 0.25 give 1.75, and a
        // per-ride entry of 0.1 for this id makes it 1.85. A ride missing from either dictionary
        // adds 0.
        var mult = global.incomeIncrease.value + permanentGlobal.incomeIncrease.value + 1;
        
        mult += global.rideIncomeIncreaseDictionary.values.ContainsKey(id)
            ? global.rideIncomeIncreaseDictionary.values[id]
            : 0;
        mult += permanentGlobal.rideIncomeIncreaseDictionary.values.ContainsKey(id)
            ? permanentGlobal.rideIncomeIncreaseDictionary.values[id]
            : 0;
        
        return mult;
    }

    static double GetDailyIncomeUpgradeMultipliers(string id)
    {
        // Starts at 0, not 1, because GetIncome adds this result to the global multiplier rather
        // than multiplying it in.
        double mult = 0;
        
        var dailyUpgradeEntity = UpgradeUtils.GetDailyUpgradeEntity();
        if (dailyUpgradeEntity != null)
        {
            mult += dailyUpgradeEntity.dailyUpgrade.isActive && dailyUpgradeEntity.hasIncomeIncrease ? dailyUpgradeEntity.incomeIncrease.value : 0;
        }

        // The per-ride daily bonus counts only when its effected id equals this ride's id.
        if (dailyUpgradeEntity != null &&
            dailyUpgradeEntity.dailyUpgrade.isActive &&
            dailyUpgradeEntity.hasRideIncomeIncrease &&
            dailyUpgradeEntity.rideIncomeIncrease.effected == id)
        {
            mult += dailyUpgradeEntity.rideIncomeIncrease.value;
        }
        
        return mult;
    }

    static double GetIncomeLevelBooster(string id, GameContext gameContext)
    {
        // Rides missing from attractionLevels count as level 1, giving a booster of 1. Level 3
        // gives 2² = 4, so each attraction level doubles income.
        var attractionLevel = gameContext.playerEntity.attractionLevels.dict.ContainsKey(id) ? gameContext.playerEntity.attractionLevels.dict[id] : 1;
        var levelBooster = Math.Pow(2, attractionLevel - 1);
        return levelBooster;
    }

    static double GetVisitorRushMultiplier(GameContext gameContext)
    {
        // The rush counts only while its timer is above zero; otherwise the factor is 1.
        return gameContext.hasVisitorRush && gameContext.visitorRush.timer > 0 ? gameContext.visitorRush.multiplier : 1;
    }

    /// <summary>
    /// Combines all income sources. For base 4.42, multiplier 1.85, attraction level 2 and a rush
    /// of 2, income is 4.42 × 1.85 × 2 × 2 ≈ 32.7.
    /// </summary>
    public static double GetIncome(string id, int level)
    {
        var gameContext = Contexts.sharedInstance.game;
        var value = GetBaseRideIncome(id, level);
        
        var mult = GetGlobalIncomeUpgradeMultipliers(id, gameContext);
        mult += GetDailyIncomeUpgradeMultipliers(id);
        var levelBooster = GetIncomeLevelBooster(id, gameContext);
        var visitorRushMult = GetVisitorRushMultiplier(gameContext);
        
        // Calculate final income.
        value = value*mult*levelBooster*visitorRushMult;

        return value;
    }

    public static double GetIncomeOfEntity(GameEntity entity)
    {
        var income = GetIncome(entity.id.value, entity.incomeLevel.value);
        // Only attendant4 scales income, and it is applied after every global factor.
        if (entity.hasAttendant && entity.attendant.id.Equals("attendant4"))
        {
            income *= entity.attendant.effectValue;
        }
        return income;
    }
    
    /// <summary>
    /// Leaves out the daily bonus and the visitor rush, so only the config curves, global upgrades
    /// and attraction level shape the result.
    /// </summary>
    public static double GetBaseIncome(string id, int level)
    {
        var gameContext = Contexts.sharedInstance.game;
        var value = GetBaseRideIncome(id, level);
        
        var mult = GetGlobalIncomeUpgradeMultipliers(id, gameContext);
        var levelBooster = GetIncomeLevelBooster(id, gameContext);
        
        value = value*mult*levelBooster;

        return value;
    }

    /// <summary>
    /// Returns the combined period factor that GetPeriod multiplies into each ride, without any
    /// ride's base value and without the minimum clamp.
    /// </summary>
    public static float GetGlobalPeriodBoostValue()
    {
        var gameContext = Contexts.sharedInstance.game;
        GameEntity global = gameContext.GetGroup(GameMatcher
            .AllOf(GameMatcher.GlobalUpgradePersistence).NoneOf(GameMatcher.Permanent)).GetEntities()[0];

        GameEntity permanentGlobal = gameContext.GetGroup(GameMatcher
            .AllOf(GameMatcher.GlobalUpgradePersistence, GameMatcher.Permanent)).GetEntities()[0];

        var mult = global.periodDecrease.value*permanentGlobal.periodDecrease.value;
        var dailyUpgradeEntity = UpgradeUtils.GetDailyUpgradeEntity();
        if (dailyUpgradeEntity != null)
        {
            mult *= dailyUpgradeEntity.dailyUpgrade.isActive && dailyUpgradeEntity.hasPeriodDecrease ? dailyUpgradeEntity.periodDecrease.value : 1;
        }

        return (float)mult;
    }
    
    public static double GetGlobalIncomeBoostValue()
    {
        var gameContext = Contexts.sharedInstance.game;
        GameEntity global = gameContext.GetGroup(GameMatcher
            .AllOf(GameMatcher.GlobalUpgradePersistence).NoneOf(GameMatcher.Permanent)).GetEntities()[0];

        GameEntity permanentGlobal = gameContext.GetGroup(GameMatcher
            .AllOf(GameMatcher.GlobalUpgradePersistence, GameMatcher.Permanent)).GetEntities()[0];

        // Mirrors the additive income multiplier but without the per-ride dictionary entries.
        var mult = global.incomeIncrease.value + permanentGlobal.incomeIncrease.value + 1;
        var dailyUpgradeEntity = UpgradeUtils.GetDailyUpgradeEntity();
        if (dailyUpgradeEntity != null)
        {
            mult += dailyUpgradeEntity.dailyUpgrade.isActive && dailyUpgradeEntity.hasIncomeIncrease ? dailyUpgradeEntity.incomeIncrease.value : 0;
        }

        var value = mult;
        
        // Here the rush applies whenever the rush entity exists and isn't flagged for destroy,
        // without the timer check that GetVisitorRushMultiplier uses.
        if (gameContext.hasVisitorRush && !gameContext.visitorRushEntity.isDestroy)
        {
            var rushMult = gameContext.visitorRush.multiplier;
            value *= rushMult;
        }
        
        return value;
    }
    
    public static double GetPurchaseCost(string id)
    {
        var configEntity = ConfigManager.GetConfigEntity(id);
        return configEntity.purchaseCost.value;
    }
    
    public static double GetAutomateCost(string id)
    {
        var configEntity = ConfigManager.GetConfigEntity(id);
        return configEntity.automateCost.value;
    }

    public static float GetClickBoost()
    {
        var gameContext = Contexts.sharedInstance.game;
        GameEntity global = gameContext.GetGroup(GameMatcher
            .AllOf(GameMatcher.GlobalUpgradePersistence).NoneOf(GameMatcher.Permanent)).GetEntities()[0];

        GameEntity permanentGlobal = gameContext.GetGroup(GameMatcher
            .AllOf(GameMatcher.GlobalUpgradePersistence, GameMatcher.Permanent)).GetEntities()[0];

        // Click value is CLICK_BOOSTER times 1 plus the summed energy bonuses. For example,
        // bonuses of 0.2 and 0.3 give 1.5 × CLICK_BOOSTER, which is then multiplied by the boost
        // power-up multiplier when one is present.
        var mult = 1 + global.energyIncrease.value + permanentGlobal.energyIncrease.value;
        var dailyUpgradeEntity = UpgradeUtils.GetDailyUpgradeEntity();
        if (dailyUpgradeEntity != null)
        {
            mult += dailyUpgradeEntity.dailyUpgrade.isActive && dailyUpgradeEntity.hasEnergyIncrease ? dailyUpgradeEntity.energyIncrease.value : 0;
        }

        var value = Constants.Game.CLICK_BOOSTER * (float) mult;
        if (gameContext.hasBoostPowerup)
        {
            value *= (float) gameContext.boostPowerup.multiplier;
        }

        return value;
    }

    public static bool IsUnlocked(string id)
    {
        // A ride counts as unlocked once it has any entry in attractionLevels, whatever its level.
        var dict = Contexts.sharedInstance.game.playerEntity.attractionLevels.dict;
        return dict.ContainsKey(id);
    }

    public static int GetRideLevel(string id)
    {
        var dict = Contexts.sharedInstance.game.playerEntity.attractionLevels.dict;
        // Locked rides report level 0; UnlockOrUpgradeRide makes the first stored level 1.
        return dict.ContainsKey(id) ? dict[id] : 0;
    }

    /// <summary>
    /// The scan reads periodValues as ascending thresholds: it stops at the first one the level
    /// hasn't reached, and every modifier up to the last reached threshold multiplies in. With
    /// values [10, 25, 50] and modifiers [0.9, 0.8, 0.5], level 30 gives 0.9 × 0.8 = 0.72 and level
    /// 5 gives 1. periodModifiers needs an entry for each reached threshold.
    /// </summary>
    public static float GetPeriodUpgradeBoost(int level)
    {
        var upgradeBoost = Contexts.sharedInstance.config.upgradeBoostEntity.upgradeBoost;
        var boost = 1f;
        var index = -1;
        for (var i = 0; i < upgradeBoost.periodValues.Length; i++)
        {
            if (level >= upgradeBoost.periodValues[i])
            {
                index = i;
            }
            else
            {
                break;
            }
        }
        for (var i = 0; i < index + 1; i++)
        {
            boost *= upgradeBoost.periodModifiers[i];
        }
        return boost;
    }
    
    /// <summary>
    /// Uses the same stepped scheme over incomeValues and incomeModifiers.
    /// </summary>
    public static float GetIncomeUpgradeBoost(int level)
    {
        var upgradeBoost = Contexts.sharedInstance.config.upgradeBoostEntity.upgradeBoost;
        var boost = 1f;
        var index = -1;
        for (var i = 0; i < upgradeBoost.incomeValues.Length; i++)
        {
            if (level >= upgradeBoost.incomeValues[i])
            {
                index = i;
            }
            else
            {
                break;
            }
        }
        for (var i = 0; i < index + 1; i++)
        {
            boost *= upgradeBoost.incomeModifiers[i];
        }
        return boost;
    }

    /// <summary>
    /// Returns the progress from the last reached threshold toward the next one, from 0 to 1. With
    /// values [10, 25, 50], level 30 gives (30 − 25) / (50 − 25) = 0.2. Level 5, below the first
    /// threshold, gives 5 / 10 = 0.5, and level 50 or more gives 1.
    /// </summary>
    public static float GetPeriodUpgradeBoostRatio(int level)
    {
        var upgradeBoost = Contexts.sharedInstance.config.upgradeBoostEntity.upgradeBoost;
        var index = -1;
        for (var i = 0; i < upgradeBoost.periodValues.Length; i++)
        {
            if (level >= upgradeBoost.periodValues[i])
            {
                index = i;
            }
            else
            {
                break;
            }
        }
        
        if (index.Equals(-1)) {
            return (float)level / (float)upgradeBoost.periodValues[0];
        }
        if (index < upgradeBoost.periodValues.Length - 1) {
            return (float)(level - upgradeBoost.periodValues[index]) / 
                   (float)(upgradeBoost.periodValues[index + 1] - upgradeBoost.periodValues[index]);
        }
        
        return 1f;
    }
    
    /// <summary>
    /// Computes the same progress ratio over incomeValues.
    /// </summary>
    public static float GetIncomeUpgradeBoostRatio(int level)
    {
        var upgradeBoost = Contexts.sharedInstance.config.upgradeBoostEntity.upgradeBoost;
        var index = -1;
        for (var i = 0; i < upgradeBoost.incomeValues.Length; i++)
        {
            if (level >= upgradeBoost.incomeValues[i])
            {
                index = i;
            }
            else
            {
                break;
            }
        }
        
        if (index.Equals(-1)) {
            return (float)level / (float)upgradeBoost.incomeValues[0];
        }
        if (index < upgradeBoost.incomeValues.Length - 1) {
            return (float)(level - upgradeBoost.incomeValues[index]) / 
                   (float)(upgradeBoost.incomeValues[index + 1] - upgradeBoost.incomeValues[index]);
        }
        
        return 1f;
    }

    public static bool IsPurchasedBefore(string id)
    {
        // True only after at least one recorded purchase; rides without stats count as never
        // bought.
        var dict = Contexts.sharedInstance.game.playerEntity.attractionStats.dict;
        if (dict.ContainsKey(id))
        {
            return dict[id].purchaseCount > 0;
        }
        return false;
    }

    public static bool CanPurchaseAnyRide()
    {
        var goldAmount = PlayerUtils.GetCurrency("gold").value;
        var rideItems = Contexts.sharedInstance.game.GetGroup(GameMatcher.AllOf(GameMatcher.SlotItem, GameMatcher.GenerateCurrency)).GetEntities();
        var rideConstructors = Contexts.sharedInstance.game.GetGroup(GameMatcher.AllOf(GameMatcher.SlotItem, GameMatcher.RideConstruction)).GetEntities();
        var configGroup = Contexts.sharedInstance.config.GetGroup(ConfigMatcher.Attraction);
        var configEntities = configGroup.GetEntities();
        
        // Walks the attraction configs in group order and skips rides already placed as a
        // currency-generating slot item or under construction. It returns true at the first ride
        // whose purchase cost fits the current gold. Unlock state isn't checked here.
        foreach (var ride in configEntities)
        {
            if (rideItems.Any(arg => arg.id.value.Equals(ride.id.value)))
            {
                continue;
            }
            if (rideConstructors.Any(arg => arg.rideConstruction.rideId.Equals(ride.id.value)))
            {
                continue;
            }
            if (GetPurchaseCost(ride.id.value) <= goldAmount)
            {
                return true;
            }
        }
        return false;
    }
    
    public static int GetAmountOfUnlockedRides()
    {
        return Contexts.sharedInstance.game.playerEntity.attractionLevels.dict.Count;
    }
    
    public static bool HasPurchasableRide()
    {
        // Compares the count of all SlotItem entities with the unlocked rides: 3 slot items and 4
        // unlocked rides give true.
        var slotCount = Contexts.sharedInstance.game.GetGroup(GameMatcher.SlotItem).count;
        return slotCount < GetAmountOfUnlockedRides();
    }
    
    public static bool IsAllRidesFull()
    {
        // Only non-automated rides are checked. Any of them holding 0 or less gold makes the
        // answer false, and an empty group gives true.
        var rideItems = Contexts.sharedInstance.game.GetGroup(GameMatcher.AllOf(
            GameMatcher.SlotItem, GameMatcher.CurrencyStorage).NoneOf(GameMatcher.Automated));
        foreach (var item in rideItems)
        {
            if (item.currencyStorage.currencies.Get("gold").value <= 0)
            {
                return false;
            }
        }
        return true;
    }
    
    public static string GetRandomRide()
    {
        var index = 0;
        // Last() throws on an empty dictionary and otherwise takes the final key in the
        // dictionary's enumeration order.
        var lastRide = Contexts.sharedInstance.game.playerEntity.attractionLevels.dict.Last().Key;
        var group = Contexts.sharedInstance.config.GetGroup(ConfigMatcher.Attraction);

        var c = 0;
        // Finds that ride's position in config order. index becomes position + 1, or stays 0 if
        // the ride isn't found.
        foreach (var ride in group.GetEntities())
        {
            if (ride.id.value.Equals(lastRide))
            {
                index = c + 1;
                break;
            }
            c++;
        }
        
        var underLimitAttractionIds = new System.Collections.Generic.List<string>();
        // Candidates are the configs up to one past the last unlocked ride, capped at the group
        // size, so position 2 gives index 3 and rides 0 to 3. Random.Range with ints excludes its
        // maximum, so every candidate can be drawn.
        for (var i = 0; i < Mathf.Clamp(index + 1, 0, group.count); i++)
        {
            underLimitAttractionIds.Add(group.GetEntities()[i].id.value);
        }
        
        var attractionIndex = UnityEngine.Random.Range(0, underLimitAttractionIds.Count);
        var attractionId = underLimitAttractionIds[attractionIndex];
        
        return attractionId;
    }
    
    public static string GetNextRide()
    {
        var dict = Contexts.sharedInstance.game.playerEntity.attractionLevels.dict;
        var group = Contexts.sharedInstance.config.GetGroup(ConfigMatcher.Attraction);
        // Returns the first attraction in config order that has no level entry, or null when all
        // are unlocked.
        foreach (var ride in group.GetEntities())
        {
            if (!dict.ContainsKey(ride.id.value))
            {
                return ride.id.value;
            }
        }
        return null;
    }

    public static void UnlockOrUpgradeRide(string rideId)
    {
        // New rides get 0 first, so the shared increment leaves them at level 1; existing rides go
        // up by one.
        if (!Contexts.sharedInstance.game.playerEntity.attractionLevels.dict.ContainsKey(rideId))
        {
            Contexts.sharedInstance.game.playerEntity.attractionLevels.dict.Add(rideId, 0);
        }
        Contexts.sharedInstance.game.playerEntity.attractionLevels.dict[rideId]++;
    }

    public static void SelectAttendant(GameEntity entity)
    {
        var previousAttendant = string.Empty;
        var attendantId = string.Empty;
        
        if (entity.hasAttendant)
        {
            previousAttendant = entity.attendant.id;
        }

        // The int Random.Range excludes its maximum, so ids run from attendant2 to
        // attendant{count}, and attendant1 is never drawn here. Draws repeat until the id differs
        // from the current one, which needs at least one other id in that range.
        var count = Contexts.sharedInstance.config.GetGroup(ConfigMatcher.AttendantConfig).GetEntities().Length;
        while (true)
        {
            var rnd = UnityEngine.Random.Range(2, count + 1);
            attendantId = "attendant" + rnd;
            
            if (attendantId != previousAttendant)
            {
                break;
            }
        }
        
        AddAttendant(entity, attendantId);
    }
    
    public static void AddAttendant(GameEntity entity, string attendantId)
    {
        var configEntity = ConfigManager.GetConfigEntity(attendantId);

        // The first attendant starts at boughtCount 0, and each replacement adds one to the
        // previous count. The old component is removed first because Entitas won't add a component
        // the entity already has.
        var boughtCount = 0;
        if (entity.hasAttendant)
        {
            boughtCount = entity.attendant.boughtCount + 1;
            entity.RemoveAttendant();
        }
        
        var round = configEntity.attendantConfig.round;
        // The effect is drawn in [effectMin, effectMax] and rounded up to a multiple of round:
        // 1.234 with round 0.05 becomes ceil(24.68) × 0.05 = 1.25.
        var rndEffect = UnityEngine.Random.Range(configEntity.attendantConfig.effectMin, configEntity.attendantConfig.effectMax);
        rndEffect = Mathf.Ceil(rndEffect / round) * round;
        entity.AddAttendant(attendantId, rndEffect, boughtCount);

        // Creates a command entity carrying the changed entity, then pushes the entity and an
        // attraction refresh to the UI bindings.
        Contexts.sharedInstance.game.CreateEntity().AddAttendantUpdateCommand(entity);
        
        UIBind.Instance.Set("attendant_upgraded", entity);
        UIBind.Instance.Set("update_attraction", 0);
        
        // The wheel popup opens for every attendant except attendant1.
        if (!attendantId.Equals("attendant1"))
        {
            Main.Instance.menuManager.Present<AttendantWheelPopup>(false);
        }
    }
}
