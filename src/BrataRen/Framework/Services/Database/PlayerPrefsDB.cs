using System.Globalization;
using UnityEngine;

namespace BrataRen.Framework.Services.Database
{
    /// <summary>
    /// Store backend over PlayerPrefs. Keys get keyPrefix in front; saveOnWrite saves after every
    /// write, otherwise only writes asked to save do. Bools are kept as 0/1 ints, longs as strings.
    /// </summary>
    public class PlayerPrefsDB : IDataStore, IWDataStore
    {
        readonly bool saveOnWrite;
        readonly string keyPrefix;

        public PlayerPrefsDB(bool saveOnWrite, string keyPrefix)
        {
            this.saveOnWrite = saveOnWrite;
            this.keyPrefix = keyPrefix ?? string.Empty;
        }

        public void Awake() { }
        public void Start() { }
        public void Destroy() { }

        public bool HasKey(string key) { return PlayerPrefs.HasKey(keyPrefix + key); }

        public int GetInt(string key, int defaultValue = 0) { return PlayerPrefs.GetInt(keyPrefix + key, defaultValue); }

        public bool GetBool(string key, bool defaultValue = false) { return GetInt(key, defaultValue ? 1 : 0) != 0; }

        public float GetFloat(string key, float defaultValue = 0f) { return PlayerPrefs.GetFloat(keyPrefix + key, defaultValue); }

        public long GetLong(string key, long defaultValue = 0)
        {
            long value;
            return long.TryParse(GetString(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        public string GetString(string key, string defaultValue = null)
        {
            return HasKey(key) ? PlayerPrefs.GetString(keyPrefix + key) : defaultValue;
        }

        public void SetInt(string key, int value, bool save) { PlayerPrefs.SetInt(keyPrefix + key, value); Saved(save); }

        public void SetBool(string key, bool value, bool save) { SetInt(key, value ? 1 : 0, save); }

        public void SetFloat(string key, float value, bool save) { PlayerPrefs.SetFloat(keyPrefix + key, value); Saved(save); }

        public void SetLong(string key, long value, bool save) { SetString(key, value.ToString(CultureInfo.InvariantCulture), save); }

        public void SetString(string key, string value, bool save) { PlayerPrefs.SetString(keyPrefix + key, value); Saved(save); }

        public void DeleteKey(string key, bool save) { PlayerPrefs.DeleteKey(keyPrefix + key); Saved(save); }

        public void Save() { PlayerPrefs.Save(); }

        void Saved(bool save)
        {
            if (save || saveOnWrite)
                PlayerPrefs.Save();
        }
    }
}
