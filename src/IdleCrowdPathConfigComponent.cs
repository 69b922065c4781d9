/*
 * Config-context idle crowd path: a list of positions, with a separate list of float radii.
 */
using System.Collections.Generic;
using Entitas;
using Entitas.CodeGeneration.Attributes;
using UnityEngine;

[Config]
public class IdleCrowdPathConfigComponent : IComponent
{
    public List<Vector3> position;
    public List<float> radius;
}
