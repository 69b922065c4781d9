/*
 * Game-context component holding the string key that triggers a challenge.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
public class ChallengeTriggerKeyComponent : IComponent
{
    public string value;
}
