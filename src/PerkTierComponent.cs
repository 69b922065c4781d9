/*
 * Config-context perk tier: a list of perk keys, with start, mod and end floats.
 */
using System.Collections.Generic;
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Config]
public class PerkTierComponent : IComponent
{
    public List<string> perks;
    public float start;
    public float mod;
    public float end;
}
