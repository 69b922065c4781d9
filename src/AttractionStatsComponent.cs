/*
 * Game-context component mapping string keys to stat records, each holding an integer purchase
 * count.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using System.Collections.Generic;

[Game]
public class AttractionStatsComponent : IComponent
{
    public Dictionary<string, AttractionStat> dict;
}

public class AttractionStat
{
    public int purchaseCount;
}
