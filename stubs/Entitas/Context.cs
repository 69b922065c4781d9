// Stand-in for the Entitas ECS library (contexts), written from its callers in src/.
using System;
using System.Collections.Generic;

namespace Entitas {

    public interface IContext {
        ContextInfo contextInfo { get; }
    }

    public interface IContext<TEntity> : IContext where TEntity : class, IEntity {
        TEntity CreateEntity();
        IGroup<TEntity> GetGroup(IMatcher<TEntity> matcher);
    }

    /// <summary>
    /// Owns the entities of one kind, the shared component pools and the groups. Groups are cached
    /// per matcher (by value) and kept up to date on every component change.
    /// </summary>
    public class Context<TEntity> : IContext<TEntity> where TEntity : Entity, new() {
        readonly int _totalComponents;
        readonly int _startCreationIndex;
        readonly ContextInfo _contextInfo;
        readonly Func<IEntity, IAERC> _aercFactory;
        readonly Stack<IComponent>[] _componentPools;
        readonly List<TEntity> _entities = new List<TEntity>();
        readonly Dictionary<IMatcher<TEntity>, Group<TEntity>> _groups = new Dictionary<IMatcher<TEntity>, Group<TEntity>>();
        readonly List<Group<TEntity>>[] _groupsForIndex;
        TEntity[] _entitiesCache;
        int _creationIndex;

        public Context(int totalComponents, int startCreationIndex, ContextInfo contextInfo, Func<IEntity, IAERC> aercFactory) {
            if (contextInfo.componentNames.Length != totalComponents) {
                throw new EntitasException("Invalid ContextInfo for '" + contextInfo.name + "'!",
                    "Expected " + totalComponents + " componentNames but found " + contextInfo.componentNames.Length + ".");
            }
            _totalComponents = totalComponents;
            _startCreationIndex = startCreationIndex;
            _creationIndex = startCreationIndex;
            _contextInfo = contextInfo;
            _aercFactory = aercFactory;
            _componentPools = new Stack<IComponent>[totalComponents];
            _groupsForIndex = new List<Group<TEntity>>[totalComponents];
        }

        public ContextInfo contextInfo { get { return _contextInfo; } }

        /// <summary>
        /// Unlike Entitas, this stub raises no OnEntityCreated event when an entity is made.
        /// </summary>
        public TEntity CreateEntity() {
            var entity = new TEntity();
            entity.Initialize(_creationIndex++, _totalComponents, _componentPools, _contextInfo, _aercFactory(entity));
            entity.onComponentChanged = OnComponentChanged;
            entity.onDestroy = OnDestroy;
            entity.Retain(this);
            _entities.Add(entity);
            _entitiesCache = null;
            return entity;
        }

        /// <summary>All live entities in creation order; the array is cached until the next change.</summary>
        public TEntity[] GetEntities() {
            return _entitiesCache ?? (_entitiesCache = _entities.ToArray());
        }

        /// <summary>
        /// Unlike Entitas, which throws after destroying if any destroyed entity is still retained
        /// by another owner, this stub never checks for retained entities.
        /// </summary>
        public void DestroyAllEntities() {
            foreach (var entity in GetEntities()) {
                if (entity.isEnabled) {
                    entity.Destroy();
                }
            }
        }

        public IGroup<TEntity> GetGroup(IMatcher<TEntity> matcher) {
            Group<TEntity> group;
            if (!_groups.TryGetValue(matcher, out group)) {
                group = new Group<TEntity>(matcher);
                foreach (var entity in _entities) {
                    group.HandleEntitySilently(entity);
                }
                _groups.Add(matcher, group);
                foreach (var index in matcher.indices) {
                    (_groupsForIndex[index] ?? (_groupsForIndex[index] = new List<Group<TEntity>>())).Add(group);
                }
            }
            return group;
        }

        public void ClearComponentPools() {
            foreach (var pool in _componentPools) {
                pool?.Clear();
            }
        }

        /// <summary>Destroys every entity and restarts the creation index; groups and their handlers stay.</summary>
        public void Reset() {
            DestroyAllEntities();
            _creationIndex = _startCreationIndex;
        }

        public override string ToString() {
            return _contextInfo.name;
        }

        void OnComponentChanged(Entity e, int index, IComponent previous, IComponent component) {
            var groups = _groupsForIndex[index];
            if (groups == null) {
                return;
            }
            var entity = (TEntity)e;
            // Each group's event fires as soon as that group is updated, so a handler may see
            // later groups not yet updated; Entitas first updates the membership of every group
            // and only then raises the collected events.
            foreach (var group in groups.ToArray()) {
                if (previous != null && component != null) {
                    group.UpdateEntity(entity, index, previous, component);
                } else {
                    group.HandleEntity(entity, index, previous ?? component);
                }
            }
        }

        void OnDestroy(Entity e) {
            var entity = (TEntity)e;
            _entities.Remove(entity);
            _entitiesCache = null;
            entity.Release(this);
        }
    }
}
