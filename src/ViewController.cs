/*
 * Base MonoBehaviour view. Link ties the GameObject to an entity, Show and Hide toggle whether the
 * GameObject is active, and Reset unlinks it. UpdateVisual, SetSortingOrder and SetHighlight do
 * nothing here and are left for subclasses to override.
 */
using Entitas;
using Entitas.Unity;
using TMPro;
using UnityEngine;

public class ViewController : MonoBehaviour, IViewController
{
    public virtual void Link(Entity entity, IContext context)
    {
        gameObject.Link(entity, context);
    }

    public virtual void Show(bool animated)
    {
        gameObject.SetActive(true);
    }

    public virtual void UpdateVisual()
    {

    }

    public virtual void Hide(bool animated)
    {
        gameObject.SetActive(false);
    }

    public virtual void Reset()
    {
        gameObject.Unlink();
    }

    public virtual void SetSortingOrder()
    {

    }

    public virtual void SetHighlight(bool value)
    {

    }

    GameObject IViewController.gameObject => gameObject;
    Transform IViewController.transform => transform;    
}
