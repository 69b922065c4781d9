/*
 * Fieldless game flag. SlotViewController checks it before playing its purchasable animation.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
public class PurchasableComponent : IComponent
{
}
