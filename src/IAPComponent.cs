/*
 * Config-context in-app purchase: a product key and its default price string.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Config]
public class IAPComponent : IComponent
{
    public string key;
    public string defaultPrice;
}
