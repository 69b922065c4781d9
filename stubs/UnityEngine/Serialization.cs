// Stands in for the Unity engine (UnityEngine): what Unity's scene/prefab serialization gives the game.
// Serialized fields (public or [SerializeField], not static, readonly or [NonSerialized]) left null are
// filled as a loaded scene would hold them, and Instantiate copies an object tree with its serialized
// fields, remapping references that point inside the copied tree to the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Serializer lists each type's serialized fields, caching them per type, and fills null fields
    /// in place. It goes down through new child objects and new serializable instances, carrying a
    /// chain of the types already being filled and a depth count so that cycles stop. Cloner copies
    /// a ScriptableObject, or copies a GameObject tree in three passes: it first builds every copy
    /// and a map from each original to its copy, then copies component fields through that map, and
    /// finally fills, places and activates the new root.
    /// </summary>
    internal static class Serializer
    {
        static readonly Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>();

        /// <summary>The serialized instance fields of a type, base classes first.</summary>
        internal static FieldInfo[] Fields(Type type)
        {
            if (cache.TryGetValue(type, out FieldInfo[] found)) return found;
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                var own = t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(f => !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true))
                        && IsSerializable(f.FieldType));
                list.InsertRange(0, own);
            }
            return cache[type] = list.ToArray();
        }

        /// <summary>Types of this stand-in (namespaces UnityEngine.* and TMPro): they get no messages and
        /// their own fields are not filled.</summary>
        internal static bool IsEngineType(Type t)
        {
            string ns = t.Namespace ?? "";
            return ns == "UnityEngine" || ns.StartsWith("UnityEngine.") || ns == "TMPro";
        }

        internal static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            // Unity does not serialize an array or list whose elements are themselves arrays or
            // lists, but this recursion accepts them, so such fields are filled and copied here.
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsPointer || (t.Namespace ?? "").StartsWith("System")) return false;
            return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract;
        }

        /// <summary>Fills the null serialized fields of a game object (component, scriptable object or
        /// [Serializable] instance): Component -> new child GameObject named after the field carrying it,
        /// GameObject -> new child, [Serializable] class -> new instance, array/list -> empty,
        /// string -> "", Sprite -> blank. Fields declared by this stand-in are left alone; a component
        /// type already being filled further up is not created again.</summary>
        internal static void Fill(object target, List<Type> chain, int depth)
        {
            if (IsEngineType(target.GetType())) return;
            chain = chain == null ? new List<Type>() : new List<Type>(chain);
            chain.Add(target.GetType());
            GameObject owner = (target as Component)?.gameObject;
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                if (IsEngineType(f.DeclaringType) || f.GetValue(target) != null) continue;
                object v = NewValue(f.FieldType, f.Name, owner, chain, depth);
                if (v != null) f.SetValue(target, v);
            }
        }

        static object NewValue(Type t, string name, GameObject owner, List<Type> chain, int depth)
        {
            if (t == typeof(string)) return "";
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(t);
            // A Sprite field gets a new blank Sprite named after the field, and a Component or
            // GameObject field below gets a new child object. In a Unity scene, an unassigned
            // object reference stays null.
            if (t == typeof(Sprite)) return new Sprite { name = name };
            if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
            {
                if ((object)owner == null || depth >= 4) return null;
                Type concrete = Concrete(t);
                if (concrete == null || chain.Contains(concrete)) return null;
                var child = new GameObject(name, Cloner.IsUI(concrete) || owner.transform is RectTransform, false);
                child.transform.SetParent(owner.transform, false);
                if (t == typeof(GameObject)) return child;
                if (typeof(Transform).IsAssignableFrom(concrete)) return child.AddComponent(concrete);
                Component c = child.AddRaw(concrete, true);
                Fill(c, chain, depth + 1);
                c.Sync();
                return c;
            }
            if (typeof(Object).IsAssignableFrom(t) || !IsSerializable(t) || t.IsValueType || chain.Contains(t)) return null;
            object o = Activator.CreateInstance(t, true);
            Fill(o, chain, depth + 1);
            return o;
        }

        /// <summary>The type to create for a field of this component type (abstract UI bases get the
        /// usual concrete one), or null.</summary>
        static Type Concrete(Type t)
        {
            if (t == typeof(GameObject)) return typeof(GameObject);
            if (t == typeof(UI.Graphic)) return typeof(UI.Image);
            if (t == typeof(UI.Selectable)) return typeof(UI.Button);
            if (t == typeof(TMPro.TMP_Text)) return typeof(TMPro.TextMeshProUGUI);
            if (t == typeof(Collider2D)) return typeof(BoxCollider2D);
            if (t.IsAbstract || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)) return null;
            return t;
        }
    }

    internal static class Cloner
    {
        internal static bool IsUI(Type t)
        {
            return t.GetCustomAttributes(typeof(RequireComponent), true).Cast<RequireComponent>().Any(r => r.types.Contains(typeof(RectTransform)));
        }

        internal static Object Instantiate(Object original)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is ScriptableObject so)
            {
                var copy = (ScriptableObject)Activator.CreateInstance(so.GetType(), true);
                var soMap = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance) { { so, copy } };
                CopyFields(so, copy, soMap);
                copy.name = so.name + "(Clone)";
                EngineHost.Send(copy, "Awake");
                EngineHost.Send(copy, "OnEnable");
                return copy;
            }
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root = CloneTree(src, map);
            foreach (var pair in map.ToList())
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map);
            root.name = src.name + "(Clone)";
            Transform rt = root.transform, st = src.transform;
            EngineHost.roots.Add(root);
            if ((object)st.parent_ != null) { rt.position = st.position; rt.rotation = st.rotation; rt.localScale = st.lossyScale; }
            foreach (Object o in map.Values)
                if (o is Component c && !(c is Transform)) Serializer.Fill(c, null, 0);
            if (root.activeInHierarchy) EngineHost.Propagate(root);
            return original is GameObject ? root : map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, src.transform is RectTransform, false)
            {
                m_Active = src.m_Active, tag = src.tag
            };
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.CopyPose(src.transform);
            if (src.transform is RectTransform srt) ((RectTransform)go.transform).CopyRect(srt);
            foreach (Component c in src.components.Skip(1).ToList())
                if (!c.destroyed) map[c] = go.AddRaw(c.GetType(), false);
            foreach (Transform child in src.transform.children.ToList())
            {
                Transform copy = CloneTree(child.gameObject, map).transform;
                copy.parent_ = go.transform;
                go.transform.children.Add(copy);
            }
            return go;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in Serializer.Fields(from.GetType()))
                f.SetValue(to, Copy(f.GetValue(from), map, 0));
        }

        static object Copy(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            Type t = v.GetType();
            if (t.IsValueType || v is string) return v;
            if (v is Array a)
            {
                Array r = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) r.SetValue(Copy(a.GetValue(i), map, depth), i);
                return r;
            }
            if (v is IList list && t.IsGenericType)
            {
                var r = (IList)Activator.CreateInstance(t);
                foreach (object e in list) r.Add(Copy(e, map, depth));
                return r;
            }
            if (depth > 8 || !Serializer.IsSerializable(t)) return null;
            object n = Activator.CreateInstance(t, true);
            foreach (FieldInfo f in Serializer.Fields(t)) f.SetValue(n, Copy(f.GetValue(v), map, depth + 1));
            return n;
        }
    }
}
