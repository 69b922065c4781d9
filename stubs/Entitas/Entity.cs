// Stand-in for the Entitas ECS library (entities, components, retain counting), written from its callers in src/.
using System;
using System.Collections.Generic;

namespace Entitas {

    public interface IComponent {
    }

    public class EntitasException : Exception {
        public EntitasException(string message, string hint)
            : base(hint != null ? message + "\n" + hint : message) {
        }
    }

    /// <summary>Names and types of a context's components, by component index.</summary>
    public class ContextInfo {
        public readonly string name;
        public readonly string[] componentNames;
        public readonly Type[] componentTypes;

        public ContextInfo(string name, string[] componentNames, Type[] componentTypes) {
            this.name = name;
            this.componentNames = componentNames;
            this.componentTypes = componentTypes;
        }
    }

    /// <summary>Retain counting: who holds on to an entity.</summary>
    public interface IAERC {
        /// <summary>
        /// Unlike Entitas, this interface has no retainCount, so nothing here can ask how many
        /// owners hold an entity.
        /// </summary>
        void Retain(object owner);
        void Release(object owner);
    }

    /// <summary>Retain counting that remembers each owner: retaining twice or releasing a non-owner throws.</summary>
    public sealed class SafeAERC : IAERC {
        readonly IEntity _entity;
        readonly HashSet<object> _owners = new HashSet<object>();

        public SafeAERC(IEntity entity) {
            _entity = entity;
        }

        public void Retain(object owner) {
            if (!_owners.Add(owner)) {
                throw new EntitasException("'" + owner + "' cannot retain " + _entity + "!", "The entity is already retained by this owner.");
            }
        }

        public void Release(object owner) {
            if (!_owners.Remove(owner)) {
                throw new EntitasException("'" + owner + "' cannot release " + _entity + "!", "The entity is not retained by this owner.");
            }
        }
    }

    public interface IEntity : IAERC {
        bool isEnabled { get; }

        void AddComponent(int index, IComponent component);
        bool HasComponent(int index);
    }

    /// <summary>
    /// An entity holds at most one component per index. Every change is reported to the owning context,
    /// which keeps its groups up to date. Destroyed entities are not reused.
    /// </summary>
    public class Entity : IEntity {
        IComponent[] _components;
        Stack<IComponent>[] _componentPools;
        ContextInfo _contextInfo;
        IAERC _aerc;
        int _creationIndex;
        bool _isEnabled;

        // Set by the context: (entity, index, previous or null, new or null).
        internal Action<Entity, int, IComponent, IComponent> onComponentChanged;
        internal Action<Entity> onDestroy;

        internal void Initialize(int creationIndex, int totalComponents, Stack<IComponent>[] componentPools, ContextInfo contextInfo, IAERC aerc) {
            _creationIndex = creationIndex;
            _components = new IComponent[totalComponents];
            _componentPools = componentPools;
            _contextInfo = contextInfo;
            _aerc = aerc;
            _isEnabled = true;
        }

        public int creationIndex { get { return _creationIndex; } }
        public bool isEnabled { get { return _isEnabled; } }
        public ContextInfo contextInfo { get { return _contextInfo; } }

        public void Retain(object owner) {
            _aerc.Retain(owner);
        }

        /// <summary>
        /// Only forwards to the counter; in Entitas a release that drops the count to zero also
        /// raises OnEntityReleased, on which the context keeps a destroyed entity for reuse.
        /// </summary>
        public void Release(object owner) {
            _aerc.Release(owner);
        }

        public void AddComponent(int index, IComponent component) {
            CheckEnabled("add", index);
            if (_components[index] != null) {
                throw new EntitasException("Cannot add component '" + ComponentName(index) + "' to " + this + "!",
                    "You should check if an entity already has the component before adding it or use entity.ReplaceComponent().");
            }
            _components[index] = component;
            onComponentChanged?.Invoke(this, index, null, component);
        }

        public void RemoveComponent(int index) {
            CheckEnabled("remove", index);
            if (_components[index] == null) {
                throw new EntitasException("Cannot remove component '" + ComponentName(index) + "' from " + this + "!",
                    "You should check if an entity has the component before removing it.");
            }
            var previous = _components[index];
            _components[index] = null;
            onComponentChanged?.Invoke(this, index, previous, null);
            GetComponentPool(index).Push(previous);
        }

        /// <summary>
        /// With no component present and a null replacement, this stub still stores null and
        /// reports a change to the context, whereas Entitas does nothing in that case.
        /// </summary>
        public void ReplaceComponent(int index, IComponent component) {
            CheckEnabled("replace", index);
            var previous = _components[index];
            if (previous == null) {
                AddComponent(index, component);
                return;
            }
            _components[index] = component;
            onComponentChanged?.Invoke(this, index, previous, component);
            if (previous != component) {
                GetComponentPool(index).Push(previous);
            }
        }

        public IComponent GetComponent(int index) {
            if (_components[index] == null) {
                throw new EntitasException("Cannot get component '" + ComponentName(index) + "' from " + this + "!",
                    "You should check if an entity has the component before getting it.");
            }
            return _components[index];
        }

        public bool HasComponent(int index) {
            return _components[index] != null;
        }

        /// <summary>Present components in ascending index order, aligned with GetComponentIndices().</summary>
        public IComponent[] GetComponents() {
            var list = new List<IComponent>();
            foreach (var component in _components) {
                if (component != null) {
                    list.Add(component);
                }
            }
            return list.ToArray();
        }

        public int[] GetComponentIndices() {
            var list = new List<int>();
            for (int i = 0; i < _components.Length; i++) {
                if (_components[i] != null) {
                    list.Add(i);
                }
            }
            return list.ToArray();
        }

        public Stack<IComponent> GetComponentPool(int index) {
            return _componentPools[index] ?? (_componentPools[index] = new Stack<IComponent>());
        }

        /// <summary>A pooled instance when one is free, else a new one.</summary>
        public T CreateComponent<T>(int index) where T : new() {
            var pool = GetComponentPool(index);
            return pool.Count > 0 ? (T)pool.Pop() : new T();
        }

        /// <summary>Disables the entity (so no group takes it back), removes every component in ascending index order, then leaves the context.</summary>
        public void Destroy() {
            if (!_isEnabled) {
                throw new EntitasException("Cannot destroy " + this + "!", "The entity was already destroyed.");
            }
            _isEnabled = false;
            for (int i = 0; i < _components.Length; i++) {
                if (_components[i] != null) {
                    var previous = _components[i];
                    _components[i] = null;
                    onComponentChanged?.Invoke(this, i, previous, null);
                    GetComponentPool(i).Push(previous);
                }
            }
            onDestroy?.Invoke(this);
            onComponentChanged = null;
            onDestroy = null;
        }

        /// <summary>
        /// Gives only the creation index, such as Entity_3, while Entitas also lists the entity's
        /// component names in parentheses, so exception messages built from it say less here.
        /// </summary>
        public override string ToString() {
            return "Entity_" + _creationIndex;
        }

        string ComponentName(int index) {
            return _contextInfo != null && index < _contextInfo.componentNames.Length ? _contextInfo.componentNames[index] : index.ToString();
        }

        void CheckEnabled(string action, int index) {
            if (!_isEnabled) {
                throw new EntitasException("Cannot " + action + " component '" + ComponentName(index) + "' on " + this + "!",
                    "The entity was already destroyed.");
            }
        }
    }
}
