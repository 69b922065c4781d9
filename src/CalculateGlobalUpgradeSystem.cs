/*
 * Folds each purchased global upgrade into one of two accumulator entities, the permanent one or
 * the non-permanent one, chosen by the upgrade's Permanent flag. After that the upgrade entity is
 * marked for destruction and the UI is refreshed. Energy and income bonuses add, period bonuses
 * multiply, and per-ride income bonuses are kept in a dictionary keyed by ride. Changes to period
 * and income also post ChallengeCommand entities, which ChallengeSystem consumes.
 */
using System.Collections.Generic;
using Entitas;

public class CalculateGlobalUpgradeSystem : ReactiveSystem<GameEntity> {
    private GameContext gameContext;

    public CalculateGlobalUpgradeSystem(Contexts contexts) : base(contexts.game) {
        gameContext = contexts.game;
    }

    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context) {
        return context.CreateCollector(GameMatcher.AllOf(GameMatcher.GlobalUpgrade, GameMatcher.Purchased));
    }

    protected override bool Filter(GameEntity entity) {
        return entity.isGlobalUpgrade && entity.isPurchased;
    }

    protected override void Execute(List<GameEntity> entities) {
        foreach (var submittedEntity in entities) {
            // Each accumulator group must hold at least one entity, since index 0 is read without
            // a check.
            GameEntity persistentEntity = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.GlobalUpgradePersistence).NoneOf(GameMatcher.Permanent)).GetEntities()[0];
            if (submittedEntity.isPermanent) {
                persistentEntity = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.GlobalUpgradePersistence, GameMatcher.Permanent)).GetEntities()[0];
            }

            if (submittedEntity.hasEnergyIncrease) {
                persistentEntity.energyIncrease.value += submittedEntity.energyIncrease.value;
            }

            if (submittedEntity.hasPeriodDecrease) {
                // Period reductions compound: factors of 0.9 and 0.9 leave 0.81, not 0.8.
                persistentEntity.periodDecrease.value *= submittedEntity.periodDecrease.value;
                // The global period boost is reported to the challenge as its reciprocal.
                Contexts.sharedInstance.game.CreateEntity().AddChallengeCommand("reach_time_multiplier", 1 / AttractionUtils.GetGlobalPeriodBoostValue());
            }

            if (submittedEntity.hasIncomeIncrease) {
                persistentEntity.incomeIncrease.value += submittedEntity.incomeIncrease.value;
                Contexts.sharedInstance.game.CreateEntity().AddChallengeCommand("reach_income_multiplier", AttractionUtils.GetGlobalIncomeBoostValue());
            }

            if (submittedEntity.hasRideIncomeIncrease) {
                if (persistentEntity.rideIncomeIncreaseDictionary.values.ContainsKey(submittedEntity.rideIncomeIncrease.effected)) {
                    persistentEntity.rideIncomeIncreaseDictionary.values[submittedEntity.rideIncomeIncrease.effected] += submittedEntity.rideIncomeIncrease.value;
                }
                else {
                    // A ride's first bonus is stored as a multiplier starting at 1, and later
                    // bonuses add to it: 0.5 gives 1.5, then 0.25 more gives 1.75.
                    persistentEntity.rideIncomeIncreaseDictionary.values.Add(submittedEntity.rideIncomeIncrease.effected, 1 + submittedEntity.rideIncomeIncrease.value);
                }
            }

            // DestroySystem removes the upgrade entity once it reacts to this flag.
            submittedEntity.isDestroy = true;
            UIBind.Instance.Set("update_attraction", 0);
            UIUtils.UpdateIdleInfo();
        }
    }
}
