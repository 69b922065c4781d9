/*
 * Redraws a slot's view whenever its Locked, Purchasable or Available flag is added or removed, so
 * flag changes such as those SlotSystem makes appear on screen; entities without a view or not
 * marked as slots are filtered out.
 */
using System.Collections.Generic;
using Entitas;

public class SlotViewSystem : ReactiveSystem<GameEntity>, IInitializeSystem
{
    private GameContext _context;

    private IGroup<GameEntity> slots;

    public SlotViewSystem(Contexts contexts) : base(contexts.game)
    {
        _context = contexts.game;
    }

    public void Initialize()
    {
        slots = _context.GetGroup(GameMatcher.Slot);
    }

    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
    {
        return context.CreateCollector(GameMatcher.Locked.AddedOrRemoved(),
            GameMatcher.Purchasable.AddedOrRemoved(),
            GameMatcher.Available.AddedOrRemoved());
    }

    protected override void Execute(List<GameEntity> entities)
    {
        foreach (var slot in entities)
        {
            slot.view.controller.UpdateVisual();
        }
    }

    protected override bool Filter(GameEntity entity)
    {
        return entity.hasView && entity.isSlot;
    }
}
