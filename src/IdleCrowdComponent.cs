/*
 * Game-context idle crowd state: the current path index and a 2D offset.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using UnityEngine;

[Game]
public class IdleCrowdComponent : IComponent
{
    public int currentPathIndex;
    public Vector2 offset;
}
