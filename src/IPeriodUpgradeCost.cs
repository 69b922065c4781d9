/// <summary>
/// Access to a PeriodUpgradeCostComponent built from a double value and a double modifier, with a
/// presence test and add, replace and remove.
/// </summary>
public interface IPeriodUpgradeCost
{
    PeriodUpgradeCostComponent periodUpgradeCost { get; }
    bool hasPeriodUpgradeCost { get; }

    void AddPeriodUpgradeCost(double newValue, double newModifier);
    void ReplacePeriodUpgradeCost(double newValue, double newModifier);
    void RemovePeriodUpgradeCost();
}
