/*
 * Marks components as belonging to the context named "Config", via the base attribute.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

public sealed class ConfigAttribute : Entitas.CodeGeneration.Attributes.ContextAttribute {

    public ConfigAttribute() : base("Config") {
    }
}
