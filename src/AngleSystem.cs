/*
 * Reactive system that runs when a View component is added or replaced, and copies the entity's
 * Angle into the view transform's euler angles. Filter skips any collected entity that lacks
 * either View or Angle when the batch runs.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using System.Collections.Generic;

public class AngleSystem : ReactiveSystem<GameEntity>
{
    public AngleSystem(Contexts contexts) : base(contexts.game) { }

    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
    {
        return context.CreateCollector(GameMatcher.View);
    }

    protected override bool Filter(GameEntity entity)
    {
        return entity.hasView && entity.hasAngle;
    }

    protected override void Execute(List<GameEntity> entities)
    {
        foreach (var e in entities)
        {
            e.view.controller.transform.eulerAngles = e.angle.value;
        }
    }
}
