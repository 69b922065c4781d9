/*
 * Game-context component holding an entity's integer period upgrade level.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
public class PeriodLevelComponent : IComponent
{
    public int value;
}
