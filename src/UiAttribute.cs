/*
 * Entitas context attribute that names the "Ui" context.
 */
using Entitas.CodeGeneration.Attributes;

public sealed class UiAttribute : ContextAttribute
{
    public UiAttribute() : base("Ui")
    {
    }
}
