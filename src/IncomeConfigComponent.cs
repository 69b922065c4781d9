/*
 * Config-context income settings: a base value, a modifier and a sum.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Config]
public class IncomeConfigComponent : IComponent
{
    public double value;
    public double modifier;
    public double sum;
}
