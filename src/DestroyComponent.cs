/*
 * Fieldless game flag marking an entity for destruction. BoostPowerupSystem sets it on expiry.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
public class DestroyComponent : IComponent
{
}
