/*
 * Entitas context of PlayerEntity with zero component slots, creation index 0, and SafeAERC
 * reference counting for each entity.
 */
using Entitas;

public sealed class PlayerContext : Context<PlayerEntity>
{
    public PlayerContext()
        : base(
            PlayerComponentsLookup.TotalComponents,
            0,
            new ContextInfo("Player", PlayerComponentsLookup.componentNames, PlayerComponentsLookup.componentTypes),
            entity => new SafeAERC(entity))
    {
    }
}
