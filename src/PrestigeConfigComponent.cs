/*
 * Config-context prestige tuning: period and income maxima, log and mod factors, a gold boost
 * power, a requirement range with its modifier, and a time value.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Config]
public class PrestigeConfigComponent : IComponent
{
    public float periodMax;
    public float incomeMax;
    public float log;
    public float mod;
    public float goldBoostPow;
    public double reqStart;
    public double reqEnd;
    public double reqMod;
    public float time;
}
