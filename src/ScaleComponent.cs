/*
 * Game-context component holding an entity's scale vector.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using UnityEngine;

[Game]
public class ScaleComponent : IComponent
{
    public Vector3 value;
}
