/*
 * Game-context component holding a float offline time value.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
public class OfflineTimeComponent : IComponent
{
    public float value;
}
