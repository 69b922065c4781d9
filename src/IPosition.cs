/*
 * Access to a PositionComponent holding a Unity Vector3: read it, test for it, and add, replace or
 * remove it.
 */
using UnityEngine;

public interface IPosition
{
    PositionComponent position { get; }
    bool hasPosition { get; }

    void AddPosition(Vector3 newValue);
    void ReplacePosition(Vector3 newValue);
    void RemovePosition();
}
