// Stand-in for the Entitas ECS library (groups), written from its callers in src/.
using System.Collections;
using System.Collections.Generic;

namespace Entitas {

    public delegate void GroupChanged<TEntity>(IGroup<TEntity> group, TEntity entity, int index, IComponent component) where TEntity : class, IEntity;

    public delegate void GroupUpdated<TEntity>(IGroup<TEntity> group, TEntity entity, int index, IComponent previousComponent, IComponent newComponent) where TEntity : class, IEntity;

    public enum GroupEvent {
        Added,
        Removed,
        AddedOrRemoved
    }

    public interface IGroup {
        int count { get; }
    }

    public interface IGroup<TEntity> : IGroup, IEnumerable<TEntity> where TEntity : class, IEntity {
        event GroupChanged<TEntity> OnEntityAdded;
        event GroupChanged<TEntity> OnEntityRemoved;
        event GroupUpdated<TEntity> OnEntityUpdated;

        TEntity[] GetEntities();
        TEntity GetSingleEntity();
    }

    /// <summary>
    /// The entities of a context that match one matcher, in the order they joined. A replaced component
    /// raises OnEntityRemoved (old), OnEntityAdded (new), then OnEntityUpdated.
    /// </summary>
    public class Group<TEntity> : IGroup<TEntity> where TEntity : class, IEntity {
        public event GroupChanged<TEntity> OnEntityAdded;
        public event GroupChanged<TEntity> OnEntityRemoved;
        public event GroupUpdated<TEntity> OnEntityUpdated;

        readonly IMatcher<TEntity> _matcher;
        readonly List<TEntity> _entities = new List<TEntity>();
        readonly HashSet<TEntity> _entitySet = new HashSet<TEntity>();
        TEntity[] _entitiesCache;

        public Group(IMatcher<TEntity> matcher) {
            _matcher = matcher;
        }

        public int count { get { return _entities.Count; } }

        /// <summary>The members as an array that stays unchanged while the group changes.</summary>
        public TEntity[] GetEntities() {
            return _entitiesCache ?? (_entitiesCache = _entities.ToArray());
        }

        /// <summary>The only member, null when empty; throws when there are several.</summary>
        public TEntity GetSingleEntity() {
            if (_entities.Count > 1) {
                throw new EntitasException("Cannot get the single entity from " + this + "!\nGroup contains " + _entities.Count + " entities.",
                    "Make sure only one entity matches " + _matcher + ".");
            }
            return _entities.Count == 1 ? _entities[0] : null;
        }

        /// <summary>
        /// Unlike Entitas, this adds a matching entity without checking isEnabled.
        /// </summary>
        public void HandleEntitySilently(TEntity entity) {
            if (_matcher.Matches(entity)) {
                Add(entity);
            } else {
                Remove(entity);
            }
        }

        public void HandleEntity(TEntity entity, int index, IComponent component) {
            if (entity.isEnabled && _matcher.Matches(entity)) {
                if (Add(entity)) {
                    OnEntityAdded?.Invoke(this, entity, index, component);
                }
            } else if (Remove(entity)) {
                OnEntityRemoved?.Invoke(this, entity, index, component);
            }
        }

        public void UpdateEntity(TEntity entity, int index, IComponent previousComponent, IComponent newComponent) {
            if (_entitySet.Contains(entity)) {
                OnEntityRemoved?.Invoke(this, entity, index, previousComponent);
                OnEntityAdded?.Invoke(this, entity, index, newComponent);
                OnEntityUpdated?.Invoke(this, entity, index, previousComponent, newComponent);
            }
        }

        public IEnumerator<TEntity> GetEnumerator() {
            return ((IEnumerable<TEntity>)GetEntities()).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() {
            return GetEnumerator();
        }

        public override string ToString() {
            return "Group(" + _matcher + ")";
        }

        /// <summary>
        /// Unlike Entitas, whose group retains each entity it takes in and releases it when it
        /// leaves, this stub tracks members without retaining them, so SafeAERC never lists a group
        /// as an owner.
        /// </summary>
        bool Add(TEntity entity) {
            if (!_entitySet.Add(entity)) {
                return false;
            }
            _entities.Add(entity);
            _entitiesCache = null;
            return true;
        }

        bool Remove(TEntity entity) {
            if (!_entitySet.Remove(entity)) {
                return false;
            }
            _entities.Remove(entity);
            _entitiesCache = null;
            return true;
        }
    }
}
