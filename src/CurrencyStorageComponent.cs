/*
 * Game-context map of currencies by name. AttractionViewController reads its "gold" entry.
 */
using System.Collections.Generic;
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
public class CurrencyStorageComponent : IComponent
{
    public Dictionary<string, Currency> currencies;
}
