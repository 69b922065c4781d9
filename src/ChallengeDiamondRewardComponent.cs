/*
 * Game-context component holding a challenge entity's diamond reward amount.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
public class ChallengeDiamondRewardComponent : IComponent
{
    public double value;
}
