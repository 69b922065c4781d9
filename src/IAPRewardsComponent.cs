/*
 * Config-context component listing the perk strings attached to an in-app purchase.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Config]
public class IAPRewardsComponent : IComponent
{
    public string[] perks;
}
