/// <summary>
/// Perk data.
/// </summary>
public class PerkData
{
    /// <summary>
    /// Perk identifier; rideId names the ride the perk applies to.
    /// </summary>
    public string id;
    public string rideId;

    public PerkData()
    {
    }
}
