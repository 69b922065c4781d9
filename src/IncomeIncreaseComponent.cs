/*
 * Component in game and config contexts holding a double income increase.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game, Config]
public class IncomeIncreaseComponent : IComponent
{
    public double value;
}
