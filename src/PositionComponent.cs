/*
 * Position vector in config and game contexts. AddSlotItemSystem copies it from config onto slot
 * items.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using UnityEngine;

[Config, Game]
public class PositionComponent : IComponent
{
    public Vector3 value;
}
