/// <summary>
/// Access to a PeriodDecreaseComponent holding one double: read it, test for it, and add, replace
/// or remove it.
/// </summary>
public interface IPeriodDecrease
{
    PeriodDecreaseComponent periodDecrease { get; }
    bool hasPeriodDecrease { get; }

    void AddPeriodDecrease(double newValue);
    void ReplacePeriodDecrease(double newValue);
    void RemovePeriodDecrease();
}
