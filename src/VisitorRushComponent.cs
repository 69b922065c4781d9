/*
 * Unique game component holding a visitor rush multiplier and a timer.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
[Unique]
public class VisitorRushComponent : IComponent
{
    public double multiplier;
    public float timer;
}
