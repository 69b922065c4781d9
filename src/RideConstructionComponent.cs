/*
 * Config component holding a construction time; game component tracking a timer, slot id and ride
 * id.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using UnityEngine;

[Config]
public class RideConstructionCfgComponent : IComponent
{
    public float time;
}

[Game]
public class RideConstructionComponent : IComponent
{
    public float timer;
    public string slotId;
    public string rideId;
}
