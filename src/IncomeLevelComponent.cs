/*
 * Game-context component holding an entity's integer income upgrade level.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
public class IncomeLevelComponent : IComponent
{
    public int value;
}
