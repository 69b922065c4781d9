/*
 * Entitas context attribute that names the "Game" context.
 */
using Entitas.CodeGeneration.Attributes;

public sealed class GameAttribute : ContextAttribute
{
    public GameAttribute() : base("Game")
    {
    }
}
