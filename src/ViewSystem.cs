/*
 * Reactive system that gives each entity with a Prefab and no View a pooled object under a
 * "GameContainer" transform, uses its IViewController or adds a ViewController, adds the View,
 * links it and calls Show(false). Initialize hooks View removal so the controller is reset and its
 * object returned to the pool.
 */
using System.Collections.Generic;
using UnityEngine;
using Entitas;

public class ViewSystem : ReactiveSystem<GameEntity>, IInitializeSystem {

    private readonly GameContext _context;
    /// <summary>
    /// Created at construction, so the container exists before any view is parented.
    /// </summary>
    private readonly Transform _viewContainer = new GameObject("GameContainer").transform;

    public ViewSystem(Contexts contexts) : base(contexts.game)
    {
        this._context = contexts.game;
    }

    public void Initialize() {
        IGroup<GameEntity> group = _context.GetGroup(GameMatcher.View);
        group.OnEntityRemoved += ViewGroup_OnEntityRemoved;
    }

    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
    {
        return context.CreateCollector(GameMatcher.Prefab);
    }

    protected override bool Filter(GameEntity entity)
    {
        // Skips entities that already gained a view between collection and execution, so one
        // entity never gets two pooled objects.
        return entity.hasPrefab && !entity.hasView;
    }

    protected override void Execute(List<GameEntity> entities)
    {
        
        foreach(var entity in entities)
        {
            GameObject sceneObject = ObjectPool.GetInstance().GetObject(entity.prefab.name);
            // false keeps local coordinates instead of preserving the world position.
            sceneObject.transform.SetParent(_viewContainer, false);
            IViewController controller = sceneObject.GetComponent<IViewController>();
            if (controller == null)
            {
                controller = sceneObject.AddComponent<ViewController>();
            }
            entity.AddView(controller);
            entity.view.controller.Link(entity, _context);
            entity.view.controller.Show(false);
        }
    }

    /// <summary>
    /// The component argument is the removed ViewComponent, since the group matches View only.
    /// </summary>
    void ViewGroup_OnEntityRemoved(IGroup group, Entity entity, int index, IComponent component)
    {
        ViewComponent viewComponent = (ViewComponent)component;
        viewComponent.controller.Reset();
        ObjectPool.GetInstance().ReturnObject(viewComponent.controller.gameObject);
    }
}
