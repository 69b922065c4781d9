/*
 * Entitas context attribute that names the "Player" context.
 */
using Entitas.CodeGeneration.Attributes;

public sealed class PlayerAttribute : ContextAttribute
{
    public PlayerAttribute() : base("Player")
    {
    }
}
