/*
 * Config-context random generation settings: an integer base chance and a chance delta.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Config]
public class RandomGenerateComponent : IComponent
{
    public int baseChance;
    public int chanceDelta;
}
