/*
 * Unique config of period and income upgrade thresholds with their float modifiers, plus a minimum
 * period.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Config]
[Unique]
public class UpgradeBoostComponent : IComponent
{
    public int[] periodValues;
    public float[] periodModifiers;
    public int[] incomeValues;
    public float[] incomeModifiers;
    public float minimumPeriod;
}
