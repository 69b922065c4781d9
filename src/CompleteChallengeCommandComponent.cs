/*
 * Fieldless game-context flag used as a command to complete a challenge.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
public class CompleteChallengeCommandComponent : IComponent
{
}
