/*
 * Copies an entity's Position onto its view's transform when the entity gains a View; later
 * Position changes are not collected and are not reapplied.
 */
using Entitas;
using System.Collections.Generic;

public class PositionSystem : ReactiveSystem<GameEntity>
{
    public PositionSystem(Contexts contexts) : base(contexts.game)
    {
    }

    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
    {
        return context.CreateCollector(GameMatcher.View);
    }

    protected override bool Filter(GameEntity entity)
    {
        return entity.hasView && entity.hasPosition;
    }

    protected override void Execute(List<GameEntity> entities)
    {
        foreach (var entity in entities)
        {
            entity.view.controller.transform.position = entity.position.value;
        }
    }
}
