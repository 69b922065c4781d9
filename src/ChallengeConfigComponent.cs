/*
 * Config-context challenge definition: a trigger key prefix, a value range, an XP reward with a
 * minimum rate, and a diamond reward range with a scaler.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Config]
public class ChallengeConfigComponent : IComponent
{
    public string triggerKeyPrefix;
    public double minValue;
    public double maxValue;
    public float xpReward;
    public float minXpRewardRate;
    public double minDiamondReward;
    public double maxDiamondReward;
    public double diamondScaler;
}
