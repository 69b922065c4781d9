/*
 * Game-context component holding a challenge's integer XP reward.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
public class ChallengeXpRewardComponent : IComponent
{
    public int value;
}
