/// <summary>
/// Each name is an Animator state name of the ride model (RideAnimationController plays ToString()).
/// </summary>
public enum RideAnimationState
{
    Tap
}
