/*
 * Game-context command naming the ride entity whose income is to be upgraded.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
public class RideIncomeUpgradeCommand : IComponent
{
    public GameEntity rideEntity;
}
