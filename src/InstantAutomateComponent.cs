/*
 * Fieldless game flag. Its generated flag accessors use the Has prefix instead of is.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
[UniquePrefix("Has")]
public class InstantAutomateComponent : IComponent
{
}
