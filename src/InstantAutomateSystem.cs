/*
 * When any entity gains InstantAutomate, every currency-generating slot item that is not yet
 * automated becomes automated and its view redraws. The collector is then cleared, so each
 * addition triggers one pass.
 */
using Entitas;

public class InstantAutomateSystem : IExecuteSystem, ITearDownSystem
{
    public GameContext context;
    private ICollector<GameEntity> collector;

    public InstantAutomateSystem(Contexts contexts)
    {
        context = contexts.game;
        collector = context.GetGroup(GameMatcher.InstantAutomate).CreateCollector(GroupEvent.Added);
    }

    public void Execute()
    {
        if (collector.count > 0)
        {
            var slotItems = Contexts.sharedInstance.game.GetGroup(GameMatcher.AllOf(GameMatcher.SlotItem, GameMatcher.GenerateCurrency));
            foreach (var slotItem in slotItems.GetEntities())
            {
                // Items that are already automated are skipped; the view controller of each
                // updated item must be an AttractionViewController, or the cast throws.
                if (!slotItem.isAutomated)
                {
                    slotItem.isAutomated = true;
                    ((AttractionViewController)slotItem.view.controller).UpdateUI();
                }
            }
            collector.ClearCollectedEntities();
        }
    }

    public void TearDown()
    {
        collector.ClearCollectedEntities();
        collector.Deactivate();
    }
}
