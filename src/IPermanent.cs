/*
 * Declares only a settable isPermanent flag, with no component data attached.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

public interface IPermanent
{
    bool isPermanent { get; set; }
}
