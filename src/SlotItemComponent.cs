/*
 * Game-context id of a slot. AddSlotItemSystem uses it to look up the item's position.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
public class SlotItemComponent : IComponent
{
    public string slotId;
}
