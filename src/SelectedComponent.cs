/*
 * Game-context component holding a reference to a selected game entity.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
public class SelectedComponent : IComponent
{
    public GameEntity entity;
}
