/*
 * Unique game component holding bought daily upgrades and upgrade chances, both keyed by string.
 */
using System.Collections.Generic;
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
[Unique]
public class DailyUpgradeGenerator : IComponent
{
    public Dictionary<string, int> boughtUpgrades;
    public Dictionary<string, int> upgradeChances;
}
