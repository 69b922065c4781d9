using Entitas;
using UnityEngine;

/// <summary>
/// Ambient visitors: while the park has fewer than CROWD_PER_RIDE characters per built ride, one
/// character every SPAWN_INTERVAL seconds enters at the end of the configured path its direction
/// starts from and walks node to node (each node within its radius) until it leaves the path.
/// Crowd entities are not saved; prestige destroys them.
/// </summary>
public class IdleCrowdSystem : IExecuteSystem
{
    const int CROWD_PER_RIDE = 2;
    const int MAX_CROWD = 10;
    const float SPAWN_INTERVAL = 1f;

    private GameContext context;
    private IGroup<GameEntity> crowdGroup;
    private IGroup<GameEntity> rideGroup;
    private IGroup<ConfigEntity> pathGroup;
    private IGroup<ConfigEntity> characterGroup;
    private float spawnTimer;

    public IdleCrowdSystem(Contexts contexts)
    {
        context = contexts.game;
        crowdGroup = context.GetGroup(GameMatcher.AllOf(GameMatcher.IdleCrowd).NoneOf(GameMatcher.Destroy));
        rideGroup = context.GetGroup(GameMatcher.AllOf(GameMatcher.SlotItem, GameMatcher.GenerateCurrency));
        pathGroup = contexts.config.GetGroup(ConfigMatcher.IdleCrowdPathConfig);
        characterGroup = contexts.config.GetGroup(ConfigMatcher.IdleCrowdCharacterConfig);
    }

    public void Execute()
    {
        if (pathGroup.count == 0 || characterGroup.count == 0)
            return;
        var path = pathGroup.GetEntities()[0].idleCrowdPathConfig;

        foreach (GameEntity entity in crowdGroup.GetEntities())
        {
            if (entity.hasView)
            {
                Walk(entity, path);
            }
        }

        spawnTimer += context.playerEntity.time.value;
        if (spawnTimer >= SPAWN_INTERVAL && crowdGroup.count < System.Math.Min(rideGroup.count * CROWD_PER_RIDE, MAX_CROWD))
        {
            spawnTimer = 0;
            var characters = characterGroup.GetEntities();
            Spawn(characters[Random.Range(0, characters.Length)], path);
        }
    }

    void Spawn(ConfigEntity character, IdleCrowdPathConfigComponent path)
    {
        int index = character.idleCrowdCharacterConfig.direction > 0 ? 0 : path.position.Count - 1;
        Vector2 offset = RandomOffset(path.radius[index]);
        var entity = context.CreateEntity();
        entity.AddId(character.id.value);
        entity.AddIdleCrowd(index, offset);
        entity.AddPosition(path.position[index] + (Vector3)offset);
        entity.AddPrefab(character.prefab.name);
        entity.AddTime(0);
    }

    void Walk(GameEntity entity, IdleCrowdPathConfigComponent path)
    {
        var character = ConfigManager.GetConfigEntity(entity.id.value).idleCrowdCharacterConfig;
        var crowd = entity.idleCrowd;
        Vector3 target = path.position[crowd.currentPathIndex] + (Vector3)crowd.offset;
        float step = character.speed * entity.time.value;
        float distance = Vector3.Distance(entity.position.value, target);

        if (distance <= step)
        {
            entity.position.value = target;
            crowd.currentPathIndex += character.direction > 0 ? 1 : -1;
            // Past either end of the path the character leaves; ViewSystem returns its view to
            // the pool.
            if (crowd.currentPathIndex < 0 || crowd.currentPathIndex >= path.position.Count)
                entity.isDestroy = true;
            else
                crowd.offset = RandomOffset(path.radius[crowd.currentPathIndex]);
        }
        else
        {
            entity.position.value += (target - entity.position.value) * (step / distance);
        }
        entity.view.controller.transform.position = entity.position.value;
    }

    Vector2 RandomOffset(float radius)
    {
        return new Vector2(Random.Range(-radius, radius), Random.Range(-radius, radius));
    }
}
