/*
 * Game-context generation timer. AttractionViewController divides it by Period to fill its
 * progress bar.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
public class GenerateCurrencyComponent : IComponent
{
    public float timer;
}
