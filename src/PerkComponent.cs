/*
 * Config-context perk described by a type string and a value string.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Config]
public class PerkComponent : IComponent
{
    public string type;
    public string value;
}
