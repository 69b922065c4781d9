/*
 * Automate cost, stored as a double, present in both config and game contexts.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Config, Game]
public class AutomateCostComponent : IComponent
{
    public double value;
}
