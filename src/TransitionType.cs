using System;

/// <summary>
/// Effects of a Transition, combinable; int-backed because FlagsHelper casts through int.
/// </summary>
[Flags]
public enum TransitionType : int
{
    Fade = 1,
    Scale = 2,
    Slide = 4
}
