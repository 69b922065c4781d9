/*
 * Fieldless unique game flag marking the single player entity.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
[Unique]
public class PlayerComponent : IComponent
{
}
