/*
 * Two game-context components: a trigger-keyed command carrying a value, and a challenge's current
 * and required values.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
public class ChallengeCommandComponent : IComponent
{
    public string triggerKey;
    public double value;
}

[Game]
public class ChallengeComponent : IComponent
{
    public double currentValue;
    public double requiredValue;
}
