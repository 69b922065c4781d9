/*
 * Fieldless game flag. SlotViewController treats an unset flag as an unavailable slot.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
public class AvailableComponent : IComponent
{
}
