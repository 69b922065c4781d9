/*
 * Adds the unscaled frame delta to the session duration and to every Time entity, then resets
 * those values to zero in cleanup. Between the two steps, each time value holds this frame's
 * elapsed seconds plus anything other systems added.
 */
using Entitas;
using UnityEngine;

public class TimeSystem : IInitializeSystem, IExecuteSystem, ICleanupSystem
{
    private GameContext context;
    private IGroup<GameEntity> timeGroup;

    public TimeSystem(Contexts contexts)
    {
        context = contexts.game;
    }

    public void Initialize()
    {
        timeGroup = context.GetGroup(GameMatcher.Time);
    }

    public void Execute()
    {
        var deltaTime = Time.unscaledDeltaTime;
        SessionUtils.data.duration += deltaTime;
        foreach (GameEntity entity in timeGroup)
        {
            entity.time.value += deltaTime;
        }
    }

    public void Cleanup()
    {
        foreach (GameEntity entity in timeGroup)
        {
            entity.time.value = 0;
        }
    }
}
