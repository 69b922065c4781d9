/*
 * Game-context component naming, as a string, the ride that a challenge affects.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
public class ChallengeEffectedRideComponent : IComponent
{
    public string value;
}
