/*
 * Fieldless config flag marking an entry as an in-app purchase shop item.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Config]
public class IAPShopItemComponent : IComponent
{
}
