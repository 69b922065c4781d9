/*
 * Game-context component holding the view controller that renders the entity.
 */
using Entitas;

[Game]
public class ViewComponent : IComponent
{
    public IViewController controller;
}
