namespace BrataRen.Framework.Services.Database
{
    /// <summary>
    /// Read side of the key-value store. A missing key gives the default value.
    /// </summary>
    public interface IDataStore : IProvider
    {
        bool HasKey(string key);
        int GetInt(string key, int defaultValue = 0);
        bool GetBool(string key, bool defaultValue = false);
        string GetString(string key, string defaultValue = null);
    }
}
