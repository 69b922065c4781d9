/*
 * Prefab name in game and config contexts. AddSlotItemSystem copies it from config.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game, Config]
public class PrefabComponent : IComponent
{
    public string name;
}
