using Entitas;
using Entitas.CodeGeneration.Attributes;
using System.Collections.Generic;

[Game]
public class AttractionLevelsComponent : IComponent
{
    // key: building id; value: level
    public Dictionary<string, int> dict;
}
