/// <summary>
/// Twenty-one color names in alphabetical order with default values 0 to 20, so inserting a name
/// renumbers every member after it.
/// </summary>
public enum Colors
{
    aqua,
    black,
    blue,
    brown,
    cyan,
    darkblue,
    fuchsia,
    green,
    grey,
    lightblue,
    lime,
    magenta,
    maroon,
    navy,
    olive,
    purple,
    red,
    silver,
    teal,
    white,
    yellow
}
