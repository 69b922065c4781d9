/// <summary>
/// Flag component with no data: setting isSlot true adds it, false removes it.
/// </summary>
public interface ISlot
{
    bool isSlot { get; set; }
}
