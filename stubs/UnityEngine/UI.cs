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

    /// <summary>Listeners added at run time; they are not copied by Instantiate.</summary>
    [Serializable]
    public class UnityEvent
    {
        [NonSerialized] readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) { calls.Add(call); }
        public void RemoveListener(UnityAction call) { calls.Remove(call); }
        public void RemoveAllListeners() { calls.Clear(); }
        public void Invoke() { foreach (UnityAction c in calls.ToList()) c(); }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem) { }
        public Vector2 position { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
        public int index;
        public Vector2 screenPosition;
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
        /// carries an enabled Graphic with raycastTarget, top-most (later in draw order) first; a parent
        /// CanvasGroup with blocksRaycasts false, or an ICanvasRaycastFilter on the object answering
        /// false, leaves it out.</summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            var hits = new List<GameObject>();
            foreach (GameObject root in EngineHost.RootObjects) Walk(root, null, false, eventData.position, hits);
            hits.Reverse();
            foreach (GameObject go in hits)
                raycastResults.Add(new RaycastResult { gameObject = go, index = raycastResults.Count, screenPosition = eventData.position });
        }

        static void Walk(GameObject go, Canvas canvas, bool blocked, Vector2 p, List<GameObject> hits)
        {
            if (!go.activeSelf || go.destroyed) return;
            Canvas own = go.GetComponent<Canvas>();
            if (own && own.enabled && !canvas) canvas = own;
            foreach (CanvasGroup g in go.GetComponents<CanvasGroup>())
                if (g.enabled) blocked = blocked || !g.blocksRaycasts;
            if (canvas && !blocked && go.transform is RectTransform rt
                && go.GetComponents<UI.Graphic>().Any(gr => gr.enabled && gr.raycastTarget)
                && rt.ScreenRect().Contains(p)
                && go.GetComponents<ICanvasRaycastFilter>().All(f => !(f is Behaviour b) || !b.enabled || f.IsRaycastLocationValid(p, null)))
                hits.Add(go);
            foreach (Transform child in go.transform.children.ToList()) Walk(child.gameObject, canvas, blocked, p, hits);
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
    }

    public class Image : Graphic
    {
        [SerializeField] float m_FillAmount = 1f;
        [field: SerializeField] public Sprite sprite { get; set; }
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
    }

    public class RawImage : Graphic
    {
        [field: SerializeField] public Rect uvRect { get; set; } = new Rect(0, 0, 1, 1);
    }

    public class Text : Graphic
    {
        [field: SerializeField] public virtual string text { get; set; } = "";
    }

    /// <summary>A UI control. Created by AddComponent it gets an Image as its target graphic (as
    /// Unity's menu-made controls have). Pressed between pointer down and up.</summary>
    [RequireComponent(typeof(RectTransform))]
    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        [SerializeField] bool m_Interactable = true;
        [SerializeField] Graphic m_TargetGraphic;
        bool isPointerDown;

        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
        public Image image { get { return m_TargetGraphic as Image; } set { m_TargetGraphic = value; } }

        internal override void OnAdded()
        {
            if (!m_TargetGraphic) m_TargetGraphic = GetComponent<Graphic>() ?? gameObject.AddComponent<Image>();
        }

        /// <summary>False when this or a parent CanvasGroup is not interactable.</summary>
        public virtual bool IsInteractable()
        {
            if (!m_Interactable) return false;
            for (Transform t = transform; t; t = t.parent)
                foreach (CanvasGroup g in t.GetComponents<CanvasGroup>())
                    if (g.enabled && !g.interactable) return false;
            return true;
        }
        protected bool IsPressed() => IsActive() && isPointerDown;

        public virtual void OnPointerDown(PointerEventData eventData) { isPointerDown = true; }
        public virtual void OnPointerUp(PointerEventData eventData) { isPointerDown = false; }
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }
    }

    [RequireComponent(typeof(RectTransform))]
    public class CanvasScaler : UIBehaviour
    {
        /// <summary>The game is laid out for a 1080x1920 portrait screen.</summary>
        [field: SerializeField] public Vector2 referenceResolution { get; set; } = new Vector2(1080, 1920);
    }

    /// <summary>Lays nothing out.</summary>
    [RequireComponent(typeof(RectTransform))]
    public class VerticalLayoutGroup : UIBehaviour
    {
        public void SetLayoutVertical() { }
    }
}
