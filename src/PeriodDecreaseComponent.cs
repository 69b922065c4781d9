/*
 * Component in game and config contexts holding a double period decrease.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game, Config]
public class PeriodDecreaseComponent : IComponent
{
    public double value;
}
