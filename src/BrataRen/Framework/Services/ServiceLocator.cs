using System;
using System.Collections.Generic;

namespace BrataRen.Framework.Services
{
    /// <summary>
    /// Holds one provider per type key. Boot sets Instance before any provider starts, because
    /// providers reach each other through it in Start.
    /// </summary>
    public class ServiceLocator
    {
        public static ServiceLocator Instance { get; private set; }

        readonly Dictionary<Type, IProvider> providers;

        ServiceLocator(Dictionary<Type, IProvider> providers)
        {
            this.providers = providers;
        }

        /// <summary>
        /// Destroys the providers of an earlier boot, then runs Awake on every provider, then Start,
        /// then onBooted (may be null).
        /// </summary>
        public static void Boot(Dictionary<Type, IProvider> providers, Action onBooted)
        {
            if (Instance != null)
            {
                foreach (var provider in Instance.providers.Values)
                    provider.Destroy();
            }
            Instance = new ServiceLocator(providers);
            foreach (var provider in providers.Values)
                provider.Awake();
            foreach (var provider in providers.Values)
                provider.Start();
            if (onBooted != null)
                onBooted();
        }

        public T GetService<T>() where T : IProvider
        {
            IProvider provider;
            return providers.TryGetValue(typeof(T), out provider) ? (T)provider : default(T);
        }
    }
}
