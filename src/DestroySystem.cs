/*
 * Destroys every entity that gains the Destroy flag, one reactive pass after other systems set it.
 * On teardown it destroys every entity that still has a View.
 */
using Entitas;
using System.Collections.Generic;
using UnityEngine;

public class DestroySystem : ReactiveSystem<GameEntity>, ITearDownSystem {

    public DestroySystem(Contexts contexts) : base(contexts.game) {}

    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context) {
        return context.CreateCollector(GameMatcher.Destroy);
    }

    protected override bool Filter(GameEntity entity) {
        return entity.isDestroy;
    }

    protected override void Execute(List<GameEntity> entities) {
        foreach (var e in entities) {
            e.Destroy();
        }
    }

    public  void TearDown() {
        // Copied to an array because destroying entities removes them from the group while
        // iterating.
        Entity[] entities = Contexts.sharedInstance.game.GetGroup(GameMatcher.View).GetEntities();
        foreach (Entity entity in entities) {
            entity.Destroy();
        }
    }
}
