/*
 * Field-less game-context component that Entitas code generation exposes as a flag.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
public class RemoveAdsComponent : IComponent
{

}
