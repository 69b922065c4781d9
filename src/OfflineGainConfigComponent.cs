/*
 * Unique config holding float arrays of elapsed offline times and of production values.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Config]
[Unique]
public class OfflineGainConfigComponent : IComponent
{
    public float[] timeElapsed;
    public float[] production;
}
