/// <summary>
/// Add and Replace set the value and the effected ride id together.
/// </summary>
public interface IRideIncomeIncrease
{
    RideIncomeIncreaseComponent rideIncomeIncrease { get; }
    bool hasRideIncomeIncrease { get; }

    void AddRideIncomeIncrease(double newValue, string newEffected);
    void ReplaceRideIncomeIncrease(double newValue, string newEffected);
    void RemoveRideIncomeIncrease();
}
