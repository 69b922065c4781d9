/*
 * Income upgrade cost, as a value and a modifier, in config and game contexts.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Config, Game]
public class IncomeUpgradeCostComponent : IComponent
{
    public double value;
    public double modifier;
}
