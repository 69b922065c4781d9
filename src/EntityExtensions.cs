/*
 * Converts Entitas game entities to dictionaries of components keyed by component name, and
 * rebuilds entities from JSON in that same shape. The serialize side filters components by exact
 * type and orders entities by creationIndex. The deserialize side finds each component index by
 * name, uses Json.NET to build the component as the context's registered type, and adds it to a
 * new entity.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Entitas;

public static class EntityExtensions {
    public static Dictionary<string, IComponent> ToDict(this GameEntity entity, params System.Type[] componentTypes) {
        List<System.Type> types = new List<System.Type>(componentTypes);

        IComponent[] components = entity.GetComponents();
        Dictionary<string, IComponent> dict = new Dictionary<string, IComponent>();
        for (int i = 0; i < components.Length; i++) {
            // An empty type list keeps every component. Otherwise GetType must match exactly, so
            // subclasses of a listed type are left out.
            if (componentTypes.Length == 0 || types.Contains(components[i].GetType()))
                dict.Add(entity.contextInfo.componentNames[entity.GetComponentIndices()[i]], components[i]);
        }
        return dict;
    }

    public static List<object> ToList(this IGroup<GameEntity> group, params System.Type[] componentTypes) {
        List<object> list = new List<object>();
        // Sorting by creationIndex gives a stable order that does not depend on the group's
        // internal order.
        GameEntity[] entities = group.GetEntities().OrderBy(x => x.creationIndex).ToArray();

        foreach (GameEntity entity in entities) {
            list.Add(entity.ToDict(componentTypes));
        }

        return list;
    }

    public static int GetComponentIndex<TEntity>(this IContext<TEntity> context, string componentName) where TEntity : class, IEntity {
        ContextInfo info = context.contextInfo;
        // This is a linear search over the context's component names. The name must match exactly,
        // and a missing name throws.
        for (int i = 0; i < info.componentNames.Length; i++) {
            if (info.componentNames[i].Equals(componentName))
                return i;
        }
        throw new System.Exception(string.Format("Couldn't be found {0}Component!", componentName));
    }

    public static IComponent DeserializeComponent<TEntity>(this IContext<TEntity> context, int index, object data) where TEntity : class, IEntity {
        ContextInfo info = context.contextInfo;
        // The data must yield JSON from ToString, such as a Json.NET JObject.
        return (IComponent)JsonConvert.DeserializeObject(data.ToString(), info.componentTypes[index]);
    }

    public static TEntity DeserializeEntity<TEntity>(this IContext<TEntity> context, Dictionary<string, object> dict) where TEntity : class, IEntity {
        // The entity is created in the context before any component is read, and each dictionary
        // key adds one component.
        TEntity entity = context.CreateEntity();
        foreach (KeyValuePair<string, object> pair in dict) {
            int index = context.GetComponentIndex(pair.Key);
            IComponent component = context.DeserializeComponent(index, pair.Value);
            entity.AddComponent(index, component);
        }

        return entity;
    }

    public static List<TEntity> DeserializeGroup<TEntity>(this IContext<TEntity> context, List<object> list) where TEntity : class, IEntity {
        List<TEntity> entities = new List<TEntity>();
        foreach (object data in list) {
            // Each list item is converted back to JSON text and parsed into a name-to-data map for
            // DeserializeEntity.
            var d = JsonConvert.DeserializeObject<Dictionary<string, object>>(data.ToString());
            TEntity entity = context.DeserializeEntity(d);
            entities.Add(entity);
        }

        return entities;
    }
}
