/*
 * Component in game and config contexts holding a double energy increase value.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game, Config]
public class EnergyIncreaseComponent : IComponent
{
    public double value;
}
