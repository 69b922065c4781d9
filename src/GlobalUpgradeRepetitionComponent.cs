/*
 * Config-context component holding an integer array of global upgrade repetition values.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Config]
public class GlobalUpgradeRepetitionComponent : IComponent
{
    public int[] values;
}
