/// <summary>
/// Where a Transition slide goes: off the canvas edge, to slidePosition or to slideTransform.
/// </summary>
public enum SlideType
{
    Out,
    Position,
    Transform
}
