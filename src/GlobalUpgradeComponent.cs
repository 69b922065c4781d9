/*
 * Fieldless flag component present in both config and game contexts.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Config, Game]
public class GlobalUpgradeComponent : IComponent
{
}
