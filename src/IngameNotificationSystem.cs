using Entitas;

/// <summary>
/// Shows waiting notifications, a few at a time in creation order, by giving them Time (the UI
/// controller reacts to IngameNotification + Time), and flags each one for destruction when its
/// timer runs out.
/// </summary>
public class IngameNotificationSystem : IInitializeSystem, IExecuteSystem
{
    const int MAX_VISIBLE = 3;

    private GameContext context;
    private IGroup<GameEntity> waitingGroup;
    private IGroup<GameEntity> visibleGroup;

    public IngameNotificationSystem(Contexts contexts)
    {
        context = contexts.game;
    }

    /// <summary>
    /// Queues a notification; time is how many seconds it stays on screen.
    /// </summary>
    public static void CreateIngameNotification(string title, string image, string text, float time = 3.0f)
    {
        Contexts.sharedInstance.game.CreateEntity().AddIngameNotification(title, image, text, time, null);
    }

    public void Initialize()
    {
        waitingGroup = context.GetGroup(GameMatcher.AllOf(GameMatcher.IngameNotification).NoneOf(GameMatcher.Time, GameMatcher.Destroy));
        visibleGroup = context.GetGroup(GameMatcher.AllOf(GameMatcher.IngameNotification, GameMatcher.Time).NoneOf(GameMatcher.Destroy));
    }

    public void Execute()
    {
        foreach (GameEntity entity in visibleGroup.GetEntities())
        {
            entity.ingameNotification.timer -= entity.time.value;
            // Destroy removes IngameNotification before Time, so the UI controller receives the
            // notification component and closes its view.
            if (entity.ingameNotification.timer <= 0)
            {
                entity.isDestroy = true;
            }
        }

        foreach (GameEntity entity in waitingGroup.GetEntities())
        {
            if (visibleGroup.count >= MAX_VISIBLE)
            {
                break;
            }
            entity.AddTime(0);
        }
    }
}
