/*
 * Game-context component holding the Euler angles that AngleSystem copies onto the entity's view
 * transform.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using UnityEngine;

[Game]
public class AngleComponent : IComponent
{
    public Vector3 value;
}
