/*
 * Unique config component mapping string keys to ConfigEntity objects.
 */
using System.Collections.Generic;
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Config]
[Unique]
public class ConfigComponent : IComponent
{
    public Dictionary<string, ConfigEntity> entities;
}
