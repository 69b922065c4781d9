/*
 * Period upgrade cost, as a value and a modifier, in config and game contexts.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Config, Game]
public class PeriodUpgradeCostComponent : IComponent
{
    public double value;
    public double modifier;
}
