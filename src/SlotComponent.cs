/*
 * Fieldless flag component marking slots in both config and game contexts.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Config, Game]
public class SlotComponent : IComponent
{
}
