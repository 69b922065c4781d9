/*
 * Game-context ride income. AttractionViewController also uses it as the cap on stored gold.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
public class IncomeComponent : IComponent
{
    public double value;
}
