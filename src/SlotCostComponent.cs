/*
 * Config-context slot price. SlotViewController uses currencyType as the sprite name.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Config]
public class SlotCostComponent : IComponent
{
    public double amount;
    public string currencyType;
}
