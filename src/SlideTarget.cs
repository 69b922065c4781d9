/// <summary>
/// The canvas edge an Out slide leaves towards or comes in from.
/// </summary>
public enum SlideTarget
{
    Up,
    Down,
    Left,
    Right
}
