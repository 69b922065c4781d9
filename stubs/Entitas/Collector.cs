// Stand-in for the Entitas ECS library (collectors), written from its callers in src/.
using System.Collections.Generic;

namespace Entitas {

    /// <summary>
    /// This stub's ICollector has no Activate, so a deactivated collector cannot start collecting
    /// again, unlike Entitas, where Activate subscribes to the groups anew.
    /// </summary>
    public interface ICollector {
        int count { get; }
        void Deactivate();
        void ClearCollectedEntities();
    }

    public interface ICollector<TEntity> : ICollector where TEntity : class, IEntity {
        HashSet<TEntity> collectedEntities { get; }
    }

    /// <summary>
    /// Gathers (and retains) the entities that enter and/or leave the given groups until cleared.
    /// Active from construction.
    /// </summary>
    public class Collector<TEntity> : ICollector<TEntity> where TEntity : class, IEntity {
        readonly HashSet<TEntity> _collectedEntities = new HashSet<TEntity>();
        readonly IGroup<TEntity>[] _groups;
        readonly GroupEvent[] _groupEvents;
        bool _active;

        /// <summary>
        /// Unlike Entitas, which throws when groups and groupEvents differ in length, this stub
        /// does not check them; a shorter groupEvents array makes the loop throw
        /// IndexOutOfRangeException instead.
        /// </summary>
        public Collector(IGroup<TEntity>[] groups, GroupEvent[] groupEvents) {
            _groups = groups;
            _groupEvents = groupEvents;
            _active = true;
            for (int i = 0; i < _groups.Length; i++) {
                if (_groupEvents[i] != GroupEvent.Removed) {
                    _groups[i].OnEntityAdded += AddEntity;
                }
                if (_groupEvents[i] != GroupEvent.Added) {
                    _groups[i].OnEntityRemoved += AddEntity;
                }
            }
        }

        public HashSet<TEntity> collectedEntities { get { return _collectedEntities; } }
        public int count { get { return _collectedEntities.Count; } }

        /// <summary>Stops collecting and releases what was collected.</summary>
        public void Deactivate() {
            if (_active) {
                _active = false;
                foreach (var group in _groups) {
                    group.OnEntityAdded -= AddEntity;
                    group.OnEntityRemoved -= AddEntity;
                }
            }
            ClearCollectedEntities();
        }

        public void ClearCollectedEntities() {
            foreach (var entity in _collectedEntities) {
                entity.Release(this);
            }
            _collectedEntities.Clear();
        }

        void AddEntity(IGroup<TEntity> group, TEntity entity, int index, IComponent component) {
            if (_collectedEntities.Add(entity)) {
                entity.Retain(this);
            }
        }
    }

    public struct TriggerOnEvent<TEntity> where TEntity : class, IEntity {
        public readonly IMatcher<TEntity> matcher;
        public readonly GroupEvent groupEvent;

        public TriggerOnEvent(IMatcher<TEntity> matcher, GroupEvent groupEvent) {
            this.matcher = matcher;
            this.groupEvent = groupEvent;
        }
    }

    public static class TriggerOnEventMatcherExtension {
        public static TriggerOnEvent<TEntity> AddedOrRemoved<TEntity>(this IMatcher<TEntity> matcher) where TEntity : class, IEntity {
            return new TriggerOnEvent<TEntity>(matcher, GroupEvent.AddedOrRemoved);
        }
    }

    public static class CollectorContextExtension {
        /// <summary>Collects the entities that enter the matcher's group.</summary>
        public static ICollector<TEntity> CreateCollector<TEntity>(this IContext<TEntity> context, IMatcher<TEntity> matcher) where TEntity : class, IEntity {
            return context.CreateCollector(new TriggerOnEvent<TEntity>(matcher, GroupEvent.Added));
        }

        public static ICollector<TEntity> CreateCollector<TEntity>(this IContext<TEntity> context, params TriggerOnEvent<TEntity>[] triggers) where TEntity : class, IEntity {
            var groups = new IGroup<TEntity>[triggers.Length];
            var groupEvents = new GroupEvent[triggers.Length];
            for (int i = 0; i < triggers.Length; i++) {
                groups[i] = context.GetGroup(triggers[i].matcher);
                groupEvents[i] = triggers[i].groupEvent;
            }
            return new Collector<TEntity>(groups, groupEvents);
        }
    }

    public static class CollectorGroupExtension {
        public static ICollector<TEntity> CreateCollector<TEntity>(this IGroup<TEntity> group, GroupEvent groupEvent = GroupEvent.Added) where TEntity : class, IEntity {
            return new Collector<TEntity>(new[] { group }, new[] { groupEvent });
        }
    }
}
