/*
 * A Button that also raises plain C# events on press and release, after the base handling, and
 * exposes the protected IsPressed as IsClicked.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ButtonWithEvents : Button
{
    public delegate void OnPointerDownDelegate();
    public event OnPointerDownDelegate OnPointerDownEvent;

    public delegate void OnPointerUpDelegate();
    public event OnPointerUpDelegate OnPointerUpEvent;

    public override void OnPointerDown(PointerEventData eventData)
    {
        base.OnPointerDown(eventData);
        // The null check skips raising when nobody has subscribed.
        if(OnPointerDownEvent != null) OnPointerDownEvent();
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        base.OnPointerUp(eventData);
        if(OnPointerUpEvent != null) OnPointerUpEvent();
    }

    public bool IsClicked()
    {
        return base.IsPressed();
    }
}
