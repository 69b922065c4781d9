using Lean;

/// <summary>
/// Base interface for new input controller idea
/// </summary>
public interface IInputController
{
    /// <summary>
    /// Each callback receives the LeanFinger that triggered it, one call per finger.
    /// </summary>
    void OnFingerDown(LeanFinger finger);
    void OnFingerDrag(LeanFinger finger);
    void OnFingerUp(LeanFinger finger);
    void Update();
    void OnDestroy();
}
