/// <summary>
/// Access to an IdComponent holding a string id: read, test, add, replace or remove it.
/// </summary>
public interface IId
{
    IdComponent id { get; }
    bool hasId { get; }

    void AddId(string newValue);
    void ReplaceId(string newValue);
    void RemoveId();
}
