/*
 * Income increase amount plus the name of the affected ride, in game and config contexts.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game, Config]
public class RideIncomeIncreaseComponent : IComponent
{
    public double value;
    public string effected;
}
