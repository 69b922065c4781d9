/*
 * Field-less config-context Entitas component, which code generation exposes as a boolean flag.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Config]
public class AttractionComponent : IComponent
{
}
