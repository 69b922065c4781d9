/*
 * Game-context component holding a single double value of idle info.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
public class IdleInfoComponent : IComponent
{
    public double value;
}
