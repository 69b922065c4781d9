/*
 * Unique Game-context component carrying one integer value for activating the boost powerup.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
[Unique]
public class ActivateBoostPowerupComponent : IComponent
{
    public int value;
}
