/*
 * Unique Game-context component carrying one integer value for activating fast forward.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
[Unique]
public class ActivateFastForwardComponent : IComponent
{
    public int value;
}
