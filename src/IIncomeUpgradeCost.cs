/// <summary>
/// Access to an IncomeUpgradeCostComponent built from a double value and a double modifier, with a
/// presence test and add, replace and remove.
/// </summary>
public interface IIncomeUpgradeCost
{
    IncomeUpgradeCostComponent incomeUpgradeCost { get; }
    bool hasIncomeUpgradeCost { get; }

    void AddIncomeUpgradeCost(double newValue, double newModifier);
    void ReplaceIncomeUpgradeCost(double newValue, double newModifier);
    void RemoveIncomeUpgradeCost();
}
