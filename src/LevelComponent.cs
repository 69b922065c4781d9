/*
 * Game-context component holding an integer level and the XP accumulated toward it.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
public class LevelComponent : IComponent
{
    public int value;
    public int xp;
}
