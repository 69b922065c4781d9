/*
 * Fieldless game flag. SlotViewController shows the lock image while it is set.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
public class LockedComponent : IComponent
{
}
