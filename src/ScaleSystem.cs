/*
 * Applies an entity's Scale as the local scale of its view's transform when the entity gains a
 * View; later Scale changes are not collected and are not reapplied.
 */
using Entitas;
using System.Collections.Generic;

public class ScaleSystem : ReactiveSystem<GameEntity>
{
    public ScaleSystem(Contexts contexts) : base(contexts.game)
    {
    }

    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
    {
        return context.CreateCollector(GameMatcher.View);
    }

    protected override bool Filter(GameEntity entity)
    {
        return entity.hasView && entity.hasScale;
    }

    protected override void Execute(List<GameEntity> entities)
    {
        foreach (var entity in entities)
        {
            entity.view.controller.transform.localScale = entity.scale.value;
        }
    }
}
