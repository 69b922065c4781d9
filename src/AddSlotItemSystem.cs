/*
 * Fills in missing Position and Prefab components for slot-item entities that have an Id, reading
 * both from config entities through ConfigManager. Initialize builds the two groups, so it must
 * run before Execute. The position comes from the config entry named by the slot id, and the
 * prefab from the entry named by the entity's own id.
 */
using Entitas;

public class AddSlotItemSystem : IInitializeSystem, IExecuteSystem
{
    private readonly GameContext _context;
    private IGroup<GameEntity> prefabGroup;
    private IGroup<GameEntity> positionGroup;

    public AddSlotItemSystem(Contexts contexts)
    {
        _context = contexts.game;
    }

    public void Initialize()
    {
        prefabGroup = _context.GetGroup(GameMatcher.AllOf(GameMatcher.SlotItem, GameMatcher.Id).NoneOf(GameMatcher.Prefab, GameMatcher.View));
        positionGroup = _context.GetGroup(GameMatcher.AllOf(GameMatcher.SlotItem, GameMatcher.Id).NoneOf(GameMatcher.Position));
    }

    public void Execute()
    {
        foreach (var e in positionGroup.GetEntities())
        {
            var configEntity = ConfigManager.GetConfigEntity(e.slotItem.slotId);
            e.AddPosition(configEntity.position.value);
        }

        foreach (var e in prefabGroup.GetEntities())
        {
            var configEntity = ConfigManager.GetConfigEntity(e.id.value);
            e.AddPrefab(configEntity.prefab.name);
        }
    }
}
