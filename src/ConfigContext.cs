/*
 * Keeps configuration data as singleton components, each on its own entity in the Config context:
 * the general config, level progression, offline gain and upgrade boost. For each component, an
 * entity getter finds the holder through its matcher group, and the component getter and has check
 * read through that getter. Set creates the holder and refuses a second one, Replace updates the
 * holder or falls back to Set, and Remove destroys it. Call Set or Replace before reading a
 * component, since the component getters dereference the holder without checking for null.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using System.Collections.Generic;

public sealed class ConfigContext : Entitas.Context<ConfigEntity> {

    /// <summary>
    /// 0 is the first creation index; the lookup arrays must hold TotalComponents entries for the
    /// context info to line up.
    /// </summary>
    public ConfigContext()
        : base(
            ConfigComponentsLookup.TotalComponents,
            0,
            new Entitas.ContextInfo(
                "Config",
                ConfigComponentsLookup.componentNames,
                ConfigComponentsLookup.componentTypes
            ),
            (entity) => new Entitas.SafeAERC(entity)
        ) {
    }

    /// <summary>
    /// Looks up the group for the Config matcher on each access and returns its single entity, or
    /// null when no entity carries the component.
    /// </summary>
    public ConfigEntity configEntity { get { return GetGroup(ConfigMatcher.Config).GetSingleEntity(); } }

    /// <summary>
    /// Dereferences configEntity directly, so reading this before any Config holder exists throws a
    /// NullReferenceException; check hasConfig first.
    /// </summary>
    public ConfigComponent config { get { return configEntity.config; } }

    public bool hasConfig { get { return configEntity != null; } }

    /// <summary>
    /// The dictionary maps string keys to other entities of this same context and is handed
    /// straight to AddConfig.
    /// </summary>
    public ConfigEntity SetConfig(Dictionary<string, ConfigEntity> newEntities) {
        // This guard keeps Set from making a second Config holder, so through these methods the
        // single-entity lookup finds at most one.
        if (hasConfig) {
            throw new Entitas.EntitasException("Could not set Config!\n" + this + " already has an entity with ConfigComponent!",
                "You should check if the context already has a configEntity before setting it or use context.ReplaceConfig().");
        }
        var entity = CreateEntity();
        // The new entity carries only the Config component, so RemoveConfig later destroys nothing
        // else added here.
        entity.AddConfig(newEntities);
        return entity;
    }

    /// <summary>
    /// With no holder yet, this delegates to SetConfig, whose guard then passes; otherwise it
    /// replaces the component on the existing entity, which keeps its identity.
    /// </summary>
    public void ReplaceConfig(Dictionary<string, ConfigEntity> newEntities) {
        var entity = configEntity;
        if (entity == null) {
            entity = SetConfig(newEntities);
        } else {
            entity.ReplaceConfig(newEntities);
        }
    }

    public void RemoveConfig() {
        // Destroys the whole holder entity, not just the component, and throws a
        // NullReferenceException when no holder exists.
        configEntity.Destroy();
    }

    /// <summary>
    /// Follows the same singleton pattern as Config, keyed on the LevelConfig matcher.
    /// </summary>
    public ConfigEntity levelConfigEntity { get { return GetGroup(ConfigMatcher.LevelConfig).GetSingleEntity(); } }

    public LevelConfigComponent levelConfig { get { return levelConfigEntity.levelConfig; } }

    public bool hasLevelConfig { get { return levelConfigEntity != null; } }

    /// <summary>
    /// The fourteen values are positional and are forwarded in this exact order to AddLevelConfig;
    /// many share a type, so swapping two int arguments, or the two doubles, compiles but stores
    /// them in the wrong fields.
    /// </summary>
    public ConfigEntity SetLevelConfig(int newBaseXp, float newXpModifier, int newXpSum, int newXpStopLevel, double newBaseDiamond, float newDiamondModifier, double newDiamondSum, int newDiamondStopLevel, int newRideIncomeLevelUpXp, int newRidePeriodLevelUpXp, int newGlobalUpgradePurchasedXp, int newDiamondUpgradePurchasedXp, int newRidePurchasedXp, int newPrestigeXp) {
        if (hasLevelConfig) {
            throw new Entitas.EntitasException("Could not set LevelConfig!\n" + this + " already has an entity with LevelConfigComponent!",
                "You should check if the context already has a levelConfigEntity before setting it or use context.ReplaceLevelConfig().");
        }
        var entity = CreateEntity();
        entity.AddLevelConfig(newBaseXp, newXpModifier, newXpSum, newXpStopLevel, newBaseDiamond, newDiamondModifier, newDiamondSum, newDiamondStopLevel, newRideIncomeLevelUpXp, newRidePeriodLevelUpXp, newGlobalUpgradePurchasedXp, newDiamondUpgradePurchasedXp, newRidePurchasedXp, newPrestigeXp);
        return entity;
    }

    /// <summary>
    /// Has the same order requirement as SetLevelConfig; both branches forward the arguments
    /// unchanged.
    /// </summary>
    public void ReplaceLevelConfig(int newBaseXp, float newXpModifier, int newXpSum, int newXpStopLevel, double newBaseDiamond, float newDiamondModifier, double newDiamondSum, int newDiamondStopLevel, int newRideIncomeLevelUpXp, int newRidePeriodLevelUpXp, int newGlobalUpgradePurchasedXp, int newDiamondUpgradePurchasedXp, int newRidePurchasedXp, int newPrestigeXp) {
        var entity = levelConfigEntity;
        if (entity == null) {
            entity = SetLevelConfig(newBaseXp, newXpModifier, newXpSum, newXpStopLevel, newBaseDiamond, newDiamondModifier, newDiamondSum, newDiamondStopLevel, newRideIncomeLevelUpXp, newRidePeriodLevelUpXp, newGlobalUpgradePurchasedXp, newDiamondUpgradePurchasedXp, newRidePurchasedXp, newPrestigeXp);
        } else {
            entity.ReplaceLevelConfig(newBaseXp, newXpModifier, newXpSum, newXpStopLevel, newBaseDiamond, newDiamondModifier, newDiamondSum, newDiamondStopLevel, newRideIncomeLevelUpXp, newRidePeriodLevelUpXp, newGlobalUpgradePurchasedXp, newDiamondUpgradePurchasedXp, newRidePurchasedXp, newPrestigeXp);
        }
    }

    public void RemoveLevelConfig() {
        // Like RemoveConfig, this destroys the entire entity and fails when none exists.
        levelConfigEntity.Destroy();
    }

    public ConfigEntity offlineGainConfigEntity { get { return GetGroup(ConfigMatcher.OfflineGainConfig).GetSingleEntity(); } }

    public OfflineGainConfigComponent offlineGainConfig { get { return offlineGainConfigEntity.offlineGainConfig; } }

    public bool hasOfflineGainConfig { get { return offlineGainConfigEntity != null; } }

    /// <summary>
    /// Both arrays are passed through with no length comparison between them at this level.
    /// </summary>
    public ConfigEntity SetOfflineGainConfig(float[] newTimeElapsed, float[] newProduction) {
        if (hasOfflineGainConfig) {
            throw new Entitas.EntitasException("Could not set OfflineGainConfig!\n" + this + " already has an entity with OfflineGainConfigComponent!",
                "You should check if the context already has a offlineGainConfigEntity before setting it or use context.ReplaceOfflineGainConfig().");
        }
        var entity = CreateEntity();
        entity.AddOfflineGainConfig(newTimeElapsed, newProduction);
        return entity;
    }

    /// <summary>
    /// Updates the existing holder in place, or creates one through SetOfflineGainConfig when the
    /// lookup returns null.
    /// </summary>
    public void ReplaceOfflineGainConfig(float[] newTimeElapsed, float[] newProduction) {
        var entity = offlineGainConfigEntity;
        if (entity == null) {
            entity = SetOfflineGainConfig(newTimeElapsed, newProduction);
        } else {
            entity.ReplaceOfflineGainConfig(newTimeElapsed, newProduction);
        }
    }

    public void RemoveOfflineGainConfig() {
        // Throws a NullReferenceException when no OfflineGainConfig holder exists.
        offlineGainConfigEntity.Destroy();
    }

    public ConfigEntity upgradeBoostEntity { get { return GetGroup(ConfigMatcher.UpgradeBoost).GetSingleEntity(); } }

    public UpgradeBoostComponent upgradeBoost { get { return upgradeBoostEntity.upgradeBoost; } }

    public bool hasUpgradeBoost { get { return upgradeBoostEntity != null; } }

    /// <summary>
    /// Takes four arrays and one scalar; no array lengths are checked or compared here.
    /// </summary>
    public ConfigEntity SetUpgradeBoost(int[] newPeriodValues, float[] newPeriodModifiers, int[] newIncomeValues, float[] newIncomeModifiers, float newMinimumPeriod) {
        if (hasUpgradeBoost) {
            throw new Entitas.EntitasException("Could not set UpgradeBoost!\n" + this + " already has an entity with UpgradeBoostComponent!",
                "You should check if the context already has a upgradeBoostEntity before setting it or use context.ReplaceUpgradeBoost().");
        }
        var entity = CreateEntity();
        entity.AddUpgradeBoost(newPeriodValues, newPeriodModifiers, newIncomeValues, newIncomeModifiers, newMinimumPeriod);
        return entity;
    }

    /// <summary>
    /// Updates the existing holder in place, or creates one through SetUpgradeBoost when none
    /// exists yet.
    /// </summary>
    public void ReplaceUpgradeBoost(int[] newPeriodValues, float[] newPeriodModifiers, int[] newIncomeValues, float[] newIncomeModifiers, float newMinimumPeriod) {
        var entity = upgradeBoostEntity;
        if (entity == null) {
            entity = SetUpgradeBoost(newPeriodValues, newPeriodModifiers, newIncomeValues, newIncomeModifiers, newMinimumPeriod);
        } else {
            entity.ReplaceUpgradeBoost(newPeriodValues, newPeriodModifiers, newIncomeValues, newIncomeModifiers, newMinimumPeriod);
        }
    }

    public void RemoveUpgradeBoost() {
        // Destroys the holder entity; call hasUpgradeBoost first to avoid dereferencing null.
        upgradeBoostEntity.Destroy();
    }
}
