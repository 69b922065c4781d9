namespace BrataRen.Framework.Services.Database
{
    /// <summary>
    /// Write side of the key-value store. A written value reads back at once; save true also
    /// writes it to disk now, false leaves that to the next save.
    /// </summary>
    public interface IWDataStore
    {
        void SetInt(string key, int value, bool save);
        void SetBool(string key, bool value, bool save);
        void SetString(string key, string value, bool save);
    }
}
