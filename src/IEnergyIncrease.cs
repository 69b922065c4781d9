/// <summary>
/// Access to an EnergyIncreaseComponent holding one double: read it, test for it, and add, replace
/// or remove it.
/// </summary>
public interface IEnergyIncrease
{
    EnergyIncreaseComponent energyIncrease { get; }
    bool hasEnergyIncrease { get; }

    void AddEnergyIncrease(double newValue);
    void ReplaceEnergyIncrease(double newValue);
    void RemoveEnergyIncrease();
}
