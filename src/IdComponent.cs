/*
 * String id in config and game contexts, used for config lookups and for ride prefab paths.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Config, Game]
public class IdComponent : IComponent
{
    public string value;
}
