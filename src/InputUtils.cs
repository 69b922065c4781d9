/*
 * Turns a finger's screen position into a world point on z = 0 and collects the game entities
 * linked to 2D colliders under that point.
 */
using System.Collections.Generic;
using RaycastHit = UnityEngine.RaycastHit;
using RaycastHit2D = UnityEngine.RaycastHit2D;
using Vector2 = UnityEngine.Vector2;
using Vector3 = UnityEngine.Vector3;
using Camera = UnityEngine.Camera;
using GameObject = UnityEngine.GameObject;
using Physics2D = UnityEngine.Physics2D;
using Physics = UnityEngine.Physics;
using Lean;
using Entitas.Unity;

public static class InputUtils {

    public static Vector3 GetWorldPosition(LeanFinger finger, Camera cam = null) {
        // With no camera given, Camera.main is used.
        if (cam == null) {
            cam = Camera.main;
        }

        Vector2 touchPosition = finger.ScreenPosition;
        Vector3 worldPosition = cam.ScreenToWorldPoint(touchPosition);
        // Flattened onto z = 0 so the point lies on the 2D plane the raycast checks.
        worldPosition.z = 0f;

        return worldPosition;
    }

    public static List<GameEntity> GetEntities(Vector3 worldPosition) {
        List<GameEntity> entities = new List<GameEntity>();
        // A zero direction turns the ray into a point query returning every collider there; an
        // entity with several colliders there is added once per hit.
        RaycastHit2D[] hits = Physics2D.RaycastAll(worldPosition, Vector2.zero);
        for(int i = 0; i < hits.Length; i++) {
            GameObject gameObject = hits[i].collider.gameObject;
            // Objects with no entity link, or a link without an entity, are skipped.
            if(gameObject.GetEntityLink() != null && gameObject.GetEntityLink().entity != null) {
                GameEntity entity = (GameEntity)gameObject.GetEntityLink().entity;
                entities.Add(entity);
            }
        }
        return entities;
    }

    public static List<GameEntity> GetEntities(LeanFinger finger) {
        Vector3 worldPosition = GetWorldPosition(finger);

        return GetEntities(worldPosition);
    }
}
