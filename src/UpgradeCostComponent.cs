/*
 * Config-context upgrade cost: a base value and a modifier.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Config]
public class UpgradeCostComponent : IComponent
{
    public double value;
    public double modifier;
}
