/*
 * Game-context command naming the ride entity whose period is to be upgraded.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
public class RidePeriodUpgradeCommand : IComponent
{
    public GameEntity rideEntity;
}
