// Stands in for the Unity engine (UnityEngine): the object model. Object (with Unity's `== null` for
// destroyed objects), GameObject, Component, Behaviour, MonoBehaviour, ScriptableObject, Transform and
// RectTransform, with the hierarchy, active state, component lookup, AddComponent, Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        readonly int instanceId = ++lastId;
        internal bool destroyed;
        string m_Name;

        /// <summary>A component's name is its GameObject's name.</summary>
        public string name
        {
            get { return this is Component c && (object)c.gameObject != null ? c.gameObject.name : m_Name ?? ""; }
            set { if (this is Component c && (object)c.gameObject != null) c.gameObject.name = value; else m_Name = value; }
        }

        public HideFlags hideFlags { get; set; }
        public override int GetHashCode() => instanceId;
        public override bool Equals(object other)
        {
            if (other != null && !(other is Object)) return false;
            return this == (Object)other;
        }
        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static implicit operator bool(Object o) => (object)o != null && !o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            if ((object)a == null) return (object)b == null || b.destroyed;
            if ((object)b == null) return a.destroyed;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Instantiate(original); }

        /// <summary>Destroyed at the end of the current frame.</summary>
        public static void Destroy(Object obj) { EngineHost.QueueDestroy(obj); }
        public static void DestroyImmediate(Object obj) { EngineHost.DestroyNow(obj); }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var list = new List<T>();
            foreach (GameObject root in EngineHost.RootObjects)
                foreach (GameObject g in root.transform.Tree())
                {
                    if (!g.activeInHierarchy) continue;
                    if (g is T tg) list.Add(tg);
                    foreach (Component c in g.components) if (c is T tc) list.Add(tc);
                }
            return list.ToArray();
        }
    }

    [Flags]
    public enum HideFlags { HideAndDontSave = 61 }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool m_Active = true, isAsset;
        string m_Tag = "Untagged";

        public GameObject(string name) : this(name, Type.EmptyTypes) { }
        /// <summary>A GameObject given any UI component gets a RectTransform.</summary>
        public GameObject(string name, params Type[] components) : this(name, components.Any(Cloner.IsUI), true)
        {
            foreach (Type c in components) AddComponent(c);
        }
        internal GameObject(string name, bool rect, bool sceneRoot)
        {
            this.name = name;
            Transform t = rect ? new RectTransform() : new Transform();
            t.gameObject = this;
            components.Add(t);
            if (sceneRoot) EngineHost.roots.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        /// <summary>
        /// Any string is stored and later matched exactly as given. Unity's setter throws when the
        /// tag is not defined in the project's tag list.
        /// </summary>
        public string tag { get { return m_Tag; } set { m_Tag = value; } }
        public bool CompareTag(string tag) => m_Tag == tag;
        public bool activeSelf => m_Active;
        public bool activeInHierarchy => !destroyed && ActiveChain && !transform.root.gameObject.isAsset;

        /// <summary>Active along the parent chain, ignoring whether the tree is a prefab asset.</summary>
        internal bool ActiveChain
        {
            get
            {
                for (Transform t = transform; (object)t != null; t = t.parent_) if (!t.gameObject.m_Active) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (m_Active == value || destroyed) return;
            bool was = activeInHierarchy;
            m_Active = value;
            if (was != activeInHierarchy) EngineHost.Propagate(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        /// <summary>Required components are added first; serialized fields are filled; Awake and OnEnable
        /// run now when the object is active in the scene, else on its first activation.</summary>
        public Component AddComponent(Type type)
        {
            if (destroyed) throw new InvalidOperationException("AddComponent on a destroyed GameObject");
            Component c = AddRaw(type, true);
            if (c is Transform) return c;
            Serializer.Fill(c, null, 0);
            c.Sync();
            return c;
        }

        internal Component AddRaw(Type type, bool full)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform)) MakeRect();
                return transform;
            }
            if (full)
            {
                foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                    foreach (Type req in r.types)
                        if (req != null && (object)GetComponent(req) == null) AddComponent(req);
                if (Cloner.IsUI(type)) MakeRect();
            }
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour mb && !Serializer.IsEngineType(type)) { mb.tracked = true; EngineHost.behaviours.Add(mb); }
            if (full) c.OnAdded();
            return c;
        }

        /// <summary>Swaps the plain Transform for a RectTransform, keeping pose, parent and children.</summary>
        internal void MakeRect()
        {
            Transform old = transform;
            if (old is RectTransform) return;
            var rt = new RectTransform { gameObject = this };
            rt.CopyPose(old);
            rt.parent_ = old.parent_;
            rt.children.AddRange(old.children);
            foreach (Transform ch in rt.children) ch.parent_ = rt;
            if ((object)old.parent_ != null) old.parent_.children[old.parent_.children.IndexOf(old)] = rt;
            components[0] = rt;
            old.destroyed = true;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T GetComponent<T>() { object c = GetComponent(typeof(T)); return c == null ? default(T) : (T)c; }
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();

        /// <summary>Searches this object and, depth first, its descendants; inactive descendants are
        /// skipped unless includeInactive.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            foreach (GameObject g in transform.Tree())
            {
                if (g != this && !includeInactive && !g.ActiveChain) continue;
                list.AddRange(g.GetComponents<T>());
            }
            return list.ToArray();
        }
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            for (Transform t = transform; (object)t != null; t = t.parent_)
                if (includeInactive || t.gameObject.ActiveChain || t == transform) list.AddRange(t.gameObject.GetComponents<T>());
            return list.ToArray();
        }
        public T GetComponentInParent<T>() => GetComponentsInParent<T>(true).FirstOrDefault();

        /// <summary>The first active object in the scene with the tag, or null.</summary>
        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        /// <summary>
        /// An undefined tag simply gives an empty array here, so FindGameObjectWithTag gives null.
        /// Unity throws for a tag that is not defined.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return EngineHost.RootObjects.SelectMany(r => r.transform.Tree()).Where(g => g.m_Tag == tag && g.activeInHierarchy).ToArray();
        }
    }

    public class Component : Object
    {
        internal bool awoken;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();

        /// <summary>Called once when AddComponent creates the component (not for clones).</summary>
        internal virtual void OnAdded() { }
        /// <summary>Brings Awake/OnEnable/OnDisable up to date with the active state.</summary>
        internal virtual void Sync() { }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool enabled
        {
            get { return m_Enabled; }
            set { if (m_Enabled == value) return; m_Enabled = value; Sync(); }
        }
        public bool isActiveAndEnabled => m_Enabled && !destroyed && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool live, started, tracked;  // tracked: a game behaviour the player loop calls

        internal override void Sync()
        {
            if (destroyed) return;
            bool active = gameObject.activeInHierarchy;
            if (active && !awoken)
            {
                awoken = true;
                EngineHost.Send(this, "Awake");
                if (destroyed) return;
                active = gameObject.activeInHierarchy;
            }
            bool should = awoken && enabled && active;
            if (should == live) return;
            live = should;
            if (live && !started && tracked) EngineHost.startQueue.Add(this);
            if (!active) EngineHost.StopCoroutines(this);
            EngineHost.Send(this, should ? "OnEnable" : "OnDisable");
        }

        /// <summary>Runs the routine now up to its first yield, then from the player loop.</summary>
        public Coroutine StartCoroutine(IEnumerator routine) => EngineHost.StartCoroutine(this, routine);
        public void StopCoroutine(Coroutine routine) { if ((object)routine != null) routine.done = true; }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
        /// <summary>Made like a loaded asset: serialized fields filled, then Awake and OnEnable.</summary>
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            Serializer.Fill(so, null, 0);
            EngineHost.Send(so, "Awake");
            EngineHost.Send(so, "OnEnable");
            return so;
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parent_;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 m_Position;
        Quaternion m_Rotation = Quaternion.identity;
        Vector3 m_Scale = Vector3.one;

        internal void CopyPose(Transform o) { m_Position = o.m_Position; m_Rotation = o.m_Rotation; m_Scale = o.m_Scale; }

        public Vector3 localPosition { get { return m_Position; } set { m_Position = value; } }
        public Vector3 localScale { get { return m_Scale; } set { m_Scale = value; } }
        public Vector3 localEulerAngles { get { return m_Rotation.eulerAngles; } set { m_Rotation = Quaternion.Euler(value); } }

        public Vector3 position
        {
            get { return (object)parent_ == null ? m_Position : parent_.TransformPoint(m_Position); }
            set { m_Position = (object)parent_ == null ? value : parent_.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return (object)parent_ == null ? m_Rotation : parent_.rotation * m_Rotation; }
            set { m_Rotation = (object)parent_ == null ? value : Quaternion.Inverse(parent_.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 lossyScale => (object)parent_ == null ? m_Scale : Vector3.Scale(parent_.lossyScale, m_Scale);

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 local = m_Rotation * Vector3.Scale(m_Scale, p) + m_Position;
            return (object)parent_ == null ? local : parent_.TransformPoint(local);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 local = (object)parent_ == null ? p : parent_.InverseTransformPoint(p);
            Vector3 v = Quaternion.Inverse(m_Rotation) * (local - m_Position);
            return new Vector3(Div(v.x, m_Scale.x), Div(v.y, m_Scale.y), Div(v.z, m_Scale.z));
        }
        static float Div(float a, float b) => b == 0 ? 0 : a / b;

        public void Translate(float x, float y, float z) { position += rotation * new Vector3(x, y, z); }

        public Transform parent { get { return parent_; } set { SetParent(value, true); } }
        public Transform root { get { Transform t = this; while ((object)t.parent_ != null) t = t.parent_; return t; } }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public void SetSiblingIndex(int index)
        {
            // A root object keeps its place here. Unity's SetSiblingIndex also reorders root
            // objects within their scene.
            if ((object)parent_ == null) return;
            parent_.children.Remove(this);
            parent_.children.Insert(Mathf.Clamp(index, 0, parent_.children.Count), this);
        }
        public void SetAsFirstSibling() { SetSiblingIndex(0); }
        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }
        public bool IsChildOf(Transform p) { for (Transform t = this; (object)t != null; t = t.parent_) if (t == p) return true; return false; }
        /// <summary>
        /// The enumerator walks a copy of the child list taken when the loop starts, so reparenting
        /// or destroying children inside a foreach neither skips nor repeats any. Unity's
        /// enumerator reads children by index from the live list, where such changes shift the
        /// children that remain.
        /// </summary>
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == this || ((object)p != null && p.IsChildOf(this))) throw new InvalidOperationException("SetParent would make a cycle");
            if ((object)p == (object)parent_) return;
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            GameObject go = gameObject;
            bool was = go.activeInHierarchy;
            if ((object)parent_ == null) EngineHost.roots.Remove(go); else parent_.children.Remove(this);
            parent_ = p;
            if ((object)p == null) EngineHost.roots.Add(go); else p.children.Add(this);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                Vector3 ps = (object)p == null ? Vector3.one : p.lossyScale;
                m_Scale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
            }
            if (was != go.activeInHierarchy) EngineHost.Propagate(go);
        }

        /// <summary>This object and its descendants, depth first in sibling order.</summary>
        internal IEnumerable<GameObject> Tree()
        {
            yield return gameObject;
            foreach (Transform c in children.ToList())
                foreach (GameObject g in c.Tree()) yield return g;
        }
    }

    /// <summary>Screen-space overlay geometry: world position is in screen pixels; the rect is sizeDelta
    /// (plus the parent's size times the anchor spread) around the position by the pivot.
    /// anchoredPosition is the local position.</summary>
    public class RectTransform : Transform
    {
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f), anchorMax = new Vector2(0.5f, 0.5f);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta;

        internal void CopyRect(RectTransform o) { anchorMin = o.anchorMin; anchorMax = o.anchorMax; pivot = o.pivot; sizeDelta = o.sizeDelta; }

        /// <summary>
        /// The value is stored straight in localPosition, ignoring anchors and the parent's pivot.
        /// In Unity, anchoredPosition is measured from the anchor reference point. The two agree
        /// only where that point is the parent's local origin, as with the default centred anchors
        /// under a parent whose pivot is centred.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
        public Vector3 anchoredPosition3D { get { return localPosition; } set { localPosition = value; } }
        public Rect rect
        {
            get
            {
                Vector2 size = sizeDelta;
                if (parent_ is RectTransform p) size += Vector2.Scale(p.rect.size, anchorMax - anchorMin);
                return new Rect(-pivot.x * size.x, -pivot.y * size.y, size.x, size.y);
            }
        }

        /// <summary>The rect on screen (world units are pixels), rotation ignored.</summary>
        public Rect ScreenRect()
        {
            Rect r = rect;
            Vector3 s = lossyScale, p = position;
            return new Rect(p.x + r.x * s.x, p.y + r.y * s.y, r.width * s.x, r.height * s.y);
        }
    }
}
