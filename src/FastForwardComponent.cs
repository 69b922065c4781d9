/*
 * Unique game component with a fast-forward multiplier, a cooldown and a timer.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
[Unique]
public class FastForwardComponent : IComponent
{
    public double multiplier;
    public float cooldown;
    public float timer;
}
