/// <summary>
/// Holds one cached single-component filter per game component, plus helpers that build combined
/// filters. Each property filters for entities that carry the component it is named after, by
/// that component's index in GameComponentsLookup.
/// </summary>
public sealed class GameMatcher {

    /// <summary>
    /// Each field caches the matcher for the property of the same name and starts as null. That
    /// property's getter is the only code here that writes it, and it does so on the first read. If
    /// a field were set back to null, the next read would simply build a fresh matcher.
    /// </summary>
    private static Entitas.IMatcher<GameEntity> _matcherActivateBoostPowerup;
    private static Entitas.IMatcher<GameEntity> _matcherActivateFastForward;
    private static Entitas.IMatcher<GameEntity> _matcherAngle;
    private static Entitas.IMatcher<GameEntity> _matcherAttendant;
    private static Entitas.IMatcher<GameEntity> _matcherAttendantUpdateCommand;
    private static Entitas.IMatcher<GameEntity> _matcherAttractionLevels;
    private static Entitas.IMatcher<GameEntity> _matcherAttractionStats;
    private static Entitas.IMatcher<GameEntity> _matcherAutomateCost;
    private static Entitas.IMatcher<GameEntity> _matcherAutomateUpgradeCost;
    private static Entitas.IMatcher<GameEntity> _matcherAutomated;
    private static Entitas.IMatcher<GameEntity> _matcherAvailable;
    private static Entitas.IMatcher<GameEntity> _matcherBoostPowerup;
    private static Entitas.IMatcher<GameEntity> _matcherBoosterPacks;
    private static Entitas.IMatcher<GameEntity> _matcherChallengeCommand;
    private static Entitas.IMatcher<GameEntity> _matcherChallenge;
    private static Entitas.IMatcher<GameEntity> _matcherChallengeDiamondReward;
    private static Entitas.IMatcher<GameEntity> _matcherChallengeEffectedRide;
    private static Entitas.IMatcher<GameEntity> _matcherChallengeGenerator;
    private static Entitas.IMatcher<GameEntity> _matcherChallengeTriggerKey;
    private static Entitas.IMatcher<GameEntity> _matcherChallengeXpReward;
    private static Entitas.IMatcher<GameEntity> _matcherClickBoostCounter;
    private static Entitas.IMatcher<GameEntity> _matcherCollectCurrency;
    private static Entitas.IMatcher<GameEntity> _matcherCompleteChallengeCommand;
    private static Entitas.IMatcher<GameEntity> _matcherCreateRideCommand;
    private static Entitas.IMatcher<GameEntity> _matcherCurrencyStorage;
    private static Entitas.IMatcher<GameEntity> _matcherDailyUpgrade;
    private static Entitas.IMatcher<GameEntity> _matcherDailyUpgradeGenerator;
    /// <summary>
    /// _matcherDestroy, like every field in this block, is static, so all callers share one matcher
    /// per component rather than getting one per GameMatcher instance.
    /// </summary>
    private static Entitas.IMatcher<GameEntity> _matcherDestroy;
    private static Entitas.IMatcher<GameEntity> _matcherEnergyIncrease;
    private static Entitas.IMatcher<GameEntity> _matcherFastForward;
    private static Entitas.IMatcher<GameEntity> _matcherGame;
    private static Entitas.IMatcher<GameEntity> _matcherGenerateCurrency;
    private static Entitas.IMatcher<GameEntity> _matcherGlobalUpgrade;
    private static Entitas.IMatcher<GameEntity> _matcherGlobalUpgradePersistence;
    private static Entitas.IMatcher<GameEntity> _matcherId;
    private static Entitas.IMatcher<GameEntity> _matcherIdleCrowd;
    private static Entitas.IMatcher<GameEntity> _matcherIdleInfo;
    private static Entitas.IMatcher<GameEntity> _matcherIncome;
    private static Entitas.IMatcher<GameEntity> _matcherIncomeIncrease;
    private static Entitas.IMatcher<GameEntity> _matcherIncomeLevel;
    private static Entitas.IMatcher<GameEntity> _matcherIncomeUpgradeCost;
    private static Entitas.IMatcher<GameEntity> _matcherIngameNotification;
    private static Entitas.IMatcher<GameEntity> _matcherInstantAutomate;
    private static Entitas.IMatcher<GameEntity> _matcherLevel;
    private static Entitas.IMatcher<GameEntity> _matcherLocked;
    private static Entitas.IMatcher<GameEntity> _matcherNewChallenge;
    private static Entitas.IMatcher<GameEntity> _matcherOfflineTime;
    private static Entitas.IMatcher<GameEntity> _matcherPeriod;
    private static Entitas.IMatcher<GameEntity> _matcherPeriodDecrease;
    private static Entitas.IMatcher<GameEntity> _matcherPeriodLevel;
    private static Entitas.IMatcher<GameEntity> _matcherPeriodUpgradeCost;
    private static Entitas.IMatcher<GameEntity> _matcherPerkGenerator;
    private static Entitas.IMatcher<GameEntity> _matcherPermanantGoldBoost;
    private static Entitas.IMatcher<GameEntity> _matcherPermanent;
    private static Entitas.IMatcher<GameEntity> _matcherPlayer;
    private static Entitas.IMatcher<GameEntity> _matcherPosition;
    private static Entitas.IMatcher<GameEntity> _matcherPrefab;
    private static Entitas.IMatcher<GameEntity> _matcherPrestige;
    private static Entitas.IMatcher<GameEntity> _matcherPurchasable;
    private static Entitas.IMatcher<GameEntity> _matcherPurchaseCost;
    private static Entitas.IMatcher<GameEntity> _matcherPurchased;
    private static Entitas.IMatcher<GameEntity> _matcherRemoveAds;
    private static Entitas.IMatcher<GameEntity> _matcherRideConstruction;
    private static Entitas.IMatcher<GameEntity> _matcherRideIncomeIncrease;
    private static Entitas.IMatcher<GameEntity> _matcherRideIncomeIncreaseDictionary;
    private static Entitas.IMatcher<GameEntity> _matcherRideIncomeUpgradeCommand;
    private static Entitas.IMatcher<GameEntity> _matcherRidePeriodUpgradeCommand;
    private static Entitas.IMatcher<GameEntity> _matcherScale;
    private static Entitas.IMatcher<GameEntity> _matcherSelected;
    private static Entitas.IMatcher<GameEntity> _matcherSlot;
    private static Entitas.IMatcher<GameEntity> _matcherSlotItem;
    private static Entitas.IMatcher<GameEntity> _matcherTime;
    private static Entitas.IMatcher<GameEntity> _matcherView;
    /// <summary>
    /// The field list and the property list run in the same order. Each property must read and
    /// write only its own field, or it would hand back another component's cached matcher.
    /// </summary>
    private static Entitas.IMatcher<GameEntity> _matcherVisitorRush;

    /// <summary>
    /// On first read, this builds an all-of matcher over the single ActivateBoostPowerup index and
    /// caches it, so every later read returns that same instance without allocating. Every property
    /// below follows the same four steps: test the field, build, attach names, store.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> ActivateBoostPowerup {
        get {
            // A null field means the matcher has not been built yet. This branch runs on the first
            // read and is skipped once the assignment below has stored the matcher.
            if (_matcherActivateBoostPowerup == null) {
                // Entitas.Matcher<GameEntity>.AllOf returns the IAllOfMatcher interface. The cast
                // to the concrete Matcher type is what makes the componentNames member reachable
                // on the next line.
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.ActivateBoostPowerup);
                // Attaches the lookup's name array so the matcher can show component names instead
                // of bare indices when turned into text. The assignment shares the same array
                // reference rather than copying it.
                matcher.componentNames = GameComponentsLookup.componentNames;
                // The matcher is stored only after its names are attached, so any matcher this
                // property hands out already carries them.
                _matcherActivateBoostPowerup = matcher;
            }

            // On the first read this is the matcher just built; afterwards it is the cached one,
            // so callers may hold on to it or compare it by reference.
            return _matcherActivateBoostPowerup;
        }
    }

    /// <summary>
    /// Same pattern with the ActivateFastForward index. The index constant and the cache field must
    /// both belong to this component, because a mix-up with the neighbouring ActivateBoostPowerup
    /// would quietly filter for the wrong one.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> ActivateFastForward {
        get {
            if (_matcherActivateFastForward == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.ActivateFastForward);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherActivateFastForward = matcher;
            }

            return _matcherActivateFastForward;
        }
    }

    public static Entitas.IMatcher<GameEntity> Angle {
        get {
            // Trace: on the first read _matcherAngle is null, so a one-index matcher for Angle is
            // built, named and stored. On the second read the field is non-null and the stored
            // object comes straight back.
            if (_matcherAngle == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.Angle);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherAngle = matcher;
            }

            return _matcherAngle;
        }
    }

    /// <summary>
    /// An all-of filter with a single index matches any entity that carries the Attendant
    /// component, whatever other components it also has.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> Attendant {
        get {
            if (_matcherAttendant == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.Attendant);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherAttendant = matcher;
            }

            return _matcherAttendant;
        }
    }

    /// <summary>
    /// To require both this component and Attendant on one entity, pass both properties to the
    /// AllOf(matchers) overload at the end of the class instead of building a matcher by hand.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> AttendantUpdateCommand {
        get {
            if (_matcherAttendantUpdateCommand == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.AttendantUpdateCommand);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherAttendantUpdateCommand = matcher;
            }

            return _matcherAttendantUpdateCommand;
        }
    }

    public static Entitas.IMatcher<GameEntity> AttractionLevels {
        get {
            // Only the first read writes _matcherAttractionLevels. Every later read has no side
            // effect and returns the object stored then.
            if (_matcherAttractionLevels == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.AttractionLevels);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherAttractionLevels = matcher;
            }

            return _matcherAttractionLevels;
        }
    }

    /// <summary>
    /// Same lazy single-component filter, for AttractionStats. Reading it never builds or touches
    /// any other property's cache.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> AttractionStats {
        get {
            if (_matcherAttractionStats == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.AttractionStats);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherAttractionStats = matcher;
            }

            return _matcherAttractionStats;
        }
    }

    public static Entitas.IMatcher<GameEntity> AutomateCost {
        get {
            if (_matcherAutomateCost == null) {
                // The cast assumes AllOf hands back the concrete Entitas.Matcher<GameEntity>.
                // Otherwise it would throw InvalidCastException on this first read and leave the
                // field null.
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.AutomateCost);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherAutomateCost = matcher;
            }

            return _matcherAutomateCost;
        }
    }

    /// <summary>
    /// AutomateUpgradeCost and AutomateCost have separate indices and separate caches, so a filter
    /// built from one never matches an entity that carries only the other.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> AutomateUpgradeCost {
        get {
            if (_matcherAutomateUpgradeCost == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.AutomateUpgradeCost);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherAutomateUpgradeCost = matcher;
            }

            return _matcherAutomateUpgradeCost;
        }
    }

    /// <summary>
    /// After the first read, Automated returns a reference-equal object every time. Callers can
    /// therefore keep it in a field or use it as a key without getting a fresh copy.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> Automated {
        get {
            if (_matcherAutomated == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.Automated);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherAutomated = matcher;
            }

            return _matcherAutomated;
        }
    }

    /// <summary>
    /// Available can be read before any entity exists, because building the matcher needs only the
    /// index constant and the name array, not an entity or a context.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> Available {
        get {
            if (_matcherAvailable == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.Available);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherAvailable = matcher;
            }

            return _matcherAvailable;
        }
    }

    /// <summary>
    /// BoostPowerup is a different component from ActivateBoostPowerup at the top of the class.
    /// Each has its own index, so an entity carrying only one of them passes only that one's
    /// filter.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> BoostPowerup {
        get {
            if (_matcherBoostPowerup == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.BoostPowerup);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherBoostPowerup = matcher;
            }

            return _matcherBoostPowerup;
        }
    }

    /// <summary>
    /// The BoosterPacks filter matches on the presence of the component alone; whatever data the
    /// component holds plays no part in matching.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> BoosterPacks {
        get {
            if (_matcherBoosterPacks == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.BoosterPacks);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherBoosterPacks = matcher;
            }

            return _matcherBoosterPacks;
        }
    }

    /// <summary>
    /// ChallengeCommand comes before Challenge here, as it does in the field list. The order has no
    /// effect on behaviour, since each getter touches only its own field.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> ChallengeCommand {
        get {
            if (_matcherChallengeCommand == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.ChallengeCommand);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherChallengeCommand = matcher;
            }

            return _matcherChallengeCommand;
        }
    }

    /// <summary>
    /// Challenge alone matches any entity carrying the Challenge component, including ones that
    /// also carry ChallengeCommand or the other Challenge-prefixed components. Chain AnyOf or
    /// NoneOf through GameMatcher.AllOf to narrow it.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> Challenge {
        get {
            if (_matcherChallenge == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.Challenge);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherChallenge = matcher;
            }

            return _matcherChallenge;
        }
    }

    public static Entitas.IMatcher<GameEntity> ChallengeDiamondReward {
        get {
            // Nothing builds this matcher until some code first reads ChallengeDiamondReward, so a
            // component whose filter is never read costs no allocation.
            if (_matcherChallengeDiamondReward == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.ChallengeDiamondReward);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherChallengeDiamondReward = matcher;
            }

            return _matcherChallengeDiamondReward;
        }
    }

    /// <summary>
    /// Same one-index filter for ChallengeEffectedRide; an entity must carry that component to
    /// pass.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> ChallengeEffectedRide {
        get {
            if (_matcherChallengeEffectedRide == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.ChallengeEffectedRide);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherChallengeEffectedRide = matcher;
            }

            return _matcherChallengeEffectedRide;
        }
    }

    public static Entitas.IMatcher<GameEntity> ChallengeGenerator {
        get {
            // Because the null test guards the build, ChallengeGenerator's matcher is allocated
            // once, and that same object is returned on every later read.
            if (_matcherChallengeGenerator == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.ChallengeGenerator);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherChallengeGenerator = matcher;
            }

            return _matcherChallengeGenerator;
        }
    }

    /// <summary>
    /// Like every property here, ChallengeTriggerKey is typed as a plain IMatcher. To add AnyOf or
    /// NoneOf conditions, start from GameMatcher.AllOf with this property instead of calling them
    /// on this result.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> ChallengeTriggerKey {
        get {
            if (_matcherChallengeTriggerKey == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.ChallengeTriggerKey);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherChallengeTriggerKey = matcher;
            }

            return _matcherChallengeTriggerKey;
        }
    }

    /// <summary>
    /// ChallengeXpReward's matcher carries the full componentNames array, the same array every
    /// other property here attaches.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> ChallengeXpReward {
        get {
            if (_matcherChallengeXpReward == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.ChallengeXpReward);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherChallengeXpReward = matcher;
            }

            return _matcherChallengeXpReward;
        }
    }

    /// <summary>
    /// Reading ClickBoostCounter only returns a filter; it neither adds the component to any entity
    /// nor counts anything itself.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> ClickBoostCounter {
        get {
            if (_matcherClickBoostCounter == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.ClickBoostCounter);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherClickBoostCounter = matcher;
            }

            return _matcherClickBoostCounter;
        }
    }

    public static Entitas.IMatcher<GameEntity> CollectCurrency {
        get {
            // First-read path for CollectCurrency: the null test passes, and the matcher is built
            // from the CollectCurrency index, named, and stored before the return below.
            if (_matcherCollectCurrency == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.CollectCurrency);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherCollectCurrency = matcher;
            }

            return _matcherCollectCurrency;
        }
    }

    /// <summary>
    /// CompleteChallengeCommand and ChallengeCommand are distinct components with distinct filters.
    /// An entity with only one of them matches only that component's property.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> CompleteChallengeCommand {
        get {
            if (_matcherCompleteChallengeCommand == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.CompleteChallengeCommand);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherCompleteChallengeCommand = matcher;
            }

            return _matcherCompleteChallengeCommand;
        }
    }

    /// <summary>
    /// CreateRideCommand is cached like the rest. A caller that reads it repeatedly pays only for
    /// one null test after the first read, not for a new matcher.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> CreateRideCommand {
        get {
            if (_matcherCreateRideCommand == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.CreateRideCommand);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherCreateRideCommand = matcher;
            }

            return _matcherCreateRideCommand;
        }
    }

    /// <summary>
    /// CurrencyStorage's getter depends only on GameComponentsLookup, so its result is the same
    /// whichever context or system asks for it.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> CurrencyStorage {
        get {
            if (_matcherCurrencyStorage == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.CurrencyStorage);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherCurrencyStorage = matcher;
            }

            return _matcherCurrencyStorage;
        }
    }

    /// <summary>
    /// DailyUpgrade and DailyUpgradeGenerator below are separate components. Pass both to
    /// AllOf(matchers) to find entities that carry both at once.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> DailyUpgrade {
        get {
            if (_matcherDailyUpgrade == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.DailyUpgrade);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherDailyUpgrade = matcher;
            }

            return _matcherDailyUpgrade;
        }
    }

    /// <summary>
    /// Same lazy build for DailyUpgradeGenerator. The cache field is written only inside the null
    /// branch, so a non-null field is never overwritten.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> DailyUpgradeGenerator {
        get {
            if (_matcherDailyUpgradeGenerator == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.DailyUpgradeGenerator);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherDailyUpgradeGenerator = matcher;
            }

            return _matcherDailyUpgradeGenerator;
        }
    }

    /// <summary>
    /// Destroy selects entities that carry the Destroy component. The filter itself removes
    /// nothing; it only decides which entities match.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> Destroy {
        get {
            if (_matcherDestroy == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.Destroy);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherDestroy = matcher;
            }

            return _matcherDestroy;
        }
    }

    /// <summary>
    /// EnergyIncrease follows the shared pattern. Like all these properties it has no setter, so
    /// callers cannot replace the cached matcher.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> EnergyIncrease {
        get {
            if (_matcherEnergyIncrease == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.EnergyIncrease);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherEnergyIncrease = matcher;
            }

            return _matcherEnergyIncrease;
        }
    }

    /// <summary>
    /// FastForward and ActivateFastForward near the top are two separate components, each with its
    /// own cached one-index filter.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> FastForward {
        get {
            if (_matcherFastForward == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.FastForward);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherFastForward = matcher;
            }

            return _matcherFastForward;
        }
    }

    /// <summary>
    /// Game is just another component index here. Its filter matches entities carrying the Game
    /// component, not every GameEntity.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> Game {
        get {
            if (_matcherGame == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.Game);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherGame = matcher;
            }

            return _matcherGame;
        }
    }

    /// <summary>
    /// For GenerateCurrency, the first read allocates and later reads return the stored object. No
    /// path hands out a matcher without componentNames set.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> GenerateCurrency {
        get {
            if (_matcherGenerateCurrency == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.GenerateCurrency);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherGenerateCurrency = matcher;
            }

            return _matcherGenerateCurrency;
        }
    }

    /// <summary>
    /// GlobalUpgrade alone matches entities with that component whether or not they also carry
    /// GlobalUpgradePersistence. Chain NoneOf through GameMatcher.AllOf to exclude the latter.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> GlobalUpgrade {
        get {
            if (_matcherGlobalUpgrade == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.GlobalUpgrade);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherGlobalUpgrade = matcher;
            }

            return _matcherGlobalUpgrade;
        }
    }

    /// <summary>
    /// GlobalUpgradePersistence has its own index and its own field; it is not derived from the
    /// GlobalUpgrade matcher above.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> GlobalUpgradePersistence {
        get {
            if (_matcherGlobalUpgradePersistence == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.GlobalUpgradePersistence);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherGlobalUpgradePersistence = matcher;
            }

            return _matcherGlobalUpgradePersistence;
        }
    }

    /// <summary>
    /// Id filters on whether the Id component is present at all. It cannot pick out one entity by
    /// its id value, because matching looks only at which components are present.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> Id {
        get {
            if (_matcherId == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.Id);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherId = matcher;
            }

            return _matcherId;
        }
    }

    /// <summary>
    /// IdleCrowd uses the same four steps, so the returned object is always the one cached in
    /// _matcherIdleCrowd.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> IdleCrowd {
        get {
            if (_matcherIdleCrowd == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.IdleCrowd);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherIdleCrowd = matcher;
            }

            return _matcherIdleCrowd;
        }
    }

    /// <summary>
    /// IdleInfo's matcher is built from a single index, so its all-of list holds exactly one entry.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> IdleInfo {
        get {
            if (_matcherIdleInfo == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.IdleInfo);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherIdleInfo = matcher;
            }

            return _matcherIdleInfo;
        }
    }

    /// <summary>
    /// Income, IncomeIncrease, IncomeLevel and IncomeUpgradeCost are four separate components with
    /// four separate filters; none of these properties combines them.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> Income {
        get {
            if (_matcherIncome == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.Income);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherIncome = matcher;
            }

            return _matcherIncome;
        }
    }

    /// <summary>
    /// Example: AllOf(Income, IncomeIncrease) through the matcher overload below matches only an
    /// entity that carries both. IncomeIncrease alone also matches an entity that lacks Income.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> IncomeIncrease {
        get {
            if (_matcherIncomeIncrease == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.IncomeIncrease);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherIncomeIncrease = matcher;
            }

            return _matcherIncomeIncrease;
        }
    }

    /// <summary>
    /// IncomeLevel's matcher is created on the first read and then kept in its static field for all
    /// later reads.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> IncomeLevel {
        get {
            if (_matcherIncomeLevel == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.IncomeLevel);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherIncomeLevel = matcher;
            }

            return _matcherIncomeLevel;
        }
    }

    /// <summary>
    /// IncomeUpgradeCost is declared as IMatcher, but at run time the object is the concrete
    /// Entitas.Matcher built on the cast line.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> IncomeUpgradeCost {
        get {
            if (_matcherIncomeUpgradeCost == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.IncomeUpgradeCost);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherIncomeUpgradeCost = matcher;
            }

            return _matcherIncomeUpgradeCost;
        }
    }

    /// <summary>
    /// IngameNotification matches on presence only; how many such entities exist, or what they
    /// contain, plays no part.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> IngameNotification {
        get {
            if (_matcherIngameNotification == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.IngameNotification);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherIngameNotification = matcher;
            }

            return _matcherIngameNotification;
        }
    }

    /// <summary>
    /// InstantAutomate and Automated are distinct components. Matching one says nothing about the
    /// other unless both are named in a combined matcher.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> InstantAutomate {
        get {
            if (_matcherInstantAutomate == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.InstantAutomate);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherInstantAutomate = matcher;
            }

            return _matcherInstantAutomate;
        }
    }

    /// <summary>
    /// Level has its own component index, separate from IncomeLevel and PeriodLevel. Its filter
    /// does not match entities that carry only those.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> Level {
        get {
            if (_matcherLevel == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.Level);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherLevel = matcher;
            }

            return _matcherLevel;
        }
    }

    /// <summary>
    /// Locked and Available are separate components. AnyOf(Locked, Available) would match an entity
    /// carrying either, while AllOf would match only one carrying both.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> Locked {
        get {
            if (_matcherLocked == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.Locked);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherLocked = matcher;
            }

            return _matcherLocked;
        }
    }

    public static Entitas.IMatcher<GameEntity> NewChallenge {
        get {
            // On the first read of NewChallenge the null branch builds and stores the matcher. If
            // AllOf threw, the field would stay null and the next read would try again.
            if (_matcherNewChallenge == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.NewChallenge);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherNewChallenge = matcher;
            }

            return _matcherNewChallenge;
        }
    }

    /// <summary>
    /// OfflineTime's filter depends only on whether the component is present; any value the
    /// component holds is not compared.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> OfflineTime {
        get {
            if (_matcherOfflineTime == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.OfflineTime);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherOfflineTime = matcher;
            }

            return _matcherOfflineTime;
        }
    }

    /// <summary>
    /// Period, PeriodDecrease, PeriodLevel and PeriodUpgradeCost follow in the same order as their
    /// fields, and each builds only from its own index.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> Period {
        get {
            if (_matcherPeriod == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.Period);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherPeriod = matcher;
            }

            return _matcherPeriod;
        }
    }

    /// <summary>
    /// PeriodDecrease gets the same shared name array as every other matcher here, so altering that
    /// array's contents would change what all of them show.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> PeriodDecrease {
        get {
            if (_matcherPeriodDecrease == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.PeriodDecrease);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherPeriodDecrease = matcher;
            }

            return _matcherPeriodDecrease;
        }
    }

    /// <summary>
    /// For PeriodLevel, the cast on the build line does not change which entities match; it only
    /// exposes componentNames for assignment.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> PeriodLevel {
        get {
            if (_matcherPeriodLevel == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.PeriodLevel);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherPeriodLevel = matcher;
            }

            return _matcherPeriodLevel;
        }
    }

    /// <summary>
    /// PeriodUpgradeCost returns the same instance on every read after the first, so two reads
    /// compare equal by reference.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> PeriodUpgradeCost {
        get {
            if (_matcherPeriodUpgradeCost == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.PeriodUpgradeCost);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherPeriodUpgradeCost = matcher;
            }

            return _matcherPeriodUpgradeCost;
        }
    }

    /// <summary>
    /// PerkGenerator builds its filter from the PerkGenerator index alone; no other generator
    /// component is included.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> PerkGenerator {
        get {
            if (_matcherPerkGenerator == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.PerkGenerator);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherPerkGenerator = matcher;
            }

            return _matcherPerkGenerator;
        }
    }

    /// <summary>
    /// Same one-index filter for PermanantGoldBoost. The property, its field and the lookup
    /// constant it reads must be kept in step whenever any of them is renamed.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> PermanantGoldBoost {
        get {
            if (_matcherPermanantGoldBoost == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.PermanantGoldBoost);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherPermanantGoldBoost = matcher;
            }

            return _matcherPermanantGoldBoost;
        }
    }

    /// <summary>
    /// Permanent is separate from PermanantGoldBoost above. Each property reads only its own index,
    /// so neither filter matches entities carrying only the other's component.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> Permanent {
        get {
            if (_matcherPermanent == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.Permanent);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherPermanent = matcher;
            }

            return _matcherPermanent;
        }
    }

    /// <summary>
    /// Player's matcher, like the others, is built without reference to any context, so it can be
    /// read before any entity carrying Player exists.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> Player {
        get {
            if (_matcherPlayer == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.Player);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherPlayer = matcher;
            }

            return _matcherPlayer;
        }
    }

    /// <summary>
    /// Position matches any entity with a Position component. To also require View, pass both
    /// properties to AllOf(matchers).
    /// </summary>
    public static Entitas.IMatcher<GameEntity> Position {
        get {
            if (_matcherPosition == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.Position);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherPosition = matcher;
            }

            return _matcherPosition;
        }
    }

    /// <summary>
    /// Prefab follows the shared four steps. Because the field assignment comes last, the field
    /// goes from null straight to a named matcher.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> Prefab {
        get {
            if (_matcherPrefab == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.Prefab);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherPrefab = matcher;
            }

            return _matcherPrefab;
        }
    }

    /// <summary>
    /// Prestige is read like any other component filter; nothing in the getter resets other caches.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> Prestige {
        get {
            if (_matcherPrestige == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.Prestige);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherPrestige = matcher;
            }

            return _matcherPrestige;
        }
    }

    /// <summary>
    /// Purchasable, PurchaseCost and Purchased are three separate components. For example,
    /// AllOf(Purchasable) with NoneOf(Purchased) chained picks entities that carry the first but
    /// not the last.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> Purchasable {
        get {
            if (_matcherPurchasable == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.Purchasable);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherPurchasable = matcher;
            }

            return _matcherPurchasable;
        }
    }

    /// <summary>
    /// PurchaseCost's filter matches on the presence of the component, not on any cost value it may
    /// hold.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> PurchaseCost {
        get {
            if (_matcherPurchaseCost == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.PurchaseCost);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherPurchaseCost = matcher;
            }

            return _matcherPurchaseCost;
        }
    }

    /// <summary>
    /// Purchased's field starts null like the rest, so the first read is the only one that
    /// allocates.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> Purchased {
        get {
            if (_matcherPurchased == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.Purchased);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherPurchased = matcher;
            }

            return _matcherPurchased;
        }
    }

    /// <summary>
    /// RemoveAds selects entities carrying that component; the getter itself does not touch ads or
    /// any entity.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> RemoveAds {
        get {
            if (_matcherRemoveAds == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.RemoveAds);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherRemoveAds = matcher;
            }

            return _matcherRemoveAds;
        }
    }

    /// <summary>
    /// RideConstruction gets the same shared lookup names; its index alone decides which entities
    /// it matches.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> RideConstruction {
        get {
            if (_matcherRideConstruction == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.RideConstruction);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherRideConstruction = matcher;
            }

            return _matcherRideConstruction;
        }
    }

    /// <summary>
    /// RideIncomeIncrease and RideIncomeIncreaseDictionary below are two components with two
    /// caches; neither filter implies the other.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> RideIncomeIncrease {
        get {
            if (_matcherRideIncomeIncrease == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.RideIncomeIncrease);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherRideIncomeIncrease = matcher;
            }

            return _matcherRideIncomeIncrease;
        }
    }

    /// <summary>
    /// RideIncomeIncreaseDictionary is matched on the presence of the component; whatever it holds
    /// does not matter to the filter.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> RideIncomeIncreaseDictionary {
        get {
            if (_matcherRideIncomeIncreaseDictionary == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.RideIncomeIncreaseDictionary);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherRideIncomeIncreaseDictionary = matcher;
            }

            return _matcherRideIncomeIncreaseDictionary;
        }
    }

    /// <summary>
    /// RideIncomeUpgradeCommand and RidePeriodUpgradeCommand just below are separate.
    /// AnyOf(RideIncomeUpgradeCommand, RidePeriodUpgradeCommand) would catch entities carrying
    /// either.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> RideIncomeUpgradeCommand {
        get {
            if (_matcherRideIncomeUpgradeCommand == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.RideIncomeUpgradeCommand);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherRideIncomeUpgradeCommand = matcher;
            }

            return _matcherRideIncomeUpgradeCommand;
        }
    }

    /// <summary>
    /// RidePeriodUpgradeCommand's getter writes only _matcherRidePeriodUpgradeCommand, never the
    /// income-upgrade field above it.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> RidePeriodUpgradeCommand {
        get {
            if (_matcherRidePeriodUpgradeCommand == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.RidePeriodUpgradeCommand);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherRidePeriodUpgradeCommand = matcher;
            }

            return _matcherRidePeriodUpgradeCommand;
        }
    }

    /// <summary>
    /// Scale is a separate component from Position and Angle; an entity needs the Scale component
    /// itself to pass this filter.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> Scale {
        get {
            if (_matcherScale == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.Scale);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherScale = matcher;
            }

            return _matcherScale;
        }
    }

    /// <summary>
    /// Selected matches every entity that currently carries the component, so more than one entity
    /// passes at once if more than one carries it.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> Selected {
        get {
            if (_matcherSelected == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.Selected);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherSelected = matcher;
            }

            return _matcherSelected;
        }
    }

    /// <summary>
    /// Slot and SlotItem are separate components. AllOf(Slot, SlotItem) would require both on the
    /// same entity, not on two related entities.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> Slot {
        get {
            if (_matcherSlot == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.Slot);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherSlot = matcher;
            }

            return _matcherSlot;
        }
    }

    /// <summary>
    /// SlotItem gets the same cached one-index filter; no matcher here expresses links between slot
    /// entities and item entities.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> SlotItem {
        get {
            if (_matcherSlotItem == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.SlotItem);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherSlotItem = matcher;
            }

            return _matcherSlotItem;
        }
    }

    /// <summary>
    /// Time names a component here; the property returns a filter and holds no time value of its
    /// own.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> Time {
        get {
            if (_matcherTime == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.Time);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherTime = matcher;
            }

            return _matcherTime;
        }
    }

    /// <summary>
    /// View is built and cached like the rest; reading it has no effect on entities that carry or
    /// lack View.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> View {
        get {
            if (_matcherView == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.View);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherView = matcher;
            }

            return _matcherView;
        }
    }

    /// <summary>
    /// A component added to GameComponentsLookup needs its own field and property here.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> VisitorRush {
        // VisitorRush's getter is the last of the cached single-component filters and goes through
        // the same null test, build, name and store steps as ActivateBoostPowerup.
        get {
            if (_matcherVisitorRush == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.VisitorRush);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherVisitorRush = matcher;
            }

            return _matcherVisitorRush;
        }
    }

    /// <summary>
    /// Builds a new all-of matcher from raw component indices on every call. Unlike the properties
    /// above, it caches nothing and sets no componentNames. Example:
    /// AllOf(GameComponentsLookup.Slot, GameComponentsLookup.SlotItem) passes only entities
    /// carrying both components.
    /// </summary>
    public static Entitas.IAllOfMatcher<GameEntity> AllOf(params int[] indices) {
        // The IAllOfMatcher return type lets callers chain AnyOf or NoneOf onto the result, which
        // the IMatcher-typed properties cannot do directly.
        return Entitas.Matcher<GameEntity>.AllOf(indices);
    }

    /// <summary>
    /// Combines existing matchers, usually the cached properties above, into one all-of matcher.
    /// Calls that pass GameMatcher properties bind here and calls that pass ints bind to the
    /// overload above; mixing the two kinds in one call does not compile.
    /// </summary>
    public static Entitas.IAllOfMatcher<GameEntity> AllOf(params Entitas.IMatcher<GameEntity>[] matchers) {
        // Each call returns a new object. Callers that need a combined matcher often should keep
        // it themselves, since nothing here caches combined matchers.
        return Entitas.Matcher<GameEntity>.AllOf(matchers);
    }

    /// <summary>
    /// An entity passes an any-of matcher when it carries at least one of the listed components.
    /// Example: AnyOf(GameComponentsLookup.Locked, GameComponentsLookup.Available) passes an entity
    /// carrying only Locked and fails one carrying neither.
    /// </summary>
    public static Entitas.IAnyOfMatcher<GameEntity> AnyOf(params int[] indices) {
        // Returns IAnyOfMatcher so a NoneOf condition can still be chained. Like AllOf(indices),
        // the matcher is built fresh on each call and no names are attached.
        return Entitas.Matcher<GameEntity>.AnyOf(indices);
    }

    /// <summary>
    /// Matcher-based form of AnyOf, so the cached properties can be passed directly, e.g.
    /// AnyOf(GameMatcher.RideIncomeUpgradeCommand, GameMatcher.RidePeriodUpgradeCommand).
    /// </summary>
    public static Entitas.IAnyOfMatcher<GameEntity> AnyOf(params Entitas.IMatcher<GameEntity>[] matchers) {
        // Each call returns a new object, as with the other helpers; nothing built here is stored
        // in the fields above.
        return Entitas.Matcher<GameEntity>.AnyOf(matchers);
    }
}
