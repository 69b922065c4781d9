/*
 * Unique game component holding the boost multiplier and the timer that BoostPowerupSystem counts
 * down.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
[Unique]
public class BoostPowerupComponent : IComponent
{
    public double multiplier;
    public float timer;
}
