/// <summary>
/// The name is a resource path or pool key; Add requires absence, Replace overwrites.
/// </summary>
public interface IPrefab
{
    PrefabComponent prefab { get; }
    bool hasPrefab { get; }

    void AddPrefab(string newName);
    void ReplacePrefab(string newName);
    void RemovePrefab();
}
