/*
 * Unique leveling config. XP and diamond curves each have a base, modifier, sum and stop level,
 * and separate XP amounts are granted for ride upgrades, purchases and prestige.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Config]
[Unique]
public class LevelConfigComponent : IComponent
{
    public int baseXp;
    public float xpModifier;
    public int xpSum;
    public int xpStopLevel;
    public double baseDiamond;
    public float diamondModifier;
    public double diamondSum;
    public int diamondStopLevel;
    public int rideIncomeLevelUpXp;
    public int ridePeriodLevelUpXp;
    public int globalUpgradePurchasedXp;
    public int diamondUpgradePurchasedXp;
    public int ridePurchasedXp;
    public int prestigeXp;
}
