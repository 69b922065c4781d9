/*
 * Game-context command component pointing at the ride entity that an attendant update applies to.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
public class AttendantUpdateCommand : IComponent
{
    public GameEntity rideEntity;
}
