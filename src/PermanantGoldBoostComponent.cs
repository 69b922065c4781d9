/*
 * Game-context component holding a permanent gold boost percentage as a double.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
public class PermanantGoldBoostComponent : IComponent
{
    public double percentage;
}
