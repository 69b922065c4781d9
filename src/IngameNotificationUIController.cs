/*
 * Mirrors notification entities as UI rows. Each entity with IngameNotification and Time gets a
 * row under content, and leaving that group closes its row.
 */
using Entitas;
using UnityEngine;
using UnityEngine.UI;

public class IngameNotificationUIController : MonoBehaviour {
    public IngameNotificationUIObjectController prefab;
    public Transform content;

    void Start () {
		// Both subscriptions are removed in OnDestroy, using the same handlers.
		Contexts.sharedInstance.game.GetGroup(GameMatcher.AllOf(GameMatcher.IngameNotification, GameMatcher.Time)).OnEntityAdded += OnEntityAdded;
		Contexts.sharedInstance.game.GetGroup(GameMatcher.AllOf(GameMatcher.IngameNotification, GameMatcher.Time)).OnEntityRemoved += OnEntityRemoved;
	}

	void OnDestroy () {
		Contexts.sharedInstance.game.GetGroup(GameMatcher.AllOf(GameMatcher.IngameNotification, GameMatcher.Time)).OnEntityAdded -= OnEntityAdded;
		Contexts.sharedInstance.game.GetGroup(GameMatcher.AllOf(GameMatcher.IngameNotification, GameMatcher.Time)).OnEntityRemoved -= OnEntityRemoved;
	}

    void OnEntityAdded(IGroup<GameEntity> group, GameEntity entity, int index, IComponent component) {
	   CreateUIObject (entity);
	}

	void OnEntityRemoved(IGroup<GameEntity> group, GameEntity entity, int index, IComponent component) {
        // The removal reports the component whose ui field CreateUIObject set, so the row can be
        // closed.
        IngameNotificationComponent c = (IngameNotificationComponent)component;	
        c.ui.Close();
	}

    void CreateUIObject(GameEntity e) {
        IngameNotificationUIObjectController o = Instantiate(prefab);
        o.transform.SetParent(content);
        o.transform.position = Vector2.zero;
        o.transform.localScale = Vector2.one;

		o.Show (e);
		// Stored here so OnEntityRemoved can find the row.
		e.ingameNotification.ui = o;
    }
}
