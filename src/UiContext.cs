/*
 * Entitas context of UiEntity with zero component slots, creation index 0, and SafeAERC reference
 * counting.
 */
using Entitas;

public sealed class UiContext : Context<UiEntity>
{
    public UiContext()
        : base(
            UiComponentsLookup.TotalComponents,
            0,
            new ContextInfo("Ui", UiComponentsLookup.componentNames, UiComponentsLookup.componentTypes),
            entity => new SafeAERC(entity))
    {
    }
}
