/*
 * Game-context command component naming a slot and the ride to create in it.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
public class CreateRideCommandComponent : IComponent
{
    public string slotId;
    public string rideId;
}
