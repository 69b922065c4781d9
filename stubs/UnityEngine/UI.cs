// Stands in for Unity's UI (UnityEngine.UI), its event system (UnityEngine.EventSystems) and
// UnityEngine.Events: graphics that keep their values, buttons with a working onClick, canvas groups,
// and the UI raycast the host and the touch stand-in use to find what a screen point hits.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        public abstract void RemoveAllListeners();
    }

    /// <summary>Listeners added at run time; they are not copied by Instantiate.</summary>
    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        [NonSerialized] readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) { calls.Add(call); }
        public void RemoveListener(UnityAction call) { calls.Remove(call); }
        public override void RemoveAllListeners() { calls.Clear(); }
        public void Invoke() { foreach (UnityAction c in calls.ToList()) c(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        [NonSerialized] readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { calls.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { calls.Remove(call); }
        public override void RemoveAllListeners() { calls.Clear(); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> c in calls.ToList()) c(arg0); }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
        public bool used { get; private set; }
        public void Use() { used = true; }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 position { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
        public int index;
        public Vector2 screenPosition;
        public bool isValid => gameObject != null;
        public override string ToString() => gameObject ? gameObject.name : "(none)";
    }

    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() => isActiveAndEnabled;
    }

    public class EventSystem : UIBehaviour
    {
        static EventSystem current_;

        /// <summary>The scene's event system; one is made when there is none.</summary>
        public static EventSystem current
        {
            get
            {
                if (!current_) current_ = new GameObject("EventSystem").AddComponent<EventSystem>();
                return current_;
            }
            set { current_ = value; }
        }
        internal override void OnAdded() { if (!current_) current_ = this; }

        /// <summary>Every active UI object under a Canvas whose screen rect holds the point and that
        /// carries an enabled Graphic with raycastTarget, top-most first (higher canvas sortingOrder,
        /// then later in draw order); a parent CanvasGroup with blocksRaycasts false, or an
        /// ICanvasRaycastFilter on the object answering false, leaves it out.</summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            var hits = new List<(int order, int draw, GameObject go)>();
            int draw = 0;
            foreach (GameObject root in EngineHost.RootObjects) Walk(root, null, false, eventData.position, hits, ref draw);
            foreach (var h in hits.OrderByDescending(h => h.order).ThenByDescending(h => h.draw))
                raycastResults.Add(new RaycastResult { gameObject = h.go, index = raycastResults.Count, screenPosition = eventData.position });
        }

        static void Walk(GameObject go, Canvas canvas, bool blocked, Vector2 p, List<(int, int, GameObject)> hits, ref int draw)
        {
            if (!go.activeSelf || go.destroyed) return;
            draw++;
            Canvas own = go.GetComponent<Canvas>();
            if (own && own.enabled && (!canvas || own.overrideSorting)) canvas = own;
            foreach (CanvasGroup g in go.GetComponents<CanvasGroup>())
                if (g.enabled) blocked = (blocked && !g.ignoreParentGroups) || !g.blocksRaycasts;
            if (canvas && !blocked && go.transform is RectTransform rt
                && go.GetComponents<UI.Graphic>().Any(gr => gr.enabled && gr.raycastTarget)
                && rt.ScreenRect().Contains(p)
                && go.GetComponents<ICanvasRaycastFilter>().All(f => !(f is Behaviour b) || !b.enabled || f.IsRaycastLocationValid(p, null)))
                hits.Add((canvas.sortingOrder, draw, go));
            foreach (Transform child in go.transform.children.ToList()) Walk(child.gameObject, canvas, blocked, p, hits, ref draw);
        }
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        [field: SerializeField] public virtual Color color { get; set; } = Color.white;
        [field: SerializeField] public virtual bool raycastTarget { get; set; } = true;
        public RectTransform rectTransform => transform as RectTransform;
    }

    public abstract class MaskableGraphic : Graphic
    {
        [field: SerializeField] public bool maskable { get; set; } = true;
    }

    public class Image : MaskableGraphic
    {
        [SerializeField] float m_FillAmount = 1f;
        [field: SerializeField] public Sprite sprite { get; set; }
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
    }

    public class RawImage : MaskableGraphic
    {
        [field: SerializeField] public Texture texture { get; set; }
        [field: SerializeField] public Rect uvRect { get; set; } = new Rect(0, 0, 1, 1);
    }

    public class Text : MaskableGraphic
    {
        [field: SerializeField] public virtual string text { get; set; } = "";
    }

    /// <summary>A UI control. Created by AddComponent it gets an Image as its target graphic (as
    /// Unity's menu-made controls have). Pressed between pointer down and up.</summary>
    [RequireComponent(typeof(RectTransform))]
    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
    {
        [SerializeField] bool m_Interactable = true;
        [SerializeField] Graphic m_TargetGraphic;
        bool isPointerDown, isPointerInside;

        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
        public Graphic targetGraphic { get { return m_TargetGraphic; } set { m_TargetGraphic = value; } }
        public Image image { get { return m_TargetGraphic as Image; } set { m_TargetGraphic = value; } }

        internal override void OnAdded()
        {
            if (!m_TargetGraphic) m_TargetGraphic = GetComponent<Graphic>() ?? gameObject.AddComponent<Image>();
        }

        /// <summary>False when this or a parent CanvasGroup (up to one ignoring its parents) is not interactable.</summary>
        public virtual bool IsInteractable()
        {
            if (!m_Interactable) return false;
            for (Transform t = transform; t; t = t.parent)
                foreach (CanvasGroup g in t.GetComponents<CanvasGroup>())
                {
                    if (g.enabled && !g.interactable) return false;
                    if (g.enabled && g.ignoreParentGroups) return true;
                }
            return true;
        }
        protected bool IsPressed() => IsActive() && isPointerDown && isPointerInside;

        public virtual void OnPointerDown(PointerEventData eventData) { isPointerDown = true; isPointerInside = true; }
        public virtual void OnPointerUp(PointerEventData eventData) { isPointerDown = false; }
        public virtual void OnPointerEnter(PointerEventData eventData) { isPointerInside = true; }
        public virtual void OnPointerExit(PointerEventData eventData) { isPointerInside = false; }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }

        /// <summary>A click on an active, interactable button invokes onClick.</summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable()) m_OnClick.Invoke();
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }
        [field: SerializeField] public ScaleMode uiScaleMode { get; set; } = ScaleMode.ScaleWithScreenSize;
        /// <summary>The game is laid out for a 1080x1920 portrait screen.</summary>
        [field: SerializeField] public Vector2 referenceResolution { get; set; } = new Vector2(1080, 1920);
        [field: SerializeField] public float matchWidthOrHeight { get; set; }
    }

    [RequireComponent(typeof(RectTransform))]
    public abstract class LayoutGroup : UIBehaviour
    {
        public virtual void SetLayoutVertical() { }
    }
    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        [field: SerializeField] public float spacing { get; set; }
    }
    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
}
