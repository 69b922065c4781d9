/// <summary>
/// Access to an IncomeIncreaseComponent holding one double: read it, test for it, and add, replace
/// or remove it.
/// </summary>
public interface IIncomeIncrease
{
    IncomeIncreaseComponent incomeIncrease { get; }
    bool hasIncomeIncrease { get; }

    void AddIncomeIncrease(double newValue);
    void ReplaceIncomeIncrease(double newValue);
    void RemoveIncomeIncrease();
}
