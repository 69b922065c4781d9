/*
 * Game-context ride period. AttractionViewController divides the generation timer by it.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
public class PeriodComponent : IComponent
{
    public float value;
}
