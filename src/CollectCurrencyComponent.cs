/*
 * Fieldless game-context flag marking an entity for currency collection.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
public class CollectCurrencyComponent : IComponent
{
}
