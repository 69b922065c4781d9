/*
 * Config-context idle crowd character settings: an integer direction and a float speed.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Config]
public class IdleCrowdCharacterConfigComponent : IComponent
{
    public int direction;
    public float speed;
}
