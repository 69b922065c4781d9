/*
 * Keeps values in Unity's PlayerPrefs under keyPrefix plus the key, so instances with different
 * prefixes share storage without clashing. PlayerPrefs.Save runs after a write when that write
 * asks for it or when saveOnWrite is set.
 */
using UnityEngine;

namespace BrataRen.Framework.Services.Database
{
    /// <summary>
    /// Store backend over PlayerPrefs. Keys get keyPrefix in front; saveOnWrite saves after every
    /// write, otherwise only writes asked to save do. Bools are kept as 0/1 ints.
    /// </summary>
    public class PlayerPrefsDB : IDataStore, IWDataStore
    {
        readonly bool saveOnWrite;
        readonly string keyPrefix;

        public PlayerPrefsDB(bool saveOnWrite, string keyPrefix)
        {
            this.saveOnWrite = saveOnWrite;
            // A null prefix becomes empty, so keys are stored unchanged.
            this.keyPrefix = keyPrefix ?? string.Empty;
        }

        public void Awake() { }
        public void Start() { }
        public void Destroy() { }

        public bool HasKey(string key) { return PlayerPrefs.HasKey(keyPrefix + key); }

        public int GetInt(string key, int defaultValue = 0) { return PlayerPrefs.GetInt(keyPrefix + key, defaultValue); }

        /// <summary>
        /// The default is passed on as 1 or 0, and any nonzero stored int reads true. For a missing
        /// key with default true, GetInt returns 1, so the result is true.
        /// </summary>
        public bool GetBool(string key, bool defaultValue = false) { return GetInt(key, defaultValue ? 1 : 0) != 0; }

        public string GetString(string key, string defaultValue = null)
        {
            // HasKey is checked first so that a missing key returns the caller's defaultValue.
            return HasKey(key) ? PlayerPrefs.GetString(keyPrefix + key) : defaultValue;
        }

        public void SetInt(string key, int value, bool save) { PlayerPrefs.SetInt(keyPrefix + key, value); SaveIfNeeded(save); }

        public void SetBool(string key, bool value, bool save) { SetInt(key, value ? 1 : 0, save); }

        public void SetString(string key, string value, bool save) { PlayerPrefs.SetString(keyPrefix + key, value); SaveIfNeeded(save); }

        void SaveIfNeeded(bool save)
        {
            // With both save and saveOnWrite false, the value is set but not saved until a later
            // Save.
            if (save || saveOnWrite)
                PlayerPrefs.Save();
        }
    }
}
