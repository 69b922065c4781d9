using System.Collections.Generic;
using Newtonsoft.Json.Linq;

/// <summary>
/// One saved park: the save date (round-trip format "o") and the sections written by
/// DataProvider.SaveGame, keyed by the names InitializeGameSystem.LoadGame reads.
/// </summary>
public class SaveData
{
    public string saveDate;
    public Dictionary<string, JToken> data = new Dictionary<string, JToken>();

    /// <summary>
    /// Null when the section is absent; otherwise a JToken, whose ToString() is its JSON.
    /// </summary>
    public object GetData(string key)
    {
        JToken value;
        return data.TryGetValue(key, out value) ? value : null;
    }

    public void SetData(string key, object value)
    {
        data[key] = JToken.FromObject(value);
    }
}
