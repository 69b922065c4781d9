/// <summary>
/// Access to a DailyUpgradeComponent built from an active flag and a float timer, with a presence
/// test and add, replace and remove.
/// </summary>
public interface IDailyUpgrade
{
    DailyUpgradeComponent dailyUpgrade { get; }
    bool hasDailyUpgrade { get; }

    void AddDailyUpgrade(bool newIsActive, float newTimer);
    void ReplaceDailyUpgrade(bool newIsActive, float newTimer);
    void RemoveDailyUpgrade();
}
