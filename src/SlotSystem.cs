/*
 * Recomputes every slot's locked and purchasable flags once at startup and again whenever any
 * entity gains or loses SlotItem, then refreshes idle info after each change.
 */
using Entitas;
using System.Collections.Generic;

public class SlotSystem : ReactiveSystem<GameEntity>, IInitializeSystem
{
    private GameContext _context;

    private IGroup<GameEntity> slots, slotItems;

    public SlotSystem(Contexts contexts) : base(contexts.game)
    {
        _context = contexts.game;
    }

    public void Initialize()
    {
        slots = _context.GetGroup(GameMatcher.Slot);
        slotItems = _context.GetGroup(GameMatcher.SlotItem);
        Process();
    }

    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
    {
        return context.CreateCollector(GameMatcher.SlotItem.AddedOrRemoved());
    }

    protected override void Execute(List<GameEntity> entities)
    {
        Process();
        UIUtils.UpdateIdleInfo();
    }

    private void Process()
    {
        List<string> slotIds = new List<string>();
        foreach (GameEntity slotItem in slotItems)
        {
            slotIds.Add(slotItem.slotItem.slotId);
        }

        // Occupied slots are open and not for sale. Of the rest, only the slot whose position in
        // the group equals the number of slot items is purchasable, and the others stay locked;
        // with 3 slot items, the slot at index 3 is offered if it is free.
        int index = 0;
        foreach (GameEntity slot in slots.GetEntities())
        {
            if (slotIds.Contains(slot.id.value))
            {
                slot.isLocked = false;
                slot.isPurchasable = false;
            }
            else if (index == slotItems.count)
            {
                slot.isLocked = false;
                slot.isPurchasable = true;
            }
            else
            {
                slot.isLocked = true;
                slot.isPurchasable = false;
            }
            ++index;
        }
    }

    protected override bool Filter(GameEntity entity)
    {
        return true;
    }
}
