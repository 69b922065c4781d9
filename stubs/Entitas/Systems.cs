// Stand-in for the Entitas ECS library (systems), written from its callers in src/.
using System.Collections.Generic;

namespace Entitas {

    public interface ISystem {
    }

    public interface IInitializeSystem : ISystem {
        void Initialize();
    }

    public interface IExecuteSystem : ISystem {
        void Execute();
    }

    public interface ICleanupSystem : ISystem {
        void Cleanup();
    }

    public interface ITearDownSystem : ISystem {
        void TearDown();
    }

    /// <summary>
    /// Unlike Entitas, this stub has no Activate or Deactivate, so a reactive system's collector
    /// keeps collecting for its whole life and Clear is the only control.
    /// </summary>
    public interface IReactiveSystem : IExecuteSystem {
        void Clear();
    }

    /// <summary>
    /// Each Execute hands the collected entities that pass Filter to Execute(list), then clears the collector.
    /// </summary>
    public abstract class ReactiveSystem<TEntity> : IReactiveSystem where TEntity : class, IEntity {
        readonly ICollector<TEntity> _collector;
        readonly List<TEntity> _buffer = new List<TEntity>();

        protected ReactiveSystem(IContext<TEntity> context) {
            _collector = GetTrigger(context);
        }

        protected abstract ICollector<TEntity> GetTrigger(IContext<TEntity> context);

        protected abstract bool Filter(TEntity entity);

        protected abstract void Execute(List<TEntity> entities);

        public void Clear() {
            _collector.ClearCollectedEntities();
        }

        public void Execute() {
            if (_collector.count == 0) {
                return;
            }
            foreach (var entity in _collector.collectedEntities) {
                if (Filter(entity)) {
                    entity.Retain(this);
                    _buffer.Add(entity);
                }
            }
            _collector.ClearCollectedEntities();
            if (_buffer.Count == 0) {
                return;
            }
            try {
                Execute(_buffer);
            } finally {
                foreach (var entity in _buffer) {
                    entity.Release(this);
                }
                _buffer.Clear();
            }
        }
    }

    /// <summary>Runs its systems' Initialize, Execute, Cleanup and TearDown in the order they were added.</summary>
    public class Systems : IInitializeSystem, IExecuteSystem, ICleanupSystem, ITearDownSystem {
        /// <summary>
        /// Unlike Entitas Systems, there is no ActivateReactiveSystems or DeactivateReactiveSystems
        /// here.
        /// </summary>
        readonly List<ISystem> _systems = new List<ISystem>();

        public virtual Systems Add(ISystem system) {
            _systems.Add(system);
            return this;
        }

        public virtual void Initialize() {
            foreach (var system in _systems) {
                (system as IInitializeSystem)?.Initialize();
            }
        }

        public virtual void Execute() {
            foreach (var system in _systems) {
                (system as IExecuteSystem)?.Execute();
            }
        }

        public virtual void Cleanup() {
            foreach (var system in _systems) {
                (system as ICleanupSystem)?.Cleanup();
            }
        }

        public virtual void TearDown() {
            foreach (var system in _systems) {
                (system as ITearDownSystem)?.TearDown();
            }
        }

        /// <summary>Empties the collectors of every reactive system, nested ones included; they stay active.</summary>
        public void ClearReactiveSystems() {
            foreach (var system in _systems) {
                (system as IReactiveSystem)?.Clear();
                (system as Systems)?.ClearReactiveSystems();
            }
        }
    }
}
