/*
 * Fieldless game-context flag marking an entity as purchased.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
public class PurchasedComponent : IComponent
{
}
