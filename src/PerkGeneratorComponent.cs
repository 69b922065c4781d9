/*
 * Unique game component mapping perk keys to integer chances.
 */
using System.Collections.Generic;
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Unique]
[Game]
public class PerkGeneratorComponent : IComponent
{
    public Dictionary<string, int> chances;
}
