// Stands in for the Unity engine (UnityEngine): the built-in components and assets the game touches
// (Camera, 2D colliders and Physics2D point queries, Canvas, CanvasGroup, Animator, AudioSource,
// ParticleSystem, Sprite, TextAsset, Mesh...), the attributes, and the Android bridge (calls do nothing).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public abstract class PropertyAttribute : Attribute { }
    public class HeaderAttribute : PropertyAttribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute { }
    /// <summary>AddComponent adds these first (a RectTransform swaps in for the Transform).</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type[] types;
        public RequireComponent(Type requiredComponent) { types = new[] { requiredComponent }; }
    }

    public interface ISerializationCallbackReceiver { }
    /// <summary>A UI object with such a component is hit by the UI raycast only where it answers true.</summary>
    public interface ICanvasRaycastFilter { bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera); }

    public sealed class Sprite : Object { internal Sprite() { } }
    public sealed class AudioClip : Object { }
    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
        public override string ToString() => text;
    }
    public sealed class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
    }

    /// <summary>Orthographic 2D camera: screen (pixels, origin bottom-left) maps onto the
    /// 2*orthographicSize high view around the camera position.</summary>
    public class Camera : Behaviour
    {
        static readonly List<Camera> all = new List<Camera>();
        public Camera() { all.Add(this); }
        [field: SerializeField] public bool orthographic { get; set; } = true;
        [field: SerializeField] public float orthographicSize { get; set; } = 5f;
        public float aspect => (float)Screen.width / Screen.height;

        /// <summary>The enabled camera tagged MainCamera on an active object.</summary>
        public static Camera main
        {
            get
            {
                all.RemoveAll(c => c.destroyed);
                return all.FirstOrDefault(c => c.isActiveAndEnabled && c.CompareTag("MainCamera"));
            }
        }
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            float h = orthographicSize, w = h * aspect;
            return new Vector3(c.x + (p.x / Screen.width * 2f - 1f) * w, c.y + (p.y / Screen.height * 2f - 1f) * h, c.z + p.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            float h = orthographicSize, w = h * aspect;
            return new Vector3(((p.x - c.x) / w + 1f) / 2f * Screen.width, ((p.y - c.y) / h + 1f) / 2f * Screen.height, p.z - c.z);
        }
    }

    public abstract class Collider2D : Behaviour
    {
        internal static readonly List<Collider2D> all = new List<Collider2D>();
        protected Collider2D() { all.Add(this); }
        [field: SerializeField] public Vector2 offset { get; set; }
        internal Vector2 Center => (Vector2)transform.position + Vector2.Scale(offset, transform.lossyScale);
        /// <summary>Whether the (unrotated) collider contains the world point.</summary>
        public abstract bool OverlapPoint(Vector2 point);
    }

    public class CircleCollider2D : Collider2D
    {
        [field: SerializeField] public float radius { get; set; } = 0.5f;
        public override bool OverlapPoint(Vector2 point)
        {
            Vector3 s = transform.lossyScale;
            float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y));
            return (point - Center).sqrMagnitude <= r * r;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        [field: SerializeField] public Vector2 size { get; set; } = Vector2.one;
        public override bool OverlapPoint(Vector2 point)
        {
            Vector3 s = transform.lossyScale;
            Vector2 d = point - Center;
            return Mathf.Abs(d.x) <= size.x * Mathf.Abs(s.x) / 2f && Mathf.Abs(d.y) <= size.y * Mathf.Abs(s.y) / 2f;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
    }

    public static class Physics2D
    {
        /// <summary>A point query: every enabled collider on an active object containing origin.</summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction)
        {
            return OverlapPointAll(origin).Select(c => new RaycastHit2D { collider = c, point = origin }).ToArray();
        }
        public static Collider2D[] OverlapPointAll(Vector2 point)
        {
            Collider2D.all.RemoveAll(c => c.destroyed);
            return Collider2D.all.Where(c => c.isActiveAndEnabled && c.OverlapPoint(point)).ToArray();
        }
    }

    public static class Physics { }
    public struct RaycastHit { }

    /// <summary>Screen-space overlay canvas.</summary>
    [RequireComponent(typeof(RectTransform))]
    public class Canvas : Behaviour { }

    public class CanvasGroup : Behaviour
    {
        [field: SerializeField] public float alpha { get; set; } = 1f;
        [field: SerializeField] public bool interactable { get; set; } = true;
        [field: SerializeField] public bool blocksRaycasts { get; set; } = true;
    }

    public sealed class CanvasRenderer : Component { }

    /// <summary>Plays nothing.</summary>
    public class Animator : Behaviour
    {
        public void Play(string stateName) { }
    }

    /// <summary>Plays nothing.</summary>
    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) { }
    }

    /// <summary>Shows nothing.</summary>
    public class ParticleSystem : Component
    {
        public void Play() { }
    }

    /// <summary>No Android runtime here: calls return the default value.</summary>
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) { }
        public T Call<T>(string methodName, params object[] args) => default(T);
        public T CallStatic<T>(string methodName, params object[] args) => default(T);
        public void Dispose() { }
    }
    public class AndroidJavaClass : AndroidJavaObject { public AndroidJavaClass(string className) : base(className) { } }

    public static class WWW
    {
        public static string EscapeURL(string s) => WebUtility.UrlEncode(s);
    }
}

// The game `using`s these two namespaces but takes nothing from them.
namespace UnityEngine.Serialization { public sealed class FormerlySerializedAsAttribute : Attribute { } }

namespace UnityEngine.Networking { public static class UnityWebRequest { } }
