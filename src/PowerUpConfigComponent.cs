/*
 * Config-context powerup settings: a multiplier, a cooldown and a duration.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Config]
public class PowerUpConfigComponent : IComponent
{
    public double multiplier;
    public float cooldown;
    public float duration;
}
