/*
 * Sets up the Game context and, for each unique component it covers, gives shortcuts that find,
 * read, set, replace and remove the one entity holding it. Every shortcut starts from GetGroup
 * with that component's matcher; Entitas hands back the same cached group for the same matcher,
 * and GetSingleEntity yields the holder, null when there is none, or throws when more than one
 * entity holds it. Set refuses a second holder, Replace creates or updates, and Remove destroys
 * the holder. Game and Player are flags, so they get a bool property whose setter creates or
 * destroys the flagged entity instead.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using System.Collections.Generic;

/// <summary>
/// Context for the running park. Each [Unique] component is kept on at most one entity, reached
/// through the per-component accessors below.
/// </summary>
public sealed class GameContext : Entitas.Context<GameEntity> {

    /// <summary>
    /// Passes the component count, 0 as the creation index of the first entity, the names and types
    /// listed per index, and a factory that gives each entity a SafeAERC, which keeps track of
    /// every owner retaining that entity.
    /// </summary>
    public GameContext()
        : base(
            GameComponentsLookup.TotalComponents,
            0,
            new Entitas.ContextInfo(
                "Game",
                GameComponentsLookup.componentNames,
                GameComponentsLookup.componentTypes
            ),
            (entity) => new Entitas.SafeAERC(entity)
        ) {
    }

    /// <summary>
    /// Null while no entity holds ActivateBoostPowerup; if two entities held it, GetSingleEntity
    /// would throw, which SetActivateBoostPowerup guards against by refusing a second holder.
    /// </summary>
    public GameEntity activateBoostPowerupEntity { get { return GetGroup(GameMatcher.ActivateBoostPowerup).GetSingleEntity(); } }

    /// <summary>
    /// Reads through the holder entity, so it throws a NullReferenceException when
    /// hasActivateBoostPowerup is false; check that first.
    /// </summary>
    public ActivateBoostPowerupComponent activateBoostPowerup { get { return activateBoostPowerupEntity.activateBoostPowerup; } }

    public bool hasActivateBoostPowerup { get { return activateBoostPowerupEntity != null; } }

    /// <summary>
    /// Example: with no holder, SetActivateBoostPowerup(3) creates an entity whose component holds
    /// 3; calling it again throws instead of adding a second holder, so code that may run twice
    /// should use ReplaceActivateBoostPowerup.
    /// </summary>
    public GameEntity SetActivateBoostPowerup(int newValue) {
        if (hasActivateBoostPowerup) {
            throw new Entitas.EntitasException("Could not set ActivateBoostPowerup!\n" + this + " already has an entity with ActivateBoostPowerupComponent!",
                "You should check if the context already has a activateBoostPowerupEntity before setting it or use context.ReplaceActivateBoostPowerup().");
        }
        var entity = CreateEntity();
        entity.AddActivateBoostPowerup(newValue);
        return entity;
    }

    /// <summary>
    /// Works whether or not a holder exists: with none it goes through SetActivateBoostPowerup,
    /// otherwise it replaces the component on the existing entity, so the entity stays the same and
    /// only its value changes.
    /// </summary>
    public void ReplaceActivateBoostPowerup(int newValue) {
        var entity = activateBoostPowerupEntity;
        if (entity == null) {
            entity = SetActivateBoostPowerup(newValue);
        } else {
            entity.ReplaceActivateBoostPowerup(newValue);
        }
    }

    /// <summary>
    /// Destroys the whole holder entity, not just the component, so any other component added to it
    /// goes too; with no holder the null entity throws.
    /// </summary>
    public void RemoveActivateBoostPowerup() {
        activateBoostPowerupEntity.Destroy();
    }

    /// <summary>
    /// Same pattern as ActivateBoostPowerup: null when absent, Set throws on a second holder,
    /// Replace creates or updates, Remove destroys the entity.
    /// </summary>
    public GameEntity activateFastForwardEntity { get { return GetGroup(GameMatcher.ActivateFastForward).GetSingleEntity(); } }

    public ActivateFastForwardComponent activateFastForward { get { return activateFastForwardEntity.activateFastForward; } }

    public bool hasActivateFastForward { get { return activateFastForwardEntity != null; } }

    public GameEntity SetActivateFastForward(int newValue) {
        if (hasActivateFastForward) {
            throw new Entitas.EntitasException("Could not set ActivateFastForward!\n" + this + " already has an entity with ActivateFastForwardComponent!",
                "You should check if the context already has a activateFastForwardEntity before setting it or use context.ReplaceActivateFastForward().");
        }
        var entity = CreateEntity();
        entity.AddActivateFastForward(newValue);
        return entity;
    }

    public void ReplaceActivateFastForward(int newValue) {
        var entity = activateFastForwardEntity;
        if (entity == null) {
            entity = SetActivateFastForward(newValue);
        } else {
            entity.ReplaceActivateFastForward(newValue);
        }
    }

    public void RemoveActivateFastForward() {
        activateFastForwardEntity.Destroy();
    }

    public GameEntity boosterPacksEntity { get { return GetGroup(GameMatcher.BoosterPacks).GetSingleEntity(); } }

    public BoosterPacksComponent boosterPacks { get { return boosterPacksEntity.boosterPacks; } }

    public bool hasBoosterPacks { get { return boosterPacksEntity != null; } }

    /// <summary>
    /// All five values go onto one new entity in a single AddBoosterPacks call, so a pack state is
    /// never split across entities.
    /// </summary>
    public GameEntity SetBoosterPacks(string newActivePack, System.Collections.Generic.List<string> newPackQueue, float newActivePackTimer, string newLastStartDate, System.Collections.Generic.List<string> newOfferedPacks) {
        if (hasBoosterPacks) {
            throw new Entitas.EntitasException("Could not set BoosterPacks!\n" + this + " already has an entity with BoosterPacksComponent!",
                "You should check if the context already has a boosterPacksEntity before setting it or use context.ReplaceBoosterPacks().");
        }
        var entity = CreateEntity();
        entity.AddBoosterPacks(newActivePack, newPackQueue, newActivePackTimer, newLastStartDate, newOfferedPacks);
        return entity;
    }

    /// <summary>
    /// Every value must be passed again, even to change one, because the component is rebuilt from
    /// these arguments; pass the current list and timer back unchanged to update only the active
    /// pack.
    /// </summary>
    public void ReplaceBoosterPacks(string newActivePack, System.Collections.Generic.List<string> newPackQueue, float newActivePackTimer, string newLastStartDate, System.Collections.Generic.List<string> newOfferedPacks) {
        var entity = boosterPacksEntity;
        if (entity == null) {
            entity = SetBoosterPacks(newActivePack, newPackQueue, newActivePackTimer, newLastStartDate, newOfferedPacks);
        } else {
            entity.ReplaceBoosterPacks(newActivePack, newPackQueue, newActivePackTimer, newLastStartDate, newOfferedPacks);
        }
    }

    public void RemoveBoosterPacks() {
        boosterPacksEntity.Destroy();
    }

    public GameEntity boostPowerupEntity { get { return GetGroup(GameMatcher.BoostPowerup).GetSingleEntity(); } }

    public BoostPowerupComponent boostPowerup { get { return boostPowerupEntity.boostPowerup; } }

    public bool hasBoostPowerup { get { return boostPowerupEntity != null; } }

    public GameEntity SetBoostPowerup(double newMultiplier, float newTimer) {
        if (hasBoostPowerup) {
            throw new Entitas.EntitasException("Could not set BoostPowerup!\n" + this + " already has an entity with BoostPowerupComponent!",
                "You should check if the context already has a boostPowerupEntity before setting it or use context.ReplaceBoostPowerup().");
        }
        var entity = CreateEntity();
        entity.AddBoostPowerup(newMultiplier, newTimer);
        return entity;
    }

    /// <summary>
    /// Example: ReplaceBoostPowerup(2, 30) with no holder creates one holding multiplier 2 and
    /// timer 30; a later ReplaceBoostPowerup(2, 10) keeps that entity and lowers only the timer.
    /// </summary>
    public void ReplaceBoostPowerup(double newMultiplier, float newTimer) {
        var entity = boostPowerupEntity;
        if (entity == null) {
            entity = SetBoostPowerup(newMultiplier, newTimer);
        } else {
            entity.ReplaceBoostPowerup(newMultiplier, newTimer);
        }
    }

    public void RemoveBoostPowerup() {
        boostPowerupEntity.Destroy();
    }

    public GameEntity challengeGeneratorEntity { get { return GetGroup(GameMatcher.ChallengeGenerator).GetSingleEntity(); } }

    public ChallengeGeneratorComponent challengeGenerator { get { return challengeGeneratorEntity.challengeGenerator; } }

    public bool hasChallengeGenerator { get { return challengeGeneratorEntity != null; } }

    /// <summary>
    /// Both dictionaries and the first-time flag are set together on one entity; later changes go
    /// through ReplaceChallengeGenerator with all three values.
    /// </summary>
    public GameEntity SetChallengeGenerator(System.Collections.Generic.Dictionary<string, int> newCompletedChallenges, System.Collections.Generic.Dictionary<string, int> newChallengeChances, bool newIsFirstTime) {
        if (hasChallengeGenerator) {
            throw new Entitas.EntitasException("Could not set ChallengeGenerator!\n" + this + " already has an entity with ChallengeGeneratorComponent!",
                "You should check if the context already has a challengeGeneratorEntity before setting it or use context.ReplaceChallengeGenerator().");
        }
        var entity = CreateEntity();
        entity.AddChallengeGenerator(newCompletedChallenges, newChallengeChances, newIsFirstTime);
        return entity;
    }

    public void ReplaceChallengeGenerator(System.Collections.Generic.Dictionary<string, int> newCompletedChallenges, System.Collections.Generic.Dictionary<string, int> newChallengeChances, bool newIsFirstTime) {
        var entity = challengeGeneratorEntity;
        if (entity == null) {
            entity = SetChallengeGenerator(newCompletedChallenges, newChallengeChances, newIsFirstTime);
        } else {
            entity.ReplaceChallengeGenerator(newCompletedChallenges, newChallengeChances, newIsFirstTime);
        }
    }

    public void RemoveChallengeGenerator() {
        challengeGeneratorEntity.Destroy();
    }

    public GameEntity dailyUpgradeGeneratorEntity { get { return GetGroup(GameMatcher.DailyUpgradeGenerator).GetSingleEntity(); } }

    /// <summary>
    /// The component type here is DailyUpgradeGenerator, without the Component suffix the other
    /// types carry; it is read from the holder the same way.
    /// </summary>
    public DailyUpgradeGenerator dailyUpgradeGenerator { get { return dailyUpgradeGeneratorEntity.dailyUpgradeGenerator; } }

    public bool hasDailyUpgradeGenerator { get { return dailyUpgradeGeneratorEntity != null; } }

    public GameEntity SetDailyUpgradeGenerator(System.Collections.Generic.Dictionary<string, int> newBoughtUpgrades, System.Collections.Generic.Dictionary<string, int> newUpgradeChances) {
        if (hasDailyUpgradeGenerator) {
            throw new Entitas.EntitasException("Could not set DailyUpgradeGenerator!\n" + this + " already has an entity with DailyUpgradeGenerator!",
                "You should check if the context already has a dailyUpgradeGeneratorEntity before setting it or use context.ReplaceDailyUpgradeGenerator().");
        }
        var entity = CreateEntity();
        entity.AddDailyUpgradeGenerator(newBoughtUpgrades, newUpgradeChances);
        return entity;
    }

    public void ReplaceDailyUpgradeGenerator(System.Collections.Generic.Dictionary<string, int> newBoughtUpgrades, System.Collections.Generic.Dictionary<string, int> newUpgradeChances) {
        var entity = dailyUpgradeGeneratorEntity;
        if (entity == null) {
            entity = SetDailyUpgradeGenerator(newBoughtUpgrades, newUpgradeChances);
        } else {
            entity.ReplaceDailyUpgradeGenerator(newBoughtUpgrades, newUpgradeChances);
        }
    }

    public void RemoveDailyUpgradeGenerator() {
        dailyUpgradeGeneratorEntity.Destroy();
    }

    public GameEntity fastForwardEntity { get { return GetGroup(GameMatcher.FastForward).GetSingleEntity(); } }

    public FastForwardComponent fastForward { get { return fastForwardEntity.fastForward; } }

    public bool hasFastForward { get { return fastForwardEntity != null; } }

    /// <summary>
    /// Multiplier, cooldown and timer are set together; ReplaceFastForward needs all three again,
    /// so read fastForward first to change one of them.
    /// </summary>
    public GameEntity SetFastForward(double newMultiplier, float newCooldown, float newTimer) {
        if (hasFastForward) {
            throw new Entitas.EntitasException("Could not set FastForward!\n" + this + " already has an entity with FastForwardComponent!",
                "You should check if the context already has a fastForwardEntity before setting it or use context.ReplaceFastForward().");
        }
        var entity = CreateEntity();
        entity.AddFastForward(newMultiplier, newCooldown, newTimer);
        return entity;
    }

    public void ReplaceFastForward(double newMultiplier, float newCooldown, float newTimer) {
        var entity = fastForwardEntity;
        if (entity == null) {
            entity = SetFastForward(newMultiplier, newCooldown, newTimer);
        } else {
            entity.ReplaceFastForward(newMultiplier, newCooldown, newTimer);
        }
    }

    public void RemoveFastForward() {
        fastForwardEntity.Destroy();
    }

    /// <summary>
    /// Game is a flag: the entity carries no value, so only whether it exists is read.
    /// </summary>
    public GameEntity gameEntity { get { return GetGroup(GameMatcher.Game).GetSingleEntity(); } }

    public bool isGame {
        get { return gameEntity != null; }
        set {
            var entity = gameEntity;
            // Acts only when the wanted state differs from the current one: setting true with a
            // holder present, or false with none, does nothing.
            if (value != (entity != null)) {
                if (value) {
                    // Creates a fresh entity and flags it; an existing entity is never reused to
                    // carry the flag.
                    CreateEntity().isGame = true;
                } else {
                    // Clearing the flag destroys the whole entity, with every other component on
                    // it.
                    entity.Destroy();
                }
            }
        }
    }

    public GameEntity perkGeneratorEntity { get { return GetGroup(GameMatcher.PerkGenerator).GetSingleEntity(); } }

    public PerkGeneratorComponent perkGenerator { get { return perkGeneratorEntity.perkGenerator; } }

    public bool hasPerkGenerator { get { return perkGeneratorEntity != null; } }

    public GameEntity SetPerkGenerator(System.Collections.Generic.Dictionary<string, int> newChances) {
        if (hasPerkGenerator) {
            throw new Entitas.EntitasException("Could not set PerkGenerator!\n" + this + " already has an entity with PerkGeneratorComponent!",
                "You should check if the context already has a perkGeneratorEntity before setting it or use context.ReplacePerkGenerator().");
        }
        var entity = CreateEntity();
        entity.AddPerkGenerator(newChances);
        return entity;
    }

    public void ReplacePerkGenerator(System.Collections.Generic.Dictionary<string, int> newChances) {
        var entity = perkGeneratorEntity;
        if (entity == null) {
            entity = SetPerkGenerator(newChances);
        } else {
            entity.ReplacePerkGenerator(newChances);
        }
    }

    public void RemovePerkGenerator() {
        perkGeneratorEntity.Destroy();
    }

    /// <summary>
    /// DataProvider.SaveGame reads isPlayer before anything else and saves nothing while this
    /// returns null.
    /// </summary>
    public GameEntity playerEntity { get { return GetGroup(GameMatcher.Player).GetSingleEntity(); } }

    public bool isPlayer {
        get { return playerEntity != null; }
        set {
            var entity = playerEntity;
            if (value != (entity != null)) {
                if (value) {
                    CreateEntity().isPlayer = true;
                } else {
                    // Setting isPlayer to false destroys the player entity together with every
                    // component SaveGame would write from it, so a save made afterwards is skipped
                    // rather than written empty.
                    entity.Destroy();
                }
            }
        }
    }

    public GameEntity visitorRushEntity { get { return GetGroup(GameMatcher.VisitorRush).GetSingleEntity(); } }

    public VisitorRushComponent visitorRush { get { return visitorRushEntity.visitorRush; } }

    public bool hasVisitorRush { get { return visitorRushEntity != null; } }

    /// <summary>
    /// Multiplier and timer are set together on one new entity; a second call throws, so use
    /// ReplaceVisitorRush when a rush may already be running.
    /// </summary>
    public GameEntity SetVisitorRush(double newMultiplier, float newTimer) {
        if (hasVisitorRush) {
            throw new Entitas.EntitasException("Could not set VisitorRush!\n" + this + " already has an entity with VisitorRushComponent!",
                "You should check if the context already has a visitorRushEntity before setting it or use context.ReplaceVisitorRush().");
        }
        var entity = CreateEntity();
        entity.AddVisitorRush(newMultiplier, newTimer);
        return entity;
    }

    public void ReplaceVisitorRush(double newMultiplier, float newTimer) {
        var entity = visitorRushEntity;
        if (entity == null) {
            entity = SetVisitorRush(newMultiplier, newTimer);
        } else {
            entity.ReplaceVisitorRush(newMultiplier, newTimer);
        }
    }

    /// <summary>
    /// Like the other Remove methods, this throws when no entity holds VisitorRush; test
    /// hasVisitorRush first.
    /// </summary>
    public void RemoveVisitorRush() {
        visitorRushEntity.Destroy();
    }
}
