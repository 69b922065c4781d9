/// <summary>
/// Access to an AutomateUpgradeCostComponent, whose add and replace take a double value, a double
/// diamond cost and a float diamond scaler in that order, plus a presence test and removal.
/// </summary>
public interface IAutomateUpgradeCost
{
    AutomateUpgradeCostComponent automateUpgradeCost { get; }
    bool hasAutomateUpgradeCost { get; }

    void AddAutomateUpgradeCost(double newValue, double newDiamondCost, float newDiamondScaler);
    void ReplaceAutomateUpgradeCost(double newValue, double newDiamondCost, float newDiamondScaler);
    void RemoveAutomateUpgradeCost();
}
