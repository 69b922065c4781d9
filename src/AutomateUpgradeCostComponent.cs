/*
 * Automate upgrade cost value, plus a diamond cost and a diamond scaler, in config and game
 * contexts.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Config, Game]
public class AutomateUpgradeCostComponent : IComponent
{
    public double value;
    public double diamondCost;
    public float diamondScaler;
}
