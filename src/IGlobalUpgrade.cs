/// <summary>
/// Exposes only a settable isGlobalUpgrade flag, with no component data attached.
/// </summary>
public interface IGlobalUpgrade
{
    bool isGlobalUpgrade { get; set; }
}
