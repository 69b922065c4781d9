/*
 * Config-context component giving a booster pack's offer time and one-time flag.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Config]
public class BoosterPackComponent : IComponent
{
    public float offerTime;
    public bool isOneTime;
}
