/*
 * Config-context period settings: a float base value and a float modifier.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Config]
public class PeriodConfigComponent : IComponent
{
    public float value;
    public float modifier;
}
