using Entitas;
using UnityEngine;

/// <summary>
/// The view side of an entity, held by ViewComponent; ViewController implements it.
/// </summary>
public interface IViewController
{
    GameObject gameObject { get; }
    Transform transform { get; }
    void Link(Entity entity, IContext context);
    void Show(bool animated);
    void Hide(bool animated);
    void UpdateVisual();
    void Reset();
    void SetSortingOrder();
    void SetHighlight(bool value);
}
