/*
 * Combines several stores into one. A read uses the first backend, in constructor order, that has
 * the key. A write goes to every backend that also implements IWDataStore. Lifecycle calls are
 * passed to every backend in order.
 */
using System.Linq;

namespace BrataRen.Framework.Services.Database
{
    /// <summary>
    /// The game's store over one or more backends: a read comes from the first backend holding the
    /// key, a write goes to every writable backend.
    /// </summary>
    public class MultiBackendDatabase : IDataStore, IWDataStore
    {
        readonly IDataStore[] backends;

        public MultiBackendDatabase(params IDataStore[] backends)
        {
            this.backends = backends;
        }

        public void Awake() { foreach (var backend in backends) backend.Awake(); }
        public void Start() { foreach (var backend in backends) backend.Start(); }
        public void Destroy() { foreach (var backend in backends) backend.Destroy(); }

        /// <summary>
        /// Returns null when no backend has the key. Backend order decides which one wins when
        /// several hold it.
        /// </summary>
        IDataStore Holding(string key) { return backends.FirstOrDefault(b => b.HasKey(key)); }

        public bool HasKey(string key) { return Holding(key) != null; }

        /// <summary>
        /// For example, with backends A and B where only B holds the key, B's value is returned. If
        /// neither holds it, defaultValue is returned without asking any backend.
        /// </summary>
        public int GetInt(string key, int defaultValue = 0) { var b = Holding(key); return b != null ? b.GetInt(key, defaultValue) : defaultValue; }

        public bool GetBool(string key, bool defaultValue = false) { var b = Holding(key); return b != null ? b.GetBool(key, defaultValue) : defaultValue; }

        public string GetString(string key, string defaultValue = null) { var b = Holding(key); return b != null ? b.GetString(key, defaultValue) : defaultValue; }

        /// <summary>
        /// Read-only backends are skipped, and save is passed on to each writer.
        /// </summary>
        public void SetInt(string key, int value, bool save) { foreach (var w in backends.OfType<IWDataStore>()) w.SetInt(key, value, save); }

        public void SetBool(string key, bool value, bool save) { foreach (var w in backends.OfType<IWDataStore>()) w.SetBool(key, value, save); }

        public void SetString(string key, string value, bool save) { foreach (var w in backends.OfType<IWDataStore>()) w.SetString(key, value, save); }

    }
}
