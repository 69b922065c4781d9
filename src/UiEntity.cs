/*
 * Entity type of the Ui context. It adds no members to Entitas Entity.
 */
using Entitas;

public sealed class UiEntity : Entity
{
}
