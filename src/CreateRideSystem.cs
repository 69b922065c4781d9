/*
 * Turns CreateRideCommand entities into rides. If the slot's config has a construction setting,
 * the command becomes a timed placeholder. Otherwise the ride entity is built at once. Each frame
 * the placeholders' timers count down by their time value. On reaching zero they create the ride
 * and are marked for destruction. Command entities are marked for destruction once handled, and
 * the collector is cleared each frame it has content.
 */
using Entitas;
using System.Collections.Generic;

public class CreateRideSystem : IInitializeSystem, IExecuteSystem, ITearDownSystem {
    private GameContext context;

    private IGroup<GameEntity> constructionGroup;
    private ICollector<GameEntity> createRideCmdCollector;

    public CreateRideSystem(Contexts contexts) {
        context = contexts.game;
    }

    public void Initialize() {
        constructionGroup = context.GetGroup(GameMatcher.RideConstruction);
        // The collector gathers command entities as they enter the group, keeping them until
        // ClearCollectedEntities.
        createRideCmdCollector = context.GetGroup(GameMatcher.CreateRideCommand).CreateCollector();
    }

    public void Execute() {
        // Snapshot taken so marking placeholders for destruction does not alter the collection
        // being looped over.
        var entities = constructionGroup.GetEntities();
        foreach (var entity in entities) {
            // With a timer of 5 and a time value of 2, the timer goes 3, 1, -1, and the ride is
            // created on the third frame.
            entity.rideConstruction.timer -= entity.time.value;
            if (entity.hasView) {
                entity.view.controller.UpdateVisual();
            }
            if (entity.rideConstruction.timer <= 0) {
                CreateRide(entity.rideConstruction.slotId, entity.rideConstruction.rideId);
                //destroy the placeholder entity
                entity.isDestroy = true;
            }
        }

        if (createRideCmdCollector.count > 0) {
            foreach (GameEntity command in createRideCmdCollector.collectedEntities) {
                var config = ConfigManager.GetConfigEntity(command.createRideCommand.slotId);
                if (config.hasRideConstructionCfg) {
                    CreateRideConstruction(command.createRideCommand.slotId, command.createRideCommand.rideId);
                }
                else {
                    CreateRide(command.createRideCommand.slotId, command.createRideCommand.rideId);
                }
                command.isDestroy = true;
            }
            createRideCmdCollector.ClearCollectedEntities();
        }
    }

    private GameEntity CreateRideConstruction(string slotId, string rideId) {
        var config = ConfigManager.GetConfigEntity(slotId);
        GameEntity entity = Contexts.sharedInstance.game.CreateEntity();
        entity.AddId("ride_construction");
        entity.AddSlotItem(slotId);
        // The placeholder keeps the slot and ride ids so the countdown above can build the same
        // ride later.
        entity.AddRideConstruction(config.rideConstructionCfg.time, slotId, rideId);
        entity.AddTime(0);
        return entity;
    }

    private GameEntity CreateRide(string slotId, string rideId) {
        var config = ConfigManager.GetConfigEntity(slotId);
        GameEntity entity = Contexts.sharedInstance.game.CreateEntity();
        entity.AddId(rideId);
        entity.AddSlotItem(slotId);
        entity.AddCurrencyStorage(new Dictionary<string, Currency>());
        entity.AddTime(0);
        entity.AddGenerateCurrency(0);
        // Both levels start at 1, and period and income are then computed from the entity once its
        // id, slot and levels are attached.
        entity.AddIncomeLevel(1);
        entity.AddPeriodLevel(1);
        entity.AddPeriod(AttractionUtils.GetPeriodOfEntity(entity));
        entity.AddIncome(AttractionUtils.GetIncomeOfEntity(entity));

        // With instant automation, every new ride, from a command or after construction, starts
        // automated with attendant1.
        if (Contexts.sharedInstance.game.playerEntity.hasInstantAutomate) {
            entity.isAutomated = true;
            AttractionUtils.AddAttendant(entity, "attendant1");
        }

        return entity;
    }

    public void TearDown() {
        createRideCmdCollector.Deactivate();
        createRideCmdCollector.ClearCollectedEntities();
    }
}
