/*
 * Entity type of the Player context. It adds no members to Entitas Entity.
 */
using Entitas;

public sealed class PlayerEntity : Entity
{
}
