/*
 * Fieldless game flag. When it is set, AttractionViewController skips the storage-full check.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
public class AutomatedComponent : IComponent
{
}
