/*
 * Config-context attendant settings: an effect range from effectMin to effectMax, and a round
 * value.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Config]
public class AttendantConfigComponent : IComponent
{
    public float effectMin;
    public float effectMax;
    public float round;
}
