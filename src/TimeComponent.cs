/*
 * Game-context float time. BoostPowerupSystem subtracts it from the boost timer on each run.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
public class TimeComponent : IComponent
{
    public float value;
}
