/// <summary>
/// Access to an AutomateCostComponent: read it, test for it, and add, replace or remove it with one
/// double value.
/// </summary>
public interface IAutomateCost
{
    AutomateCostComponent automateCost { get; }
    bool hasAutomateCost { get; }

    void AddAutomateCost(double newValue);
    void ReplaceAutomateCost(double newValue);
    void RemoveAutomateCost();
}
