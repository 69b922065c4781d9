/*
 * Game-context map from string keys to double income increases.
 */
using System.Collections.Generic;
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
public class RideIncomeIncreaseDictionaryComponent : IComponent
{
    public Dictionary<string, double> values;
}
