/*
 * Provides one cached single-component matcher for every config component kind, so systems can
 * select config entities by the component they carry. Each static property builds an AllOf matcher
 * over one index from ConfigComponentsLookup on first read. It attaches the shared componentNames
 * array to that matcher and stores it in a private static field. Every later read returns that
 * same instance. The four AllOf and AnyOf factory methods at the end pass straight through to
 * Entitas.Matcher<ConfigEntity>. They build a new matcher on every call and do no caching. Callers
 * can combine the cached single-component matchers through them, or use raw component indices.
 */
using Entitas;

/// <summary>
/// Holds only static members, so all callers in the process share one set of cached matchers. Each
/// matcher is typed to ConfigEntity and works only with groups and collectors of that entity type.
/// </summary>
public sealed class ConfigMatcher {

    /// <summary>
    /// Backing cache for AttendantConfig. It starts null and is assigned only inside the getter
    /// below, so the null check doubles as a not-yet-built flag.
    /// </summary>
    static Entitas.IMatcher<ConfigEntity> _matcherAttendantConfig;
    /// <summary>
    /// Yields a matcher that accepts any ConfigEntity holding the AttendantConfig component,
    /// whatever other components it also has.
    /// </summary>
    public static Entitas.IMatcher<ConfigEntity> AttendantConfig {
        get {
            // First read only: from then on the field is non-null and nothing in this class clears
            // it, so the build block runs at most once per field in a single-threaded flow.
            if (_matcherAttendantConfig == null) {
                // The cast to the concrete Matcher type is needed because componentNames is set
                // through that class, not through the IAllOfMatcher interface that AllOf returns.
                // The cast throws if AllOf ever hands back another implementation.
                var matcher = (Entitas.Matcher<ConfigEntity>)Entitas.Matcher<ConfigEntity>.AllOf(ConfigComponentsLookup.AttendantConfig);
                // Attaches the names array so the matcher can print component names rather than
                // bare indices when shown in logs or debug views. The array is shared by reference
                // with every matcher in this class.
                matcher.componentNames = ConfigComponentsLookup.componentNames;
                // The field is assigned only after names are attached, so a stored matcher never
                // lacks componentNames.
                _matcherAttendantConfig = matcher;
            }

            // Returns the cached instance. For example, two reads of AttendantConfig yield the
            // same object, so reference equality between them holds.
            return _matcherAttendantConfig;
        }
    }

    static Entitas.IMatcher<ConfigEntity> _matcherAttraction;
    /// <summary>
    /// First read of Attraction costs one AllOf call and a cast. Every later read costs only the
    /// null check below.
    /// </summary>
    public static Entitas.IMatcher<ConfigEntity> Attraction {
        get {
            if (_matcherAttraction == null) {
                // The single index from ConfigComponentsLookup decides which component an entity
                // must carry to match.
                var matcher = (Entitas.Matcher<ConfigEntity>)Entitas.Matcher<ConfigEntity>.AllOf(ConfigComponentsLookup.Attraction);
                matcher.componentNames = ConfigComponentsLookup.componentNames;
                _matcherAttraction = matcher;
            }

            return _matcherAttraction;
        }
    }

    static Entitas.IMatcher<ConfigEntity> _matcherAutomateCost;
    /// <summary>
    /// An entity matches AutomateCost only while it holds that component. Removing the component
    /// makes later group checks reject it.
    /// </summary>
    public static Entitas.IMatcher<ConfigEntity> AutomateCost {
        get {
            if (_matcherAutomateCost == null) {
                // componentNames is expected to be indexed by the same numbers
                // ConfigComponentsLookup hands out, so this index also picks the printed name.
                var matcher = (Entitas.Matcher<ConfigEntity>)Entitas.Matcher<ConfigEntity>.AllOf(ConfigComponentsLookup.AutomateCost);
                matcher.componentNames = ConfigComponentsLookup.componentNames;
                _matcherAutomateCost = matcher;
            }

            return _matcherAutomateCost;
        }
    }

    static Entitas.IMatcher<ConfigEntity> _matcherAutomateUpgradeCost;
    /// <summary>
    /// Separate cache from AutomateCost. Building one of the two does not build or affect the
    /// other.
    /// </summary>
    public static Entitas.IMatcher<ConfigEntity> AutomateUpgradeCost {
        get {
            if (_matcherAutomateUpgradeCost == null) {
                var matcher = (Entitas.Matcher<ConfigEntity>)Entitas.Matcher<ConfigEntity>.AllOf(ConfigComponentsLookup.AutomateUpgradeCost);
                matcher.componentNames = ConfigComponentsLookup.componentNames;
                _matcherAutomateUpgradeCost = matcher;
            }

            return _matcherAutomateUpgradeCost;
        }
    }

    static Entitas.IMatcher<ConfigEntity> _matcherBoosterPack;
    /// <summary>
    /// Builds and caches the BoosterPack matcher the same way. The returned object is shared, so
    /// callers should combine it through the factory methods below rather than alter it.
    /// </summary>
    public static Entitas.IMatcher<ConfigEntity> BoosterPack {
        get {
            if (_matcherBoosterPack == null) {
                var matcher = (Entitas.Matcher<ConfigEntity>)Entitas.Matcher<ConfigEntity>.AllOf(ConfigComponentsLookup.BoosterPack);
                matcher.componentNames = ConfigComponentsLookup.componentNames;
                _matcherBoosterPack = matcher;
            }

            return _matcherBoosterPack;
        }
    }

    static Entitas.IMatcher<ConfigEntity> _matcherChallengeConfig;
    /// <summary>
    /// A single-index AllOf is all this getter builds. For matchers needing ChallengeConfig plus
    /// other components, use AllOf(params IMatcher) at the end of the class.
    /// </summary>
    public static Entitas.IMatcher<ConfigEntity> ChallengeConfig {
        get {
            if (_matcherChallengeConfig == null) {
                var matcher = (Entitas.Matcher<ConfigEntity>)Entitas.Matcher<ConfigEntity>.AllOf(ConfigComponentsLookup.ChallengeConfig);
                matcher.componentNames = ConfigComponentsLookup.componentNames;
                _matcherChallengeConfig = matcher;
            }

            return _matcherChallengeConfig;
        }
    }

    static Entitas.IMatcher<ConfigEntity> _matcherConfig;
    /// <summary>
    /// The Config matcher requires only the Config component, so any ConfigEntity carrying it
    /// matches regardless of its other components.
    /// </summary>
    public static Entitas.IMatcher<ConfigEntity> Config {
        get {
            if (_matcherConfig == null) {
                var matcher = (Entitas.Matcher<ConfigEntity>)Entitas.Matcher<ConfigEntity>.AllOf(ConfigComponentsLookup.Config);
                matcher.componentNames = ConfigComponentsLookup.componentNames;
                _matcherConfig = matcher;
            }

            return _matcherConfig;
        }
    }

    static Entitas.IMatcher<ConfigEntity> _matcherDailyUpgrade;
    /// <summary>
    /// Stays null until DailyUpgrade is first read, so config kinds that are never queried never
    /// allocate a matcher.
    /// </summary>
    public static Entitas.IMatcher<ConfigEntity> DailyUpgrade {
        get {
            if (_matcherDailyUpgrade == null) {
                var matcher = (Entitas.Matcher<ConfigEntity>)Entitas.Matcher<ConfigEntity>.AllOf(ConfigComponentsLookup.DailyUpgrade);
                matcher.componentNames = ConfigComponentsLookup.componentNames;
                _matcherDailyUpgrade = matcher;
            }

            return _matcherDailyUpgrade;
        }
    }

    static Entitas.IMatcher<ConfigEntity> _matcherEnergyIncrease;
    /// <summary>
    /// Trace: the first read finds _matcherEnergyIncrease null, builds
    /// AllOf(ConfigComponentsLookup.EnergyIncrease), attaches names and stores it. The second read
    /// skips straight to the return.
    /// </summary>
    public static Entitas.IMatcher<ConfigEntity> EnergyIncrease {
        get {
            if (_matcherEnergyIncrease == null) {
                var matcher = (Entitas.Matcher<ConfigEntity>)Entitas.Matcher<ConfigEntity>.AllOf(ConfigComponentsLookup.EnergyIncrease);
                matcher.componentNames = ConfigComponentsLookup.componentNames;
                _matcherEnergyIncrease = matcher;
            }

            return _matcherEnergyIncrease;
        }
    }

    static Entitas.IMatcher<ConfigEntity> _matcherGlobalUpgrade;
    /// <summary>
    /// Returns the matcher for entities with the GlobalUpgrade component. It does not cover
    /// GlobalUpgradeRepetition, which has its own index and cache just below.
    /// </summary>
    public static Entitas.IMatcher<ConfigEntity> GlobalUpgrade {
        get {
            if (_matcherGlobalUpgrade == null) {
                var matcher = (Entitas.Matcher<ConfigEntity>)Entitas.Matcher<ConfigEntity>.AllOf(ConfigComponentsLookup.GlobalUpgrade);
                matcher.componentNames = ConfigComponentsLookup.componentNames;
                _matcherGlobalUpgrade = matcher;
            }

            return _matcherGlobalUpgrade;
        }
    }

    static Entitas.IMatcher<ConfigEntity> _matcherGlobalUpgradeRepetition;
    /// <summary>
    /// Holds its own field, so it is independent of GlobalUpgrade even though the names share a
    /// prefix.
    /// </summary>
    public static Entitas.IMatcher<ConfigEntity> GlobalUpgradeRepetition {
        get {
            if (_matcherGlobalUpgradeRepetition == null) {
                var matcher = (Entitas.Matcher<ConfigEntity>)Entitas.Matcher<ConfigEntity>.AllOf(ConfigComponentsLookup.GlobalUpgradeRepetition);
                matcher.componentNames = ConfigComponentsLookup.componentNames;
                _matcherGlobalUpgradeRepetition = matcher;
            }

            return _matcherGlobalUpgradeRepetition;
        }
    }

    static Entitas.IMatcher<ConfigEntity> _matcherIAP;
    /// <summary>
    /// IAP matches only entities carrying the component at ConfigComponentsLookup.IAP. IAPRewards
    /// and IAPShopItem are different indices and are not included.
    /// </summary>
    public static Entitas.IMatcher<ConfigEntity> IAP {
        get {
            if (_matcherIAP == null) {
                var matcher = (Entitas.Matcher<ConfigEntity>)Entitas.Matcher<ConfigEntity>.AllOf(ConfigComponentsLookup.IAP);
                matcher.componentNames = ConfigComponentsLookup.componentNames;
                _matcherIAP = matcher;
            }

            return _matcherIAP;
        }
    }

    static Entitas.IMatcher<ConfigEntity> _matcherIAPRewards;
    /// <summary>
    /// Pairs naturally with IAP through AnyOf(ConfigMatcher.IAP, ConfigMatcher.IAPRewards) when
    /// either component should qualify an entity.
    /// </summary>
    public static Entitas.IMatcher<ConfigEntity> IAPRewards {
        get {
            if (_matcherIAPRewards == null) {
                var matcher = (Entitas.Matcher<ConfigEntity>)Entitas.Matcher<ConfigEntity>.AllOf(ConfigComponentsLookup.IAPRewards);
                matcher.componentNames = ConfigComponentsLookup.componentNames;
                _matcherIAPRewards = matcher;
            }

            return _matcherIAPRewards;
        }
    }

    static Entitas.IMatcher<ConfigEntity> _matcherIAPShopItem;
    /// <summary>
    /// Same one-time build. Because the field is static, the cached IAPShopItem matcher outlives
    /// any single context that uses it.
    /// </summary>
    public static Entitas.IMatcher<ConfigEntity> IAPShopItem {
        get {
            if (_matcherIAPShopItem == null) {
                var matcher = (Entitas.Matcher<ConfigEntity>)Entitas.Matcher<ConfigEntity>.AllOf(ConfigComponentsLookup.IAPShopItem);
                matcher.componentNames = ConfigComponentsLookup.componentNames;
                _matcherIAPShopItem = matcher;
            }

            return _matcherIAPShopItem;
        }
    }

    static Entitas.IMatcher<ConfigEntity> _matcherId;
    /// <summary>
    /// Id is matched like every other component here, so an entity lacking Id is rejected even if
    /// it has other config components.
    /// </summary>
    public static Entitas.IMatcher<ConfigEntity> Id {
        get {
            if (_matcherId == null) {
                var matcher = (Entitas.Matcher<ConfigEntity>)Entitas.Matcher<ConfigEntity>.AllOf(ConfigComponentsLookup.Id);
                matcher.componentNames = ConfigComponentsLookup.componentNames;
                _matcherId = matcher;
            }

            return _matcherId;
        }
    }

    static Entitas.IMatcher<ConfigEntity> _matcherIdleCrowdCharacterConfig;
    /// <summary>
    /// Combining IdleCrowdCharacterConfig with IdleCrowdPathConfig through AllOf(matchers) yields a
    /// matcher requiring both components on the same entity.
    /// </summary>
    public static Entitas.IMatcher<ConfigEntity> IdleCrowdCharacterConfig {
        get {
            if (_matcherIdleCrowdCharacterConfig == null) {
                var matcher = (Entitas.Matcher<ConfigEntity>)Entitas.Matcher<ConfigEntity>.AllOf(ConfigComponentsLookup.IdleCrowdCharacterConfig);
                matcher.componentNames = ConfigComponentsLookup.componentNames;
                _matcherIdleCrowdCharacterConfig = matcher;
            }

            return _matcherIdleCrowdCharacterConfig;
        }
    }

    static Entitas.IMatcher<ConfigEntity> _matcherIdleCrowdPathConfig;
    /// <summary>
    /// Cached separately from IdleCrowdCharacterConfig. Each getter touches only its own field.
    /// </summary>
    public static Entitas.IMatcher<ConfigEntity> IdleCrowdPathConfig {
        get {
            if (_matcherIdleCrowdPathConfig == null) {
                var matcher = (Entitas.Matcher<ConfigEntity>)Entitas.Matcher<ConfigEntity>.AllOf(ConfigComponentsLookup.IdleCrowdPathConfig);
                matcher.componentNames = ConfigComponentsLookup.componentNames;
                _matcherIdleCrowdPathConfig = matcher;
            }

            return _matcherIdleCrowdPathConfig;
        }
    }

    static Entitas.IMatcher<ConfigEntity> _matcherIncomeConfig;
    /// <summary>
    /// The cast in this getter succeeds only because Entitas builds concrete Matcher objects, which
    /// also makes the componentNames assignment possible.
    /// </summary>
    public static Entitas.IMatcher<ConfigEntity> IncomeConfig {
        get {
            if (_matcherIncomeConfig == null) {
                var matcher = (Entitas.Matcher<ConfigEntity>)Entitas.Matcher<ConfigEntity>.AllOf(ConfigComponentsLookup.IncomeConfig);
                matcher.componentNames = ConfigComponentsLookup.componentNames;
                _matcherIncomeConfig = matcher;
            }

            return _matcherIncomeConfig;
        }
    }

    static Entitas.IMatcher<ConfigEntity> _matcherIncomeIncrease;
    /// <summary>
    /// A read before ConfigComponentsLookup is usable would build the matcher with whatever index
    /// that lookup provides at the time, and that matcher is then kept for good.
    /// </summary>
    public static Entitas.IMatcher<ConfigEntity> IncomeIncrease {
        get {
            if (_matcherIncomeIncrease == null) {
                var matcher = (Entitas.Matcher<ConfigEntity>)Entitas.Matcher<ConfigEntity>.AllOf(ConfigComponentsLookup.IncomeIncrease);
                matcher.componentNames = ConfigComponentsLookup.componentNames;
                _matcherIncomeIncrease = matcher;
            }

            return _matcherIncomeIncrease;
        }
    }

    static Entitas.IMatcher<ConfigEntity> _matcherIncomeUpgradeCost;
    /// <summary>
    /// IncomeUpgradeCost is unrelated to UpgradeCost beyond naming. Each reads its own index from
    /// the lookup.
    /// </summary>
    public static Entitas.IMatcher<ConfigEntity> IncomeUpgradeCost {
        get {
            if (_matcherIncomeUpgradeCost == null) {
                var matcher = (Entitas.Matcher<ConfigEntity>)Entitas.Matcher<ConfigEntity>.AllOf(ConfigComponentsLookup.IncomeUpgradeCost);
                matcher.componentNames = ConfigComponentsLookup.componentNames;
                _matcherIncomeUpgradeCost = matcher;
            }

            return _matcherIncomeUpgradeCost;
        }
    }

    static Entitas.IMatcher<ConfigEntity> _matcherInfo;
    /// <summary>
    /// Returns the matcher for the Info component. NotificationInfo is a separate index and is
    /// matched by its own property below.
    /// </summary>
    public static Entitas.IMatcher<ConfigEntity> Info {
        get {
            if (_matcherInfo == null) {
                var matcher = (Entitas.Matcher<ConfigEntity>)Entitas.Matcher<ConfigEntity>.AllOf(ConfigComponentsLookup.Info);
                matcher.componentNames = ConfigComponentsLookup.componentNames;
                _matcherInfo = matcher;
            }

            return _matcherInfo;
        }
    }

    static Entitas.IMatcher<ConfigEntity> _matcherInterstitialConfig;
    /// <summary>
    /// The first read allocates. The result is then reused across every system that reads
    /// InterstitialConfig.
    /// </summary>
    public static Entitas.IMatcher<ConfigEntity> InterstitialConfig {
        get {
            if (_matcherInterstitialConfig == null) {
                var matcher = (Entitas.Matcher<ConfigEntity>)Entitas.Matcher<ConfigEntity>.AllOf(ConfigComponentsLookup.InterstitialConfig);
                matcher.componentNames = ConfigComponentsLookup.componentNames;
                _matcherInterstitialConfig = matcher;
            }

            return _matcherInterstitialConfig;
        }
    }

    static Entitas.IMatcher<ConfigEntity> _matcherLevelConfig;
    /// <summary>
    /// Matching LevelConfig ignores the component's values. Only the component's presence on the
    /// entity is tested.
    /// </summary>
    public static Entitas.IMatcher<ConfigEntity> LevelConfig {
        get {
            if (_matcherLevelConfig == null) {
                var matcher = (Entitas.Matcher<ConfigEntity>)Entitas.Matcher<ConfigEntity>.AllOf(ConfigComponentsLookup.LevelConfig);
                matcher.componentNames = ConfigComponentsLookup.componentNames;
                _matcherLevelConfig = matcher;
            }

            return _matcherLevelConfig;
        }
    }

    static Entitas.IMatcher<ConfigEntity> _matcherNotificationInfo;
    /// <summary>
    /// An entity with NotificationInfo but without Info matches here and not under the Info matcher
    /// above.
    /// </summary>
    public static Entitas.IMatcher<ConfigEntity> NotificationInfo {
        get {
            if (_matcherNotificationInfo == null) {
                var matcher = (Entitas.Matcher<ConfigEntity>)Entitas.Matcher<ConfigEntity>.AllOf(ConfigComponentsLookup.NotificationInfo);
                matcher.componentNames = ConfigComponentsLookup.componentNames;
                _matcherNotificationInfo = matcher;
            }

            return _matcherNotificationInfo;
        }
    }

    static Entitas.IMatcher<ConfigEntity> _matcherOfflineGainConfig;
    /// <summary>
    /// Same lazy build. The names array attached here is the same object attached to every other
    /// cached matcher in this class.
    /// </summary>
    public static Entitas.IMatcher<ConfigEntity> OfflineGainConfig {
        get {
            if (_matcherOfflineGainConfig == null) {
                var matcher = (Entitas.Matcher<ConfigEntity>)Entitas.Matcher<ConfigEntity>.AllOf(ConfigComponentsLookup.OfflineGainConfig);
                matcher.componentNames = ConfigComponentsLookup.componentNames;
                _matcherOfflineGainConfig = matcher;
            }

            return _matcherOfflineGainConfig;
        }
    }

    static Entitas.IMatcher<ConfigEntity> _matcherPeriodConfig;
    /// <summary>
    /// PeriodConfig, PeriodDecrease and PeriodUpgradeCost each require exactly one component. Use
    /// AllOf(params int[]) with their lookup indices to require several at once.
    /// </summary>
    public static Entitas.IMatcher<ConfigEntity> PeriodConfig {
        get {
            if (_matcherPeriodConfig == null) {
                var matcher = (Entitas.Matcher<ConfigEntity>)Entitas.Matcher<ConfigEntity>.AllOf(ConfigComponentsLookup.PeriodConfig);
                matcher.componentNames = ConfigComponentsLookup.componentNames;
                _matcherPeriodConfig = matcher;
            }

            return _matcherPeriodConfig;
        }
    }

    static Entitas.IMatcher<ConfigEntity> _matcherPeriodDecrease;
    /// <summary>
    /// Nothing in this class resets _matcherPeriodDecrease, so the first built matcher serves for
    /// the rest of the process.
    /// </summary>
    public static Entitas.IMatcher<ConfigEntity> PeriodDecrease {
        get {
            if (_matcherPeriodDecrease == null) {
                var matcher = (Entitas.Matcher<ConfigEntity>)Entitas.Matcher<ConfigEntity>.AllOf(ConfigComponentsLookup.PeriodDecrease);
                matcher.componentNames = ConfigComponentsLookup.componentNames;
                _matcherPeriodDecrease = matcher;
            }

            return _matcherPeriodDecrease;
        }
    }

    static Entitas.IMatcher<ConfigEntity> _matcherPeriodUpgradeCost;
    /// <summary>
    /// The returned matcher keeps a single index, the one ConfigComponentsLookup gives for
    /// PeriodUpgradeCost.
    /// </summary>
    public static Entitas.IMatcher<ConfigEntity> PeriodUpgradeCost {
        get {
            if (_matcherPeriodUpgradeCost == null) {
                var matcher = (Entitas.Matcher<ConfigEntity>)Entitas.Matcher<ConfigEntity>.AllOf(ConfigComponentsLookup.PeriodUpgradeCost);
                matcher.componentNames = ConfigComponentsLookup.componentNames;
                _matcherPeriodUpgradeCost = matcher;
            }

            return _matcherPeriodUpgradeCost;
        }
    }

    static Entitas.IMatcher<ConfigEntity> _matcherPerk;
    /// <summary>
    /// Perk and PerkTier are independent. An entity carrying only PerkTier does not match this
    /// matcher.
    /// </summary>
    public static Entitas.IMatcher<ConfigEntity> Perk {
        get {
            if (_matcherPerk == null) {
                var matcher = (Entitas.Matcher<ConfigEntity>)Entitas.Matcher<ConfigEntity>.AllOf(ConfigComponentsLookup.Perk);
                matcher.componentNames = ConfigComponentsLookup.componentNames;
                _matcherPerk = matcher;
            }

            return _matcherPerk;
        }
    }

    static Entitas.IMatcher<ConfigEntity> _matcherPerkTier;
    /// <summary>
    /// AnyOf(ConfigMatcher.Perk, ConfigMatcher.PerkTier) would accept entities with either
    /// component, where this one needs PerkTier.
    /// </summary>
    public static Entitas.IMatcher<ConfigEntity> PerkTier {
        get {
            if (_matcherPerkTier == null) {
                var matcher = (Entitas.Matcher<ConfigEntity>)Entitas.Matcher<ConfigEntity>.AllOf(ConfigComponentsLookup.PerkTier);
                matcher.componentNames = ConfigComponentsLookup.componentNames;
                _matcherPerkTier = matcher;
            }

            return _matcherPerkTier;
        }
    }

    static Entitas.IMatcher<ConfigEntity> _matcherPermanent;
    /// <summary>
    /// Returns a shared matcher for the Permanent component. Repeated reads never allocate after
    /// the first.
    /// </summary>
    public static Entitas.IMatcher<ConfigEntity> Permanent {
        get {
            if (_matcherPermanent == null) {
                var matcher = (Entitas.Matcher<ConfigEntity>)Entitas.Matcher<ConfigEntity>.AllOf(ConfigComponentsLookup.Permanent);
                matcher.componentNames = ConfigComponentsLookup.componentNames;
                _matcherPermanent = matcher;
            }

            return _matcherPermanent;
        }
    }

    static Entitas.IMatcher<ConfigEntity> _matcherPosition;
    /// <summary>
    /// Position here is a ConfigEntity component with its own index in ConfigComponentsLookup. Its
    /// matcher applies only to ConfigEntity.
    /// </summary>
    public static Entitas.IMatcher<ConfigEntity> Position {
        get {
            if (_matcherPosition == null) {
                var matcher = (Entitas.Matcher<ConfigEntity>)Entitas.Matcher<ConfigEntity>.AllOf(ConfigComponentsLookup.Position);
                matcher.componentNames = ConfigComponentsLookup.componentNames;
                _matcherPosition = matcher;
            }

            return _matcherPosition;
        }
    }

    static Entitas.IMatcher<ConfigEntity> _matcherPowerUpConfig;
    /// <summary>
    /// Built on first use, like the rest. Before that, _matcherPowerUpConfig is null.
    /// </summary>
    public static Entitas.IMatcher<ConfigEntity> PowerUpConfig {
        get {
            if (_matcherPowerUpConfig == null) {
                var matcher = (Entitas.Matcher<ConfigEntity>)Entitas.Matcher<ConfigEntity>.AllOf(ConfigComponentsLookup.PowerUpConfig);
                matcher.componentNames = ConfigComponentsLookup.componentNames;
                _matcherPowerUpConfig = matcher;
            }

            return _matcherPowerUpConfig;
        }
    }

    static Entitas.IMatcher<ConfigEntity> _matcherPrefab;
    /// <summary>
    /// The Prefab matcher tests only for the Prefab component. Pairing it with Id via
    /// AllOf(matchers) narrows the result to entities carrying both.
    /// </summary>
    public static Entitas.IMatcher<ConfigEntity> Prefab {
        get {
            if (_matcherPrefab == null) {
                var matcher = (Entitas.Matcher<ConfigEntity>)Entitas.Matcher<ConfigEntity>.AllOf(ConfigComponentsLookup.Prefab);
                matcher.componentNames = ConfigComponentsLookup.componentNames;
                _matcherPrefab = matcher;
            }

            return _matcherPrefab;
        }
    }

    static Entitas.IMatcher<ConfigEntity> _matcherPrestigeConfig;
    /// <summary>
    /// Same pattern. The null check and the assignment below are the only places
    /// _matcherPrestigeConfig is read or written.
    /// </summary>
    public static Entitas.IMatcher<ConfigEntity> PrestigeConfig {
        get {
            if (_matcherPrestigeConfig == null) {
                var matcher = (Entitas.Matcher<ConfigEntity>)Entitas.Matcher<ConfigEntity>.AllOf(ConfigComponentsLookup.PrestigeConfig);
                matcher.componentNames = ConfigComponentsLookup.componentNames;
                _matcherPrestigeConfig = matcher;
            }

            return _matcherPrestigeConfig;
        }
    }

    static Entitas.IMatcher<ConfigEntity> _matcherPurchaseCost;
    /// <summary>
    /// PurchaseCost is matched on presence alone. Cost values inside the component play no part in
    /// matching.
    /// </summary>
    public static Entitas.IMatcher<ConfigEntity> PurchaseCost {
        get {
            if (_matcherPurchaseCost == null) {
                var matcher = (Entitas.Matcher<ConfigEntity>)Entitas.Matcher<ConfigEntity>.AllOf(ConfigComponentsLookup.PurchaseCost);
                matcher.componentNames = ConfigComponentsLookup.componentNames;
                _matcherPurchaseCost = matcher;
            }

            return _matcherPurchaseCost;
        }
    }

    static Entitas.IMatcher<ConfigEntity> _matcherRandomGenerate;
    /// <summary>
    /// Returns the cached RandomGenerate matcher. The build uses AllOf even with one index, so the
    /// result is an all-of matcher with a single requirement.
    /// </summary>
    public static Entitas.IMatcher<ConfigEntity> RandomGenerate {
        get {
            if (_matcherRandomGenerate == null) {
                var matcher = (Entitas.Matcher<ConfigEntity>)Entitas.Matcher<ConfigEntity>.AllOf(ConfigComponentsLookup.RandomGenerate);
                matcher.componentNames = ConfigComponentsLookup.componentNames;
                _matcherRandomGenerate = matcher;
            }

            return _matcherRandomGenerate;
        }
    }

    static Entitas.IMatcher<ConfigEntity> _matcherRideConstructionCfg;
    /// <summary>
    /// Separate from RideIncomeIncrease below, though the two can be joined through AllOf or AnyOf.
    /// </summary>
    public static Entitas.IMatcher<ConfigEntity> RideConstructionCfg {
        get {
            if (_matcherRideConstructionCfg == null) {
                var matcher = (Entitas.Matcher<ConfigEntity>)Entitas.Matcher<ConfigEntity>.AllOf(ConfigComponentsLookup.RideConstructionCfg);
                matcher.componentNames = ConfigComponentsLookup.componentNames;
                _matcherRideConstructionCfg = matcher;
            }

            return _matcherRideConstructionCfg;
        }
    }

    static Entitas.IMatcher<ConfigEntity> _matcherRideIncomeIncrease;
    /// <summary>
    /// First read builds the matcher for RideIncomeIncrease. IncomeIncrease has a different index
    /// and is not matched by it.
    /// </summary>
    public static Entitas.IMatcher<ConfigEntity> RideIncomeIncrease {
        get {
            if (_matcherRideIncomeIncrease == null) {
                var matcher = (Entitas.Matcher<ConfigEntity>)Entitas.Matcher<ConfigEntity>.AllOf(ConfigComponentsLookup.RideIncomeIncrease);
                matcher.componentNames = ConfigComponentsLookup.componentNames;
                _matcherRideIncomeIncrease = matcher;
            }

            return _matcherRideIncomeIncrease;
        }
    }

    static Entitas.IMatcher<ConfigEntity> _matcherSlot;
    /// <summary>
    /// Slot and SlotCost are distinct components. This matcher needs only Slot.
    /// </summary>
    public static Entitas.IMatcher<ConfigEntity> Slot {
        get {
            if (_matcherSlot == null) {
                var matcher = (Entitas.Matcher<ConfigEntity>)Entitas.Matcher<ConfigEntity>.AllOf(ConfigComponentsLookup.Slot);
                matcher.componentNames = ConfigComponentsLookup.componentNames;
                _matcherSlot = matcher;
            }

            return _matcherSlot;
        }
    }

    static Entitas.IMatcher<ConfigEntity> _matcherSlotCost;
    /// <summary>
    /// Entities with SlotCost but no Slot still match here. Combine with Slot through
    /// AllOf(matchers) to require both.
    /// </summary>
    public static Entitas.IMatcher<ConfigEntity> SlotCost {
        get {
            if (_matcherSlotCost == null) {
                var matcher = (Entitas.Matcher<ConfigEntity>)Entitas.Matcher<ConfigEntity>.AllOf(ConfigComponentsLookup.SlotCost);
                matcher.componentNames = ConfigComponentsLookup.componentNames;
                _matcherSlotCost = matcher;
            }

            return _matcherSlotCost;
        }
    }

    static Entitas.IMatcher<ConfigEntity> _matcherUpgradeBoost;
    /// <summary>
    /// Cached the same way. The UpgradeBoost matcher does not include UpgradeCost, which follows.
    /// </summary>
    public static Entitas.IMatcher<ConfigEntity> UpgradeBoost {
        get {
            if (_matcherUpgradeBoost == null) {
                var matcher = (Entitas.Matcher<ConfigEntity>)Entitas.Matcher<ConfigEntity>.AllOf(ConfigComponentsLookup.UpgradeBoost);
                matcher.componentNames = ConfigComponentsLookup.componentNames;
                _matcherUpgradeBoost = matcher;
            }

            return _matcherUpgradeBoost;
        }
    }

    static Entitas.IMatcher<ConfigEntity> _matcherUpgradeCost;
    /// <summary>
    /// The last cached matcher. UpgradeCost is separate from AutomateUpgradeCost, IncomeUpgradeCost
    /// and PeriodUpgradeCost, each read from its own lookup entry.
    /// </summary>
    public static Entitas.IMatcher<ConfigEntity> UpgradeCost {
        get {
            if (_matcherUpgradeCost == null) {
                var matcher = (Entitas.Matcher<ConfigEntity>)Entitas.Matcher<ConfigEntity>.AllOf(ConfigComponentsLookup.UpgradeCost);
                matcher.componentNames = ConfigComponentsLookup.componentNames;
                _matcherUpgradeCost = matcher;
            }

            return _matcherUpgradeCost;
        }
    }

    /// <summary>
    /// Passes raw component indices straight to Entitas and returns a fresh matcher each call, with
    /// no cache and no componentNames set here. The result can be chained further with AnyOf or
    /// NoneOf.
    /// </summary>
    public static Entitas.IAllOfMatcher<ConfigEntity> AllOf(params int[] indices) {
        return Entitas.Matcher<ConfigEntity>.AllOf(indices);
    }

    /// <summary>
    /// Merges the given matchers into one all-of matcher, so an entity must satisfy each of them.
    /// For example, AllOf(ConfigMatcher.Id, ConfigMatcher.Perk) requires both components, and a new
    /// object is built on every call.
    /// </summary>
    public static Entitas.IAllOfMatcher<ConfigEntity> AllOf(params Entitas.IMatcher<ConfigEntity>[] matchers) {
        return Entitas.Matcher<ConfigEntity>.AllOf(matchers);
    }

    /// <summary>
    /// Builds a fresh any-of matcher from raw indices. An entity matches when it holds at least one
    /// of the listed components.
    /// </summary>
    public static Entitas.IAnyOfMatcher<ConfigEntity> AnyOf(params int[] indices) {
        return Entitas.Matcher<ConfigEntity>.AnyOf(indices);
    }

    /// <summary>
    /// Accepts cached matchers such as ConfigMatcher.Slot and ConfigMatcher.SlotCost and returns a
    /// new any-of matcher, so entities holding either component match.
    /// </summary>
    public static Entitas.IAnyOfMatcher<ConfigEntity> AnyOf(params Entitas.IMatcher<ConfigEntity>[] matchers) {
        return Entitas.Matcher<ConfigEntity>.AnyOf(matchers);
    }
}
