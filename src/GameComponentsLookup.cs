/*
 * Maps each Game-context component to a fixed integer index, with parallel arrays of names and
 * types. An index is a component's position in both arrays: componentNames[58] is "Purchasable"
 * and componentTypes[58] is PurchasableComponent. TotalComponents is one past the last index and
 * the length of both arrays. It is also the number of component slots a context reserves when
 * built from such a table, as PlayerContext does with its own. Inserting an entry mid-list shifts
 * every later index, so all three members must change together.
 */
using System;

/// <summary>
/// The constants are array positions, not bit flags. Any stored index, such as one used to build a
/// matcher, goes stale if the numbering shifts.
/// </summary>
public static class GameComponentsLookup
{
    /// <summary>
    /// BoostPowerupPopup reads activateBoostPowerup.value and shows its claim button while that
    /// value is above zero.
    /// </summary>
    public const int ActivateBoostPowerup = 0;
    public const int ActivateFastForward = 1;
    public const int Angle = 2;
    public const int Attendant = 3;
    public const int AttendantUpdateCommand = 4;
    public const int AttractionLevels = 5;
    /// <summary>
    /// AttractionPurchasePopup keeps per-ride purchase counts in the player entity's
    /// attractionStats dictionary.
    /// </summary>
    public const int AttractionStats = 6;
    public const int AutomateCost = 7;
    public const int Automated = 8;
    public const int AutomateUpgradeCost = 9;
    public const int Available = 10;
    public const int BoosterPacks = 11;
    /// <summary>
    /// BoostPowerupPopup shows this component's timer as the remaining time while the context has
    /// it.
    /// </summary>
    public const int BoostPowerup = 12;
    /// <summary>
    /// Both popups that grant progress create an entity with this component, passing a key and an
    /// amount of 1.
    /// </summary>
    public const int ChallengeCommand = 13;
    public const int Challenge = 14;
    public const int ChallengeDiamondReward = 15;
    public const int ChallengeEffectedRide = 16;
    public const int ChallengeGenerator = 17;
    public const int ChallengeTriggerKey = 18;
    public const int ChallengeXpReward = 19;
    public const int ClickBoostCounter = 20;
    public const int CollectCurrency = 21;
    public const int CompleteChallengeCommand = 22;
    /// <summary>
    /// AttractionPurchasePopup adds this to a new entity with the free slot's id and the ride id.
    /// </summary>
    public const int CreateRideCommand = 23;
    public const int CurrencyStorage = 24;
    public const int DailyUpgrade = 25;
    public const int DailyUpgradeGenerator = 26;
    public const int Destroy = 27;
    public const int EnergyIncrease = 28;
    public const int FastForward = 29;
    public const int Game = 30;
    public const int GenerateCurrency = 31;
    public const int GlobalUpgrade = 32;
    public const int GlobalUpgradePersistence = 33;
    public const int Id = 34;
    public const int IdleCrowd = 35;
    public const int IdleInfo = 36;
    public const int Income = 37;
    public const int IncomeIncrease = 38;
    public const int IncomeLevel = 39;
    public const int IncomeUpgradeCost = 40;
    public const int IngameNotification = 41;
    public const int InstantAutomate = 42;
    public const int Level = 43;
    public const int Locked = 44;
    public const int NewChallenge = 45;
    public const int OfflineTime = 46;
    public const int Period = 47;
    public const int PeriodDecrease = 48;
    public const int PeriodLevel = 49;
    public const int PeriodUpgradeCost = 50;
    public const int PerkGenerator = 51;
    public const int PermanantGoldBoost = 52;
    public const int Permanent = 53;
    public const int Player = 54;
    public const int Position = 55;
    public const int Prefab = 56;
    public const int Prestige = 57;
    /// <summary>
    /// AttractionPurchasePopup buys only when exactly one entity is in this component's group.
    /// </summary>
    public const int Purchasable = 58;
    public const int PurchaseCost = 59;
    public const int Purchased = 60;
    public const int RemoveAds = 61;
    /// <summary>
    /// Together with SlotItem at 70, this decides which attractions the purchase list hides: rides
    /// being built and rides already placed.
    /// </summary>
    public const int RideConstruction = 62;
    public const int RideIncomeIncrease = 63;
    public const int RideIncomeIncreaseDictionary = 64;
    public const int RideIncomeUpgradeCommand = 65;
    public const int RidePeriodUpgradeCommand = 66;
    public const int Scale = 67;
    public const int Selected = 68;
    public const int Slot = 69;
    public const int SlotItem = 70;
    public const int Time = 71;
    public const int View = 72;
    public const int VisitorRush = 73;

    /// <summary>
    /// Equals the highest index, 73, plus one, which is also the length of both arrays below.
    /// </summary>
    public const int TotalComponents = 74;

    /// <summary>
    /// componentNames[i] names the component with index i.
    /// </summary>
    public static readonly string[] componentNames =
    {
        "ActivateBoostPowerup",
        "ActivateFastForward",
        "Angle",
        "Attendant",
        "AttendantUpdateCommand",
        "AttractionLevels",
        "AttractionStats",
        "AutomateCost",
        "Automated",
        "AutomateUpgradeCost",
        "Available",
        "BoosterPacks",
        "BoostPowerup",
        "ChallengeCommand",
        "Challenge",
        "ChallengeDiamondReward",
        "ChallengeEffectedRide",
        "ChallengeGenerator",
        "ChallengeTriggerKey",
        "ChallengeXpReward",
        "ClickBoostCounter",
        "CollectCurrency",
        "CompleteChallengeCommand",
        "CreateRideCommand",
        "CurrencyStorage",
        "DailyUpgrade",
        "DailyUpgradeGenerator",
        "Destroy",
        "EnergyIncrease",
        "FastForward",
        "Game",
        "GenerateCurrency",
        "GlobalUpgrade",
        "GlobalUpgradePersistence",
        "Id",
        "IdleCrowd",
        "IdleInfo",
        "Income",
        "IncomeIncrease",
        "IncomeLevel",
        "IncomeUpgradeCost",
        "IngameNotification",
        "InstantAutomate",
        "Level",
        "Locked",
        "NewChallenge",
        "OfflineTime",
        "Period",
        "PeriodDecrease",
        "PeriodLevel",
        "PeriodUpgradeCost",
        "PerkGenerator",
        "PermanantGoldBoost",
        "Permanent",
        "Player",
        "Position",
        "Prefab",
        "Prestige",
        "Purchasable",
        "PurchaseCost",
        "Purchased",
        "RemoveAds",
        "RideConstruction",
        "RideIncomeIncrease",
        "RideIncomeIncreaseDictionary",
        "RideIncomeUpgradeCommand",
        "RidePeriodUpgradeCommand",
        "Scale",
        "Selected",
        "Slot",
        "SlotItem",
        "Time",
        "View",
        "VisitorRush"
    };

    /// <summary>
    /// componentTypes[i] is the type for index i. Four entries use a type without the Component
    /// suffix, for example AttendantUpdateCommand at 4.
    /// </summary>
    public static readonly Type[] componentTypes =
    {
        typeof(ActivateBoostPowerupComponent),
        typeof(ActivateFastForwardComponent),
        typeof(AngleComponent),
        typeof(AttendantComponent),
        typeof(AttendantUpdateCommand),
        typeof(AttractionLevelsComponent),
        typeof(AttractionStatsComponent),
        typeof(AutomateCostComponent),
        typeof(AutomatedComponent),
        typeof(AutomateUpgradeCostComponent),
        typeof(AvailableComponent),
        typeof(BoosterPacksComponent),
        typeof(BoostPowerupComponent),
        typeof(ChallengeCommandComponent),
        typeof(ChallengeComponent),
        typeof(ChallengeDiamondRewardComponent),
        typeof(ChallengeEffectedRideComponent),
        typeof(ChallengeGeneratorComponent),
        typeof(ChallengeTriggerKeyComponent),
        typeof(ChallengeXpRewardComponent),
        typeof(ClickBoostCounterComponent),
        typeof(CollectCurrencyComponent),
        typeof(CompleteChallengeCommandComponent),
        typeof(CreateRideCommandComponent),
        typeof(CurrencyStorageComponent),
        typeof(DailyUpgradeComponent),
        typeof(DailyUpgradeGenerator),
        typeof(DestroyComponent),
        typeof(EnergyIncreaseComponent),
        typeof(FastForwardComponent),
        typeof(GameComponent),
        typeof(GenerateCurrencyComponent),
        typeof(GlobalUpgradeComponent),
        typeof(GlobalUpgradePersistenceComponent),
        typeof(IdComponent),
        typeof(IdleCrowdComponent),
        typeof(IdleInfoComponent),
        typeof(IncomeComponent),
        typeof(IncomeIncreaseComponent),
        typeof(IncomeLevelComponent),
        typeof(IncomeUpgradeCostComponent),
        typeof(IngameNotificationComponent),
        typeof(InstantAutomateComponent),
        typeof(LevelComponent),
        typeof(LockedComponent),
        typeof(NewChallengeComponent),
        typeof(OfflineTimeComponent),
        typeof(PeriodComponent),
        typeof(PeriodDecreaseComponent),
        typeof(PeriodLevelComponent),
        typeof(PeriodUpgradeCostComponent),
        typeof(PerkGeneratorComponent),
        typeof(PermanantGoldBoostComponent),
        typeof(PermanentComponent),
        typeof(PlayerComponent),
        typeof(PositionComponent),
        typeof(PrefabComponent),
        typeof(PrestigeComponent),
        typeof(PurchasableComponent),
        typeof(PurchaseCostComponent),
        typeof(PurchasedComponent),
        typeof(RemoveAdsComponent),
        typeof(RideConstructionComponent),
        typeof(RideIncomeIncreaseComponent),
        typeof(RideIncomeIncreaseDictionaryComponent),
        typeof(RideIncomeUpgradeCommand),
        typeof(RidePeriodUpgradeCommand),
        typeof(ScaleComponent),
        typeof(SelectedComponent),
        typeof(SlotComponent),
        typeof(SlotItemComponent),
        typeof(TimeComponent),
        typeof(ViewComponent),
        typeof(VisitorRushComponent)
    };
}
