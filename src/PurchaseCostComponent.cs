/*
 * Purchase cost, stored as a double, in config and game contexts.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Config, Game]
public class PurchaseCostComponent : IComponent
{
    public double value;
}
