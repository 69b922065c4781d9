/*
 * Game-context record of used upgrade counts by key, plus the last ride index and a generated
 * upgrade number.
 */
using System.Collections.Generic;
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
public class GlobalUpgradePersistenceComponent : IComponent
{
    public Dictionary<string, int> usedUpgrades;
    public int lastRideIndex;
    public int generatedUpgrade;
}
