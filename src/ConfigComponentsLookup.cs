/*
 * Gives each Config component a fixed index from 0 to 42, and at that same index its name in
 * componentNames and its type in componentTypes, so code holding an index can get both. All three
 * lists run in ordinal alphabetical order of the names. Adding a component in the middle therefore
 * shifts every later index by one, and the constants, both arrays and TotalComponents must all
 * change together.
 */
using System;

/// <summary>
/// Component indices for the Config context. Each index must match the same position in
/// componentNames and componentTypes, and TotalComponents must equal the count (ConfigContext
/// passes 43). The names are the keys of the config JSON files.
/// </summary>
public static class ConfigComponentsLookup
{
    /// <summary>
    /// Indices are array slots, not ids: each entity keeps its components in an array of
    /// TotalComponents entries, and this constant is the slot for AttendantConfigComponent.
    /// </summary>
    public const int AttendantConfig = 0;
    public const int Attraction = 1;
    public const int AutomateCost = 2;
    public const int AutomateUpgradeCost = 3;
    public const int BoosterPack = 4;
    public const int ChallengeConfig = 5;
    public const int Config = 6;
    public const int DailyUpgrade = 7;
    public const int EnergyIncrease = 8;
    public const int GlobalUpgrade = 9;
    public const int GlobalUpgradeRepetition = 10;
    public const int IAP = 11;
    public const int IAPRewards = 12;
    public const int IAPShopItem = 13;
    /// <summary>
    /// Example: Id is 14, componentNames[14] is "Id" and componentTypes[14] is typeof(IdComponent);
    /// ConfigManager.Load keys only the entities that have this component.
    /// </summary>
    public const int Id = 14;
    public const int IdleCrowdCharacterConfig = 15;
    public const int IdleCrowdPathConfig = 16;
    public const int IncomeConfig = 17;
    public const int IncomeIncrease = 18;
    public const int IncomeUpgradeCost = 19;
    public const int Info = 20;
    public const int InterstitialConfig = 21;
    public const int LevelConfig = 22;
    public const int NotificationInfo = 23;
    public const int OfflineGainConfig = 24;
    public const int PeriodConfig = 25;
    public const int PeriodDecrease = 26;
    public const int PeriodUpgradeCost = 27;
    public const int Perk = 28;
    public const int PerkTier = 29;
    /// <summary>
    /// Position sits at 31 and Prefab at 33, with PowerUpConfig between them, only because of
    /// alphabetical order; neighbouring indices carry no meaning.
    /// </summary>
    public const int Permanent = 30;
    public const int Position = 31;
    public const int PowerUpConfig = 32;
    public const int Prefab = 33;
    public const int PrestigeConfig = 34;
    public const int PurchaseCost = 35;
    public const int RandomGenerate = 36;
    public const int RideConstructionCfg = 37;
    public const int RideIncomeIncrease = 38;
    public const int Slot = 39;
    public const int SlotCost = 40;
    public const int UpgradeBoost = 41;
    /// <summary>
    /// This is the last slot; a new component sorted after UpgradeCost would take 43 and raise
    /// TotalComponents to 44.
    /// </summary>
    public const int UpgradeCost = 42;

    /// <summary>
    /// Size of each entity's component array; it is one more than the highest index (42).
    /// </summary>
    public const int TotalComponents = 43;

    /// <summary>
    /// Read by index: entry i is the name for the constant whose value is i, so the order here must
    /// follow the constants exactly; a name out of place would label the wrong component.
    /// </summary>
    public static readonly string[] componentNames =
    {
        "AttendantConfig",
        "Attraction",
        "AutomateCost",
        "AutomateUpgradeCost",
        "BoosterPack",
        "ChallengeConfig",
        "Config",
        "DailyUpgrade",
        "EnergyIncrease",
        "GlobalUpgrade",
        "GlobalUpgradeRepetition",
        "IAP",
        "IAPRewards",
        "IAPShopItem",
        "Id",
        "IdleCrowdCharacterConfig",
        "IdleCrowdPathConfig",
        "IncomeConfig",
        "IncomeIncrease",
        "IncomeUpgradeCost",
        "Info",
        "InterstitialConfig",
        "LevelConfig",
        "NotificationInfo",
        "OfflineGainConfig",
        "PeriodConfig",
        "PeriodDecrease",
        "PeriodUpgradeCost",
        "Perk",
        "PerkTier",
        "Permanent",
        "Position",
        "PowerUpConfig",
        "Prefab",
        "PrestigeConfig",
        "PurchaseCost",
        "RandomGenerate",
        "RideConstructionCfg",
        "RideIncomeIncrease",
        "Slot",
        "SlotCost",
        "UpgradeBoost",
        "UpgradeCost",
    };

    /// <summary>
    /// Entry i is the type for index i. A type swapped with its neighbour would pair a name with
    /// the wrong type and still compile, so check the order against componentNames when editing.
    /// </summary>
    public static readonly Type[] componentTypes =
    {
        typeof(AttendantConfigComponent),
        typeof(AttractionComponent),
        typeof(AutomateCostComponent),
        typeof(AutomateUpgradeCostComponent),
        typeof(BoosterPackComponent),
        typeof(ChallengeConfigComponent),
        typeof(ConfigComponent),
        typeof(DailyUpgradeComponent),
        typeof(EnergyIncreaseComponent),
        typeof(GlobalUpgradeComponent),
        typeof(GlobalUpgradeRepetitionComponent),
        typeof(IAPComponent),
        typeof(IAPRewardsComponent),
        typeof(IAPShopItemComponent),
        typeof(IdComponent),
        typeof(IdleCrowdCharacterConfigComponent),
        typeof(IdleCrowdPathConfigComponent),
        typeof(IncomeConfigComponent),
        typeof(IncomeIncreaseComponent),
        typeof(IncomeUpgradeCostComponent),
        typeof(InfoComponent),
        typeof(InterstitialConfigComponent),
        typeof(LevelConfigComponent),
        typeof(NotificationInfoComponent),
        typeof(OfflineGainConfigComponent),
        typeof(PeriodConfigComponent),
        typeof(PeriodDecreaseComponent),
        typeof(PeriodUpgradeCostComponent),
        typeof(PerkComponent),
        typeof(PerkTierComponent),
        typeof(PermanentComponent),
        typeof(PositionComponent),
        typeof(PowerUpConfigComponent),
        typeof(PrefabComponent),
        typeof(PrestigeConfigComponent),
        typeof(PurchaseCostComponent),
        typeof(RandomGenerateComponent),
        typeof(RideConstructionCfgComponent),
        typeof(RideIncomeIncreaseComponent),
        typeof(SlotComponent),
        typeof(SlotCostComponent),
        typeof(UpgradeBoostComponent),
        typeof(UpgradeCostComponent),
    };
}
