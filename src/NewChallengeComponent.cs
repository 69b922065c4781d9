/*
 * Game-context component holding the float timer of a new challenge.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
public class NewChallengeComponent : IComponent
{
    public float timer;
}
